/*
 * Turns its aura's yaw by one degree per frame. While parented to wall_set8, it looks for boss2
 * every frame until found, then disables collision with it once.
 */
using System;
using UnityEngine;

[Serializable]
public class ammo_s : MonoBehaviour {
    public GameObject aura;
    private float rot;
   private GameObject boss2;
   private int one_time=0;

    public void Start(){
    }
    
    public void Update(){
    
    if(transform.parent.gameObject.name=="wall_set8"&&one_time==0){
     boss2=GameObject.Find("boss2");
     
    
     if(boss2!=null){
     one_time=1;
     Physics.IgnoreCollision(boss2.collider,gameObject.collider);
     }
     }
    
    rot+=1;
    aura.transform.localRotation=Quaternion.Euler(-90,rot,0);



    }
    
    public void pause(){
    enabled=false;
    }
    
    public void play(){
    enabled=true;
    }
}

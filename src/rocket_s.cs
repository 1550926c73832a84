/*
 * Moves a spinning, accelerating rocket each physics step. On its first ray hit with anything
 * other than gg, it damages nearby enemies and bosses, spawns an explosion and a sound, and sets
 * gg_s.shake.
 */
using System;
using UnityEngine;

[Serializable]
public class rocket_s : MonoBehaviour {
 private float speed=0.06f;
public GameObject rocket_flare;
public GameObject exp;
private RaycastHit ray;
private gg_s my_gg_s;
public GameObject sound_exp;
private int step;
private GameObject sound;

public void Start () {
GameObject flare=(GameObject)Instantiate(rocket_flare,transform.position,transform.rotation);
flare.transform.parent=transform;
my_gg_s=GameObject.Find("gg").GetComponent("gg_s") as gg_s;
}

public void FixedUpdate () {
step++;
// The rocket lasts 300 physics steps. Speed grows by 0.005 per step from 0.06, so at step 100 it
// moves 0.56 units per step.
if(step==300){
 Destroy(gameObject);
}
transform.Rotate(0,0,-speed*20);
speed+=0.005f;
transform.Translate(Vector3.forward*speed);

// The ray starts half a unit behind the rocket and covers one unit forward.
ray=my_ray(transform.position-transform.forward*0.5f,transform.forward,1);

if(ray.collider!=null&&ray.collider.gameObject.name!="gg"){

GameObject[] enemies=GameObject.FindGameObjectsWithTag("enemy");

for(int i=0;i<enemies.Length;i++){
if(Vector3.Distance(transform.position,enemies[i].transform.position)<5){
enemies[i].SendMessage("hp_down_launcher",50);
}
}

// Destroy is deferred to the end of the frame, so the lines below still run.
Destroy(gameObject);
Instantiate(exp,transform.position,transform.rotation);

my_gg_s.shake=0.3f;

if(my_gg_s.sound_volume>0){
sound=(GameObject)Instantiate(sound_exp,transform.position,transform.rotation);
sound.audio.volume=my_gg_s.sound_volume;
Destroy(sound,1);
}
GameObject boss2=GameObject.Find("boss2");
if(boss2!=null){
if(Vector3.Distance(transform.position,boss2.transform.position)<20){
boss2.SendMessage("hp_down_launcher",10);
}
}

GameObject boss3=GameObject.Find("boss3");
if(boss3!=null){
// boss3 is measured to a point 9 units above its origin.
if(Vector3.Distance(transform.position,boss3.transform.position+new Vector3(0,9,0))<10){
boss3.SendMessage("hp_down_launcher",10);
}
}

}



}

public void pause(){
    enabled=false;
    }
    
    public void play(){
    enabled=true;
    }
 public RaycastHit my_ray(Vector3 start_pos,Vector3 dir,float dist){
    
    RaycastHit hit;
// The inverted mask hits every layer except layer 10.
int layerMask = 1 << (10);
    layerMask = ~layerMask;
    
    Physics.Raycast(start_pos, (start_pos+dir-start_pos).normalized,out hit,dist,layerMask);
       
       return hit;
    
    }
}

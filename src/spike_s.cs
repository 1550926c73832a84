/*
 * Flies a spike forward 0.2 units per frame. It carries the first doll_part its ray hits until a
 * wall stops the spike, and there the part is pinned once at the hit point, facing the wall
 * normal. Clowns it touches get hp_down 100.
 */
using System;
using UnityEngine;

[Serializable]
public class spike_s : MonoBehaviour {
 private float speed=0.2f;
 private RaycastHit ray;
    private float length=0.3f;
    private GameObject my_obj;
    private int step;
public GameObject my_spike;
    
public void Start () {
my_spike.renderer.enabled=false;
gameObject.name="spike";
}

public void Update () {
step++;
// The spike mesh stays hidden for the first 7 frames.
if(step>7)my_spike.renderer.enabled=true;
transform.Translate(Vector3.forward*speed);

// Probing 0.3 ahead while moving 0.2 per frame keeps consecutive probes overlapping.
ray=my_ray(transform.position,transform.forward,length);

if(ray.collider!=null&&ray.collider.gameObject.name!="gg"&&ray.collider.gameObject!=gameObject){

if(ray.collider.gameObject.name=="clown"){
ray.collider.gameObject.SendMessage("hp_down",100);
}

if(ray.collider.gameObject.tag=="doll_part"){
ray.collider.transform.parent=transform;
my_obj=ray.collider.gameObject;
print("asd");
}

if(ray.collider.gameObject.tag=="wall"){
speed=0;
if(my_obj!=null&&my_obj.name!="spiked"){
my_obj.transform.rotation=Quaternion.LookRotation(ray.normal);
my_obj.transform.position=ray.point;
my_obj.transform.Rotate(0,90,0);
// Renaming the part to spiked limits the pinning to once per part.
my_obj.name="spiked";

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
    
    RaycastHit ray2;

    
    Physics.Raycast(start_pos, (start_pos+dir-start_pos).normalized,out ray2,dist);
       
       return ray2;
    
    }
}

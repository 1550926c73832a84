/*
 * At Start, disables collisions between its own collider and the collider of the object named gg,
 * so both colliders must exist.
 */
using System;
using UnityEngine;

[Serializable]
public class ignore_collider_s : MonoBehaviour {
private GameObject gg;

    public void Start(){
    gg=GameObject.Find("gg");
    Physics.IgnoreCollision(gameObject.collider,gg.collider);
    }
    
    public void FixedUpdate(){

    }
    
    public void pause(){
    enabled=false;
    }
    
    public void play(){
    enabled=true;
    }
}

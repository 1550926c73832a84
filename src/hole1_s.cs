/*
 * Spawns smoke_up at its position, keeping only its yaw and pushing it 0.05 forward. It then
 * destroys itself on its 200th Update, counted in frames rather than seconds.
 */
using System;
using UnityEngine;

[Serializable]
public class hole1_s : MonoBehaviour {
 private int step;
public GameObject smoke_up;

public void Start () {
GameObject obj=(GameObject)Instantiate(smoke_up,transform.position,Quaternion.Euler(0,transform.rotation.eulerAngles.y,0));
obj.transform.Translate(Vector3.forward*0.05f);
}

public void Update () {
step++;
if(step==200){
 Destroy(gameObject);
}
}

public void pause(){
    enabled=false;
    }
    
    public void play(){
    enabled=true;
    }
}

/*
 * Animates a first-person weapon each physics step in three parts: a looping hand bob built on
 * smooth_move_target and smooth_move_process, a timed whip swing while shot_anim is whip, and
 * lowering or raising driven by y_mode. It also sets ready and in_down from its local height.
 * smooth_move_vars holds all smooth-move state, so only one such move can run at a time.
 */
using System;
using UnityEngine;

[Serializable]
public class weapon_anim_base : MonoBehaviour {
 public string mode="walk";
public string y_mode="walk";

 private Vector3 start_pos;
public int step;

private float y_lower;
public int ready;
public int in_down;

private int i;

public string anim_for_weapon="hand";

private float[] smooth_move_vars=new float[10];

public GameObject hand;
private Vector3 hand_start_coord;

 private int hand_dir;
 
public GameObject hand_mesh;

 
 public string shot_anim;
 
 private Vector3 hand_mesh_start_coord;
 
 private int whip_step;
 
public void Start(){
start_pos=transform.localPosition;

y_lower=start_pos.y-0.5f;

hand_start_coord=hand.transform.localPosition;

hand_mesh_start_coord=hand_mesh.transform.localPosition;

}

public void FixedUpdate () {

Vector3 pos;

step++;

if(anim_for_weapon=="hand"){
// In walk mode the hand gets three process steps per tick. In other modes, setting the field i to
// 3 ends the loop after one step.
for(i=0;i<3;i++){

 

   // smooth_move_vars starts all zero, so the first call reports arrival and starts the first leg.
   // Each arrival flips hand_dir and sends the hand to the lowered offset or back to its start.
   if(smooth_move_process(hand)){

   
   if(hand_dir==0){
   hand_dir=1;
   
   smooth_move_target(hand_start_coord-new Vector3(0.042f,0.042f,0),0.00002f,hand);
   }
   else{
   hand_dir=0;
   smooth_move_target(hand_start_coord,0.00002f,hand);
   }
   
   
   
   }
   
   
   
   if(mode!="walk")i=3;
   }
   
   }
   
   
   if(shot_anim=="whip"){
   
   
   // whip_step counts physics steps. Steps 1–24 ease toward x -0.4, y +0.4 from the mesh start at
   // 1/12 of the gap. Steps 25–39 move toward x +0.7, y -1.3 at 1/20 and 1/25. From step 40 the
   // mesh returns to start at 1/10, and step 60 ends the swing.
   whip_step++;
   
   
   if(whip_step==27){
   hand_mesh.animation.Play();
   }
   
   if(whip_step<25){
   
   hand_mesh.transform.localRotation=Quaternion.Lerp(hand_mesh.transform.localRotation,Quaternion.Euler(42.8f,-379.1f,90),0.1f);
   
   pos=hand_mesh.transform.localPosition;
   pos.x=pos.x-(pos.x-hand_mesh_start_coord.x+0.4f)/12;
   hand_mesh.transform.localPosition=pos;
   pos=hand_mesh.transform.localPosition;
   pos.y=pos.y-(pos.y-hand_mesh_start_coord.y-0.4f)/12;
   hand_mesh.transform.localPosition=pos;
   
   }
   if(whip_step>=25&&whip_step<40){
   
   pos=hand_mesh.transform.localPosition;
   pos.x=pos.x-(pos.x-hand_mesh_start_coord.x-0.7f)/20;
   hand_mesh.transform.localPosition=pos;
   pos=hand_mesh.transform.localPosition;
   pos.y=pos.y-(pos.y-hand_mesh_start_coord.y+1.3f)/25;
   hand_mesh.transform.localPosition=pos;
   
   }
   
   if(whip_step>=40){
   
   hand_mesh.transform.localRotation=Quaternion.Lerp(hand_mesh.transform.localRotation,Quaternion.Euler(42.8f,-379.1f,-15.9f),0.1f);
   
   pos=hand_mesh.transform.localPosition;
   pos.x=pos.x-(pos.x-hand_mesh_start_coord.x)/10;
   hand_mesh.transform.localPosition=pos;
   pos=hand_mesh.transform.localPosition;
   pos.y=pos.y-(pos.y-hand_mesh_start_coord.y)/10;
   hand_mesh.transform.localPosition=pos;
   
   }
   
   if(whip_step==60){
   shot_anim="";
   whip_step=0;
   }
   
   }


if(y_mode=="down"){
transform.localRotation=Quaternion.Slerp(transform.localRotation,Quaternion.Euler(60,0,0),0.1f);

pos=transform.localPosition;
// Each step closes 1/20 of the gap to 0.5 below the start, approaching without reaching it.
pos.y=pos.y+(y_lower-pos.y)/20;
transform.localPosition=pos;

}

if(y_mode=="up"){
transform.localRotation=Quaternion.Slerp(transform.localRotation,Quaternion.Euler(0,0,0),0.06f);

pos=transform.localPosition;
pos.y=pos.y+(start_pos.y-pos.y)/17;
transform.localPosition=pos;

}


// These thresholds are absolute local y values, not offsets from start_pos.
if(transform.localPosition.y<=-0.3f)ready=1;
else ready=0;


// Once down, x and z snap back to their start values.
if(transform.localPosition.y<=-0.5f){
in_down=1;
pos=transform.localPosition;
pos.x=start_pos.x;
transform.localPosition=pos;
pos=transform.localPosition;
pos.z=start_pos.z;
transform.localPosition=pos;

}
else in_down=0;

}

public void pause(){
    enabled=false;
    }
    
    public void play(){
    enabled=true;
    }
 
/// <summary>
/// smooth_move_vars layout: 0–2 hold the target x, y, z. 8, 3 and 4 hold the starting distance on
/// x, y, z, and 9, 5 and 6 the current speed on x, y, z. 7 holds the acceleration per call. The
/// speeds restart from zero here.
/// </summary>
public void smooth_move_target(Vector3 position,float speed,GameObject obj){

smooth_move_vars[0]=position.x;
smooth_move_vars[1]=position.y;
smooth_move_vars[2]=position.z;

smooth_move_vars[4]=Mathf.Abs(obj.transform.localPosition.z-smooth_move_vars[2]);
smooth_move_vars[3]=Mathf.Abs(obj.transform.localPosition.y-smooth_move_vars[1]);
smooth_move_vars[8]=Mathf.Abs(obj.transform.localPosition.x-smooth_move_vars[0]);

smooth_move_vars[6]=0;
smooth_move_vars[5]=0;
smooth_move_vars[9]=0;

smooth_move_vars[7]=speed;


}

public bool smooth_move_process(GameObject obj){

bool arrived=false;
int z_done=0;
int y_done=0;
int x_done=0;
Vector3 pos;

float distance_z=Mathf.Abs(obj.transform.localPosition.z-smooth_move_vars[2]);
float distance_y=Mathf.Abs(obj.transform.localPosition.y-smooth_move_vars[1]);
float distance_x=Mathf.Abs(obj.transform.localPosition.x-smooth_move_vars[0]);



// Each axis accelerates while farther than half its starting distance and decelerates after that,
// finishing when its speed falls to zero. An axis with zero starting distance, such as z in the
// hand bob, finishes on the first call.
if(distance_z<=smooth_move_vars[4]/2){
smooth_move_vars[6]=smooth_move_vars[6]-smooth_move_vars[7];
if(smooth_move_vars[6]<=0){
smooth_move_vars[6]=0;
z_done=1;
}
}
else smooth_move_vars[6]=smooth_move_vars[6]+smooth_move_vars[7];


if(distance_y<=smooth_move_vars[3]/2){
smooth_move_vars[5]=smooth_move_vars[5]-smooth_move_vars[7];
if(smooth_move_vars[5]<=0){
smooth_move_vars[5]=0;
y_done=1;
}
}
else smooth_move_vars[5]=smooth_move_vars[5]+smooth_move_vars[7];


if(distance_x<=smooth_move_vars[8]/2){
smooth_move_vars[9]=smooth_move_vars[9]-smooth_move_vars[7];
if(smooth_move_vars[9]<=0){
smooth_move_vars[9]=0;
x_done=1;
}
}
else smooth_move_vars[9]=smooth_move_vars[9]+smooth_move_vars[7];



if(obj.transform.localPosition.z<smooth_move_vars[2]){
pos=obj.transform.localPosition;
pos.z+=smooth_move_vars[6];
obj.transform.localPosition=pos;
}
if(obj.transform.localPosition.z>smooth_move_vars[2]){
pos=obj.transform.localPosition;
pos.z-=smooth_move_vars[6];
obj.transform.localPosition=pos;
}


if(obj.transform.localPosition.y<smooth_move_vars[1]){
pos=obj.transform.localPosition;
pos.y+=smooth_move_vars[5];
obj.transform.localPosition=pos;
}
if(obj.transform.localPosition.y>smooth_move_vars[1]){
pos=obj.transform.localPosition;
pos.y-=smooth_move_vars[5];
obj.transform.localPosition=pos;
}


if(obj.transform.localPosition.x<smooth_move_vars[0]){
pos=obj.transform.localPosition;
pos.x+=smooth_move_vars[9];
obj.transform.localPosition=pos;
}
if(obj.transform.localPosition.x>smooth_move_vars[0]){
pos=obj.transform.localPosition;
pos.x-=smooth_move_vars[9];
obj.transform.localPosition=pos;
}



if(z_done==1&&y_done==1&&x_done==1)arrived=true;

// Zero acceleration means no move has been set yet.
if(smooth_move_vars[7]==0)arrived=true;





return arrived;

}
}

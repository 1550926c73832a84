/*
 * Animates a first-person weapon rig in fixed steps: an idle sway of the selected weapon, a
 * one-shot recoil for it, and lowering or raising of the whole rig. Other code drives it through
 * public fields: anim_for_weapon picks the weapon, shot_anim_start set to 1 plays one recoil,
 * y_mode moves the rig, and ready and in_down report back. A change of anim_for_weapon calls the
 * matching start_move method, which resets that weapon and points shot_anim at its recoil. Every
 * weapon's sway uses one eased mover, smooth_move_target plus smooth_move_process, whose state
 * lives in smooth_move_vars, so only one move is tracked at a time.
 */
using UnityEngine;
using System;

[Serializable]
public class weapon_anim_s : MonoBehaviour {
	/// <summary>
	/// Only "walk" lets the sway loops run their full count of passes per tick; any other value
	/// stops them after one pass, so the sway plays slower.
	/// </summary>
	public string mode = "walk";
	/// <summary>
	/// Read each tick: "down" tilts and lowers the rig, "up" brings it back, and any other value
	/// leaves it where it is.
	/// </summary>
	public string y_mode = "walk";
	Vector3 start_pos;
	public int step;
	/// <summary>
	/// Resting height of the lowered rig, half a unit under the start height.
	/// </summary>
	float y_lower;
	/// <summary>
	/// Set every tick: 0 while the rig's local y is at or below -0.3, else 1. The threshold is an
	/// absolute local height, not relative to start_pos.
	/// </summary>
	public int ready;
	/// <summary>
	/// 1 only while local y is below -0.5; reaching that also snaps the rig's x and z back and
	/// resets the shotgun mesh.
	/// </summary>
	public int in_down;
	/// <summary>
	/// Shared loop counter for the sway loops in FixedUpdate.
	/// </summary>
	int i;
	//img_part
	public string anim_for_weapon = "hand";
	/// <summary>
	/// State of the single eased move: [0],[1],[2] target x, y, z; [8],[3],[4] the x, y, z
	/// distances when the move began; [9],[5],[6] current x, y, z step sizes; [7] how much a step
	/// grows or shrinks per call.
	/// </summary>
	float[] smooth_move_vars = new float[10];
	//hand_part
	public GameObject hand;
	Vector3 hand_start_coord;
	/// <summary>
	/// 0 means the hand is heading back to its start, 1 means toward the offset pose; the other
	/// *_dir fields work the same way.
	/// </summary>
	int hand_dir;
	int machinegun_dir;
	int shotgun_dir;
	//shot_anim
	public GameObject hand_mesh;
	/// <summary>
	/// Which recoil plays when shot_anim_start is 1; set only by the start_move methods, so it
	/// follows anim_for_weapon.
	/// </summary>
	public string shot_anim;
	Vector3 hand_mesh_start_coord;
	Quaternion hand_mesh_rot;
	public int whip_step;
	//machinegun
	public GameObject machinegun;
	public GameObject machinegun_mesh;
	Vector3 machinegun_start_coord;
	Vector3 machinegun_mesh_start_coord;
	/// <summary>
	/// Weapon seen on the previous tick; it starts null, so the first tick always runs the
	/// start_move of the initial weapon.
	/// </summary>
	string pre_anim;
	/// <summary>
	/// Set to 1 from outside to play one recoil; each recoil clears it when its step counter
	/// reaches its end.
	/// </summary>
	public int shot_anim_start;
	int machinegun_step;
	/// <summary>
	/// Only x is used, as an angle in degrees; it is never reset, so each burst continues from the
	/// angle the last one ended on.
	/// </summary>
	Vector3 machinegun_var;
	gg_s gg_s;
	//emd_machinegun
	//shotgun_mech
	public GameObject shotgun;
	public GameObject shotgun_mesh;
	Vector3 shotgun_start_coord;
	Vector3 shotgun_mesh_start_coord;
	public int shotgun_step;
	//cannon
	public GameObject cannon;
	public GameObject cannon_mesh;
	Vector3 cannon_start_coord;
	Vector3 cannon_mesh_start_coord;
	int cannon_dir;
	int cannon_step;

	// Use this for initialization
	public virtual void Start () {
		start_pos = transform.localPosition;
		y_lower = start_pos.y-0.5f;
		//img_part
		//hand_part
		hand_start_coord = hand.transform.localPosition;
		//hand_part
		//shot_anim
		hand_mesh_start_coord = hand_mesh.transform.localPosition;
		hand_mesh_rot = hand_mesh.transform.localRotation;
		//shot _anim
		//machinegun
		machinegun_start_coord = machinegun.transform.localPosition;
		machinegun_mesh_start_coord = machinegun_mesh.transform.localPosition;
		//machinegun
		//shotgun_mech
		shotgun_start_coord = shotgun.transform.localPosition;
		shotgun_mesh_start_coord = shotgun_mesh.transform.localPosition;
		//shotgun_mech
		//cannon
		cannon_start_coord = cannon.transform.localPosition;
		cannon_mesh_start_coord = cannon_mesh.transform.localPosition;
		//cannon
		gg_s = GameObject.Find("gg").GetComponent("gg_s") as gg_s;
	}
	
	public virtual void FixedUpdate () {
		if (pre_anim!=anim_for_weapon){
			if (anim_for_weapon=="hand") start_move_hand();
			if (anim_for_weapon=="machinegun") start_move_machinegun();
			if (anim_for_weapon=="shotgun") start_move_shotgun();
			if (anim_for_weapon=="cannon") start_move_cannon();
		}
		pre_anim = anim_for_weapon;
		step++;
		//img_part
		//hand_part
		if (anim_for_weapon=="hand"){
			// Each pass advances the eased move once; on arrival the target flips between the
			// start and an offset, giving a back-and-forth sway. Hand example: x and y are 0.042
			// away and steps grow by 0.00002, so each axis speeds up for about 45 calls until half
			// the gap is covered, then slows for about as many; at 3 passes per tick a half swing
			// takes about 30 ticks.
			for(i=0;i<3;i++){
				if (smooth_move_process (hand)){
					if (hand_dir==0){
						hand_dir = 1;
						smooth_move_target(hand_start_coord -new Vector3 (0.042f,0.042f,0),0.00002f,hand);
					}
					else{
						hand_dir = 0;
						smooth_move_target(hand_start_coord,0.00002f,hand);
					}
				}
				// Outside walk this ends the loop after its first pass.
				if (mode!="walk")i=3;
			}
		}
		if (anim_for_weapon=="machinegun"){
			// Same sway with a y and z offset, a slower growth rate and 5 passes per tick while
			// walking.
			for(i=0;i<5;i++){
				if (smooth_move_process (machinegun)){
					if (machinegun_dir==0){
						machinegun_dir = 1;
						smooth_move_target(machinegun_start_coord -new Vector3 (0,0.03f,0.02f),0.000007f,machinegun);
					}
					else{
						machinegun_dir = 0;
						smooth_move_target(machinegun_start_coord,0.000007f,machinegun);
					}
				}
				if (mode!="walk")i=5;
			}
		}
		if (anim_for_weapon=="shotgun"){
			// The shotgun gets 8 passes per tick while walking.
			for(i=0;i<8;i++){
				if (smooth_move_process (shotgun)){
					if (shotgun_dir==0){
						shotgun_dir = 1;
						smooth_move_target(shotgun_start_coord -new Vector3 (0.08f,0.03f,0.02f),0.000007f,shotgun);
					}
					else{
						shotgun_dir = 0;
						smooth_move_target(shotgun_start_coord,0.000007f,shotgun);
					}
				}
				if (mode!="walk")i=8;
			}
		}
		if (anim_for_weapon=="cannon"){
			// The cannon has the slowest growth rate of the four.
			for(i=0;i<5;i++){
				if (smooth_move_process (cannon)){
					if (cannon_dir==0){
						cannon_dir = 1;
						smooth_move_target(cannon_start_coord -new Vector3 (0,0.02f,0.03f),0.000005f,cannon);
					}
					else{
						cannon_dir = 0;
						smooth_move_target(cannon_start_coord,0.000005f,cannon);
					}
				}
				if (mode!="walk")i=8;
			}
		}
		
		//hand_part
		//shot_anim
		if (shot_anim_start==1){
			if (shot_anim=="whip"){
				whip_step++;
				// The hand mesh's clip starts 15 ticks into the whip at 0.8 speed; start_move_hand
				// leaves it frozen at speed 0.
				if (whip_step==15){
					hand_mesh.animation.Play();
					hand_mesh.animation[hand_mesh.animation.clip.name].speed = 0.8f;
				}
				// Up to tick 24 the mesh eases toward -0.4 in x and +0.2 in y from its start,
				// closing 1/12 of the gap per tick; ticks 25 to 39 head toward +2.7 in x and -1.4
				// in y; from tick 40 it returns at 1/10 per tick. Each rotation covers a tenth of
				// the way to its pose per tick.
				if (whip_step<25){
					hand_mesh.transform.localRotation =  Quaternion.Lerp(hand_mesh.transform.localRotation,Quaternion.Euler(42.8f,-300.1f,90),0.1f);
					hand_mesh.transform.localPosition =  new Vector3(hand_mesh.transform.localPosition.x - (hand_mesh.transform.localPosition.x - hand_mesh_start_coord.x+0.4f)/12  ,hand_mesh.transform.localPosition.y - (hand_mesh.transform.localPosition.y - hand_mesh_start_coord.y-0.2f)/12,hand_mesh.transform.localPosition.z);
				}
				if (whip_step>=25 && whip_step<40){
					hand_mesh.transform.localRotation =  Quaternion.Lerp(hand_mesh.transform.localRotation,Quaternion.Euler(-3,-379.1f,90),0.1f);
					hand_mesh.transform.localPosition =  new Vector3(hand_mesh.transform.localPosition.x - (hand_mesh.transform.localPosition.x - hand_mesh_start_coord.x-2.7f)/30 ,hand_mesh.transform.localPosition.y - (hand_mesh.transform.localPosition.y - hand_mesh_start_coord.y+1.4f)/35,hand_mesh.transform.localPosition.z);
				}
				if (whip_step>=40){
					hand_mesh.transform.localRotation =  Quaternion.Lerp(hand_mesh.transform.localRotation,Quaternion.Euler(42.8f,-379.1f,-15.9f),0.1f);
					hand_mesh.transform.localPosition =  new Vector3(hand_mesh.transform.localPosition.x - (hand_mesh.transform.localPosition.x - hand_mesh_start_coord.x)/10 ,hand_mesh.transform.localPosition.y - (hand_mesh.transform.localPosition.y - hand_mesh_start_coord.y)/10,hand_mesh.transform.localPosition.z);
				}
				// Ends the whip after 60 ticks and clears the flag so the next shot can start.
				if (whip_step==60) {shot_anim_start = 0;whip_step=0;}
			}
		//machinegun
			if (shot_anim=="machinegun"){
				machinegun_step++;
				// Adds 60 degrees per tick, so four ticks trace two thirds of a small circle of
				// radius 0.016 in the x-z plane.
				machinegun_var.x+=60;
				machinegun_mesh.transform.localPosition =  new Vector3(machinegun_mesh.transform.localPosition.x + Mathf.Cos(machinegun_var.x*Mathf.Deg2Rad)*0.016f,machinegun_mesh.transform.localPosition.y,machinegun_mesh.transform.localPosition.z+ Mathf.Sin(machinegun_var.x*Mathf.Deg2Rad)*0.016f);
				if (machinegun_step==4){machinegun_step=0;shot_anim_start = 0;}
			}
		//emd_machinegun
		//shotgun_mech
			if (shot_anim=="shotgun"){
				shotgun_step++;
				// The previous shot's 1/25 return leaves about 6% of its gap after 70 ticks
				// (0.96^70), so each shot first snaps the mesh to its rest pose.
				if (shotgun_step==1){
					shotgun_mesh.transform.localPosition = shotgun_mesh_start_coord;
					shotgun_mesh.transform.localRotation = Quaternion.Euler(0,-3.42f,-2.57f);
				}
				// Ticks 1 to 19 kick the mesh toward -0.7 in y and z, a fifth of the gap per tick,
				// while pitching to -25 degrees; from tick 20 it eases home at 1/25 per tick until
				// tick 90.
				if (shotgun_step<20){
					shotgun_mesh.transform.localPosition =  new Vector3(shotgun_mesh.transform.localPosition.x,shotgun_mesh.transform.localPosition.y - (shotgun_mesh.transform.localPosition.y - shotgun_mesh_start_coord.y+0.7f)/5,shotgun_mesh.transform.localPosition.z- (shotgun_mesh.transform.localPosition.z - shotgun_mesh_start_coord.z+0.7f)/5);
					shotgun_mesh.transform.localRotation =  Quaternion.Slerp(shotgun_mesh.transform.localRotation,Quaternion.Euler(-25,-3.42f,-2.57f),0.1f);
				}
				else{
					shotgun_mesh.transform.localRotation =  Quaternion.Slerp(shotgun_mesh.transform.localRotation,Quaternion.Euler(0,-3.42f,-2.57f),0.03f);
					shotgun_mesh.transform.localPosition =  new Vector3(shotgun_mesh.transform.localPosition.x,shotgun_mesh.transform.localPosition.y - (shotgun_mesh.transform.localPosition.y - shotgun_mesh_start_coord.y)/25,shotgun_mesh.transform.localPosition.z- (shotgun_mesh.transform.localPosition.z - shotgun_mesh_start_coord.z)/25);
				}
				if (shotgun_step==90){shotgun_step=0;shot_anim_start = 0;}
			}
		//shotgun_mech
		//cannon
			if (shot_anim=="cannon"){
				cannon_step++;
				// For 14 ticks y heads toward +0.09 and z toward -0.3 from the start, a third of
				// the gap per tick; then both return at 1/30 per tick until tick 75.
				if (cannon_step<15) cannon_mesh.transform.localPosition =  new Vector3(cannon_mesh.transform.localPosition.x,cannon_mesh.transform.localPosition.y - (cannon_mesh.transform.localPosition.y - cannon_mesh_start_coord.y-0.09f)/3,cannon_mesh.transform.localPosition.z- (cannon_mesh.transform.localPosition.z - cannon_mesh_start_coord.z +0.3f)/3);
				else cannon_mesh.transform.localPosition =  new Vector3(cannon_mesh.transform.localPosition.x,cannon_mesh.transform.localPosition.y - (cannon_mesh.transform.localPosition.y - cannon_mesh_start_coord.y)/30,cannon_mesh.transform.localPosition.z- (cannon_mesh.transform.localPosition.z - cannon_mesh_start_coord.z)/30);
				if (cannon_step==75){cannon_step=0;shot_anim_start = 0;}
			}
		}
		//cannon
		//shot_anim
		
		
		if (y_mode=="down"){
			// Lowering tilts the rig to 60 degrees about x and closes 1/20 of the gap to y_lower
			// per tick; raising closes 1/17 with a slower tilt rate.
			transform.localRotation = Quaternion.Slerp(transform.localRotation,Quaternion.Euler(60,0,0),0.1f);
			transform.localPosition = new Vector3(transform.localPosition.x,transform.localPosition.y+ (y_lower-transform.localPosition.y)/20,transform.localPosition.z);
		}
		if (y_mode=="up"){
			transform.localRotation = Quaternion.Slerp(transform.localRotation,Quaternion.Euler(0,0,0),0.06f);
			transform.localPosition = new Vector3(transform.localPosition.x,transform.localPosition.y+ (start_pos.y-transform.localPosition.y)/17,transform.localPosition.z);
		}
		if (transform.localPosition.y<=-0.3f)ready = 0;
		else ready = 1;
		// Once fully down, x and z are put back at their start and the shotgun mesh at its rest
		// pose, so the rig comes up from its rest placement.
		if (transform.localPosition.y<-0.5f) {
			in_down=1;
			transform.localPosition = new Vector3(start_pos.x,transform.localPosition.y,start_pos.z);
			shotgun_mesh.transform.localPosition = shotgun_mesh_start_coord;
			shotgun_mesh.transform.localRotation = Quaternion.Euler(0,-3.42f,-2.57f);
		}
		else in_down = 0;
	}

	/// <summary>
	/// Disabling the component stops FixedUpdate, freezing sway, recoil and lowering where they
	/// are; play resumes from the same state.
	/// </summary>
	public virtual void pause () {
		enabled = false;
	}

	public virtual void play () {
		enabled = true;
	}

	/// <summary>
	/// Starts a new eased move: stores the target, records each axis's starting distance for the
	/// halfway test and zeroes the steps. speed is the per-call growth of a step, not a velocity.
	/// </summary>
	public virtual void smooth_move_target (Vector3 position,float speed,GameObject obj) {
		smooth_move_vars[0] = position.x;
		smooth_move_vars[1] = position.y;
		smooth_move_vars[2] = position.z;
		smooth_move_vars[4] = Mathf.Abs(obj.transform.localPosition.z - smooth_move_vars[2]);
		smooth_move_vars[3] = Mathf.Abs(obj.transform.localPosition.y - smooth_move_vars[1]);
		smooth_move_vars[8] = Mathf.Abs(obj.transform.localPosition.x - smooth_move_vars[0]);
		smooth_move_vars[6] = 0;
		smooth_move_vars[5] = 0;
		smooth_move_vars[9] = 0;
		smooth_move_vars[7] = speed;
	}
	/// <summary>
	/// Returns true once the move has finished. Per axis, the step grows by the rate while more
	/// than half the starting distance remains, then shrinks by it; the axis is done when its step
	/// reaches zero. An axis already at its target does not move, and nothing snaps the object onto
	/// the target on arrival.
	/// </summary>
	public virtual bool smooth_move_process (GameObject obj) {
		bool arrived = false;
		int y_done = 0;
		int z_done = 0;
		int x_done = 0;

		float distance_z = Mathf.Abs(obj.transform.localPosition.z - smooth_move_vars[2]);
		float distance_y = Mathf.Abs(obj.transform.localPosition.y - smooth_move_vars[1]);
		float distance_x = Mathf.Abs(obj.transform.localPosition.x - smooth_move_vars[0]);
		
		if (distance_z <= smooth_move_vars[4] / 2){
			smooth_move_vars[6] = smooth_move_vars[6] - smooth_move_vars[7];
			if (smooth_move_vars[6]<=0){
				smooth_move_vars[6]=0;
				z_done=1;
			}
		}
		else smooth_move_vars[6] = smooth_move_vars[6] + smooth_move_vars[7];
		
		if (distance_y <= smooth_move_vars[3] / 2){
			smooth_move_vars[5] = smooth_move_vars[5] - smooth_move_vars[7];
			if (smooth_move_vars[5]<=0){
				smooth_move_vars[5]=0;
				y_done=1;
			}
		}
		else smooth_move_vars[5] = smooth_move_vars[5] + smooth_move_vars[7];
		
		if (distance_x <= smooth_move_vars[8] / 2){
			smooth_move_vars[9] = smooth_move_vars[9] - smooth_move_vars[7];
			if (smooth_move_vars[9]<=0){
				smooth_move_vars[9]=0;
				x_done=1;
			}
		}
		else smooth_move_vars[9] = smooth_move_vars[9] + smooth_move_vars[7];

		if (obj.transform.localPosition.z < smooth_move_vars[2])
			obj.transform.localPosition = new Vector3(obj.transform.localPosition.x,obj.transform.localPosition.y,obj.transform.localPosition.z + smooth_move_vars[6]);
		if (obj.transform.localPosition.z > smooth_move_vars[2])
			obj.transform.localPosition = new Vector3(obj.transform.localPosition.x,obj.transform.localPosition.y,obj.transform.localPosition.z - smooth_move_vars[6]);
		if (obj.transform.localPosition.y < smooth_move_vars[1])
			obj.transform.localPosition = new Vector3(obj.transform.localPosition.x,obj.transform.localPosition.y + smooth_move_vars[5],obj.transform.localPosition.z);
		if (obj.transform.localPosition.y > smooth_move_vars[1])
			obj.transform.localPosition = new Vector3(obj.transform.localPosition.x,obj.transform.localPosition.y - smooth_move_vars[5],obj.transform.localPosition.z);
		if (obj.transform.localPosition.x < smooth_move_vars[0])
			obj.transform.localPosition = new Vector3(obj.transform.localPosition.x + smooth_move_vars[9],obj.transform.localPosition.y,obj.transform.localPosition.z);
		if (obj.transform.localPosition.x > smooth_move_vars[0])
			obj.transform.localPosition = new Vector3(obj.transform.localPosition.x - smooth_move_vars[9],obj.transform.localPosition.y,obj.transform.localPosition.z);
		if (z_done==1 && y_done==1 && x_done==1) arrived = true;
		// With a zero rate an axis beyond its halfway point would never finish, so this ends the
		// move outright.
		if (smooth_move_vars[7] == 0) arrived = true;
		return arrived;
	}
	/// <summary>
	/// Puts the hand at rest, starts its sway toward the offset and readies the whip: clip rewound
	/// and frozen, pending shot cancelled, mesh pose restored.
	/// </summary>
	public virtual void start_move_hand () {
		hand.transform.localPosition = hand_start_coord;
		hand_dir = 1;
		smooth_move_target(hand_start_coord - new Vector3 (0.042f,0.042f,0),0.00002f,hand);
		shot_anim="whip";
		whip_step = 0;
		hand_mesh.transform.localPosition = hand_mesh_start_coord;
		hand_mesh.animation[hand_mesh.animation.clip.name].time = 0;
		hand_mesh.animation[hand_mesh.animation.clip.name].speed = 0;
		shot_anim_start = 0;
		hand_mesh.transform.localRotation = hand_mesh_rot;
	}
	/// <summary>
	/// Unlike start_move_hand, this and the other weapons' start methods leave shot_anim_start and
	/// the mesh pose alone.
	/// </summary>
	public virtual void start_move_machinegun () {
		machinegun.transform.localPosition = machinegun_start_coord;
		machinegun_dir = 1;
		smooth_move_target(machinegun_start_coord -new Vector3 (0,0.03f,0.04f),0.000007f,machinegun);
		//machinegun
		shot_anim = "machinegun";
	}
	public virtual void start_move_shotgun () {
		shotgun.transform.localPosition = shotgun_start_coord;
		shotgun_dir = 1;
		smooth_move_target(shotgun_start_coord -new Vector3 (0.08f,0.03f,0.02f),0.000007f,shotgun);
		shot_anim = "shotgun";
	}
	public virtual void start_move_cannon () {
		cannon.transform.localPosition = cannon_start_coord;
		cannon_dir = 1;
		smooth_move_target(cannon_start_coord -new Vector3 (0,0.02f,0.03f),0.000005f,cannon);
		shot_anim = "cannon";
	}
}

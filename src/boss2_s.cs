/*
 * A boss enemy run once per physics step: it steers toward the object named "gg", detours around
 * obstacles found by short raycasts, and swings a melee attack when close. Every 1000 steps it
 * switches to a spinning phase that chases the player and hurts both the player and nearby
 * "enemy"-tagged objects. Movement is written to the rigidbody velocity, with height snapped to
 * the ground below. Damage comes in through the hp_down methods, and at hp 0 it spawns the doll
 * prefab and destroys itself. OnGUI draws a health bar whose width scales with hp.
 */
using UnityEngine;
public class boss2_s : MonoBehaviour {
	gg_s gg_s;
	float speed = 4.5f;
	float to_x;
	float to_z;
	float to_free_x;
	float to_free_z;
	float fall_speed;
	RaycastHit ground_ray;
	public AnimationClip anim_run;
	public AnimationClip anim_attack;
	public AnimationClip anim_attack2;
	public AnimationClip anim_idle;
	public GameObject mesh;
	float pre_x;
	float pre_z;
	int pre_time;
	RaycastHit first_ray;
	Vector3 dir;
	int attack_rel;
	float start_attack;
	public float hp =1;
	public GameObject doll;
	int pain_time;
	float pre_hp;
	float doll_power;
	float dist_from_gg;
	int idle;
	control_point_s my_control_point_s;
	public GameObject sound_end1;
	public GameObject sound_end2;
	int in_shock;
	int whirl_rel;
	float boss_rot;
	int i;
	void Start () {
		// Each boss gets a speed between 4.5 and 6.5.
		speed += UnityEngine.Random.value*2;
		pre_hp = hp;
		// Objects named "gg" and "control_point" must exist when this runs, or the GetComponent
		// calls fail.
		gg_s = GameObject.Find("gg").GetComponent("gg_s") as gg_s;
		to_x = gg_s.transform.position.x;
		to_z = gg_s.transform.position.z;
		mesh.animation.AddClip(anim_run,"anim_run");
		mesh.animation.AddClip(anim_attack,"anim_attack");
		mesh.animation.AddClip(anim_idle,"anim_idle");
		mesh.animation.AddClip(anim_attack2,"anim_attack2");
		gameObject.name = "boss2";
		my_control_point_s = GameObject.Find("control_point").GetComponent("control_point_s") as control_point_s;
		// The bar is a third of the screen wide and centred, and the two side images sit on its
		// ends. For example, at 1200 px wide: width 400, x 400, x2 340, x3 740.
		width = Screen.width/3;
		height = Screen.height*0.1f;
		x = Screen.width/2-width/2;
		y = Screen.height*0.05f;
		width2 = Screen.width*0.1f;
		height2 = Screen.height*0.13f;
		x2 = Screen.width/2-width/2-width2/2;
		x3 = Screen.width/2+width/2-width2/2;
		y2 = height2/4;
	}
	void FixedUpdate () {
		// whirl_rel counts physics steps. Below 1000 the normal chase and attack logic runs, and
		// from 1000 the spin phase runs until it resets this counter.
		whirl_rel++;
		dir = new Vector3(0,0,0);
		// Turns 8% per step toward the current target point, taken at the boss's own height.
		transform.rotation = Quaternion.Lerp(transform.rotation,Quaternion.LookRotation(new Vector3(to_x,transform.position.y,to_z)-transform.position),0.08f);
		dist_from_gg = Vector3.Distance(transform.position,gg_s.transform.position);
		if(hp >= 100) idle = 0;
		if(idle == 1) mesh.animation.CrossFade("anim_idle");
		else {
			if(whirl_rel < 1000) {
			mesh.transform.localRotation = Quaternion.Lerp(mesh.transform.localRotation,Quaternion.Euler(0,0,0),0.3f);
			if(in_shock == 0) {
				if(dist_from_gg <= 10 || start_attack != 0) {
					start_attack = 1;
					attack_rel++;
					if(!mesh.animation.IsPlaying("anim_attack")) {
						mesh.animation.CrossFade("anim_attack");mesh.animation.Rewind("anim_attack");
						attack_rel = 0;
					}
					transform.rotation = Quaternion.Lerp(transform.rotation,Quaternion.LookRotation(gg_s.transform.position-transform.position),0.5f);
					// scope is the fraction of the attack clip played, from 0 to 1. A hit lands
					// between 65% and 80% of the swing, within 15 units. attack_rel rises twice
					// per step, so more than 30 means about 15 steps since the last hit or
					// restart.
					float scope = mesh.animation["anim_attack"].time/mesh.animation["anim_attack"].length%1;
					attack_rel++;
					if(mesh.animation.IsPlaying("anim_attack") && scope > 0.65f  && scope < 0.8 && attack_rel > 30 && Vector3.Distance(transform.position,gg_s.transform.position) < 15) {
						gg_s.hp -= 5;
						gg_s.shake = 0.1f;
						gg_s.rot_x -= 20;
						gg_s.rot_x += UnityEngine.Random.value*40;
						gg_s.rot_y -= 20;
						gg_s.rot_y += UnityEngine.Random.value*40;
						attack_rel = 0;
					}
					if(mesh.animation["anim_attack"].time > mesh.animation["anim_attack"].length-0.2f) start_attack = 0;
				} else {
					if(pain_time == 0)mesh.animation.CrossFade("anim_run");
					// my_ray doubles the distance, so this probes 6 units ahead. The player and
					// the ground plane do not count as obstacles.
					first_ray = my_ray(transform.position,transform.forward,3);
					if(first_ray.collider != null && first_ray.collider.gameObject.name != "gg" && first_ray.collider.gameObject.name != "Plane") {
						Vector3 vec = new Vector3();
						Vector3 forward_vec = new Vector3(0,0,0);
						Vector3 forward_vec_2 = new Vector3(0,0,0);
						Vector3 right_vec = new Vector3(0,0,0);
						Vector3 left_vec = new Vector3(0,0,0);
						Vector3 back_vec = new Vector3(0,0,0);
						RaycastHit forward_ray = my_ray(transform.position,transform.forward-transform.right/2,3);
						RaycastHit forward_ray_2 = my_ray(transform.position,transform.forward+transform.right/2,3);
						RaycastHit right_ray = my_ray(transform.position,transform.right,3);
						RaycastHit left_ray = my_ray(transform.position,-transform.right,3);
						RaycastHit back_ray = my_ray(transform.position,-transform.forward,2);
						// Each unblocked probe becomes a point 3 units out (1.3 behind), and
						// Vector3.zero marks a blocked direction. The diagonals are preferred,
						// then the sides, then backing off; when both options are free, one is
						// picked at random.
						if(forward_ray.collider == null) forward_vec = transform.position+(transform.forward-transform.right/2).normalized*3;
						if(forward_ray_2.collider == null) forward_vec_2 = transform.position+(transform.forward+transform.right/2).normalized*3;
						if(right_ray.collider == null) right_vec = transform.position+transform.right.normalized*3;
						if(left_ray.collider == null) left_vec = transform.position - transform.right.normalized*3;
						if(back_ray.collider == null) back_vec = transform.position - transform.forward.normalized*1.3f;
						if(forward_vec == Vector3.zero && forward_vec_2 == Vector3.zero) {
							if(right_vec != Vector3.zero && left_vec != Vector3.zero ) {
								if(UnityEngine.Random.value > 0.5f) 
									vec = right_vec;
								else
									vec = left_vec;
							} else {
								if(right_vec != Vector3.zero) vec = right_vec;
								if(left_vec != Vector3.zero) vec = left_vec; }
							
						}else if(forward_vec != Vector3.zero && forward_vec_2 != Vector3.zero) {
							if(UnityEngine.Random.value > 0.5f)
								vec = forward_vec;
							else
								vec = forward_vec_2;
						} else {
							if(forward_vec != Vector3.zero ) vec = forward_vec;
							if(forward_vec_2 != Vector3.zero ) vec = forward_vec_2;
						}
						if(forward_vec == Vector3.zero && forward_vec_2 == Vector3.zero && right_vec==Vector3.zero && left_vec ==Vector3.zero) vec = back_vec;
						// For a clown ahead, one diagonal is picked even if it is blocked. Its
						// zero value then clears the detour and sends the boss back toward the
						// player.
						if(first_ray.collider.gameObject.name == "clown") {
							if(UnityEngine.Random.value > 0.5f)
								vec = forward_vec;
							else 
								vec = forward_vec_2;
						}
						to_free_x = vec.x;
						to_free_z = vec.z;
					}
					// A zero detour means none is active. The detour clears once the boss is
					// within 2 units of it on the ground plane.
					if(to_free_x == 0 && to_free_z == 0) {
						to_x = gg_s.transform.position.x;
						to_z = gg_s.transform.position.z;
					} else {
						if(Vector2.Distance(new Vector2(transform.position.x,transform.position.z),new Vector2(to_free_x,to_free_z)) < 2) {
							to_free_x = 0;
							to_free_z = 0;
						} else {
							to_x = to_free_x;
							to_z = to_free_z;
						}
					}
					dir = transform.forward*speed;
				}
			} else {
				// A chain shock pushes the boss along the player's facing for 8 steps, fading as
				// 28, 24, … 0.
				in_shock--;
				dir += gg_s.transform.forward*in_shock*4;
			}} else {
				// Spin phase: the mesh turns boss_rot degrees per step, ramping by 0.1 up to 10.
				// From step 1001 the boss chases at 1.3× speed. After 1300 the spin winds down by
				// a net 0.3 per step, and at 0 the cycle restarts.
				mesh.animation.CrossFade("anim_attack2");
				mesh.transform.Rotate(0,boss_rot,0);
				if(boss_rot < 10) boss_rot += 0.1f;
				if(whirl_rel > 1000) {
					transform.rotation = Quaternion.Lerp(transform.rotation,Quaternion.LookRotation(new Vector3(gg_s.transform.position.x,transform.position.y,gg_s.transform.position.z)-transform.position),0.3f);
					dir = transform.forward*(speed*1.3f);
				}
				if(whirl_rel > 1300) {
					boss_rot -= 0.4f;
					if(boss_rot <=  0 ) whirl_rel = 0;
				}
				// After step 1100 there is a 10% chance per step of a pulse. The pulse hits the
				// player for 1 and sends hp_down(100) to tagged enemies within 10 units.
				if(whirl_rel > 1100 && UnityEngine.Random.value > 0.9f) {
					if(Vector3.Distance(transform.position,gg_s.transform.position) < 10) {
						gg_s.hp -= 1;
						gg_s.shake = 1;
					}
					GameObject[] enemies = GameObject.FindGameObjectsWithTag("enemy");
					for(i=0;i<enemies.Length;i++) {
						if(Vector3.Distance(enemies[i].transform.position,transform.position) < 10) {
							enemies[i].SendMessage("hp_down",100);
						}
					}
				}
			}
		}
		// The ground probe reaches 5 units down. With nothing below, fall speed grows by 0.1 each
		// step; otherwise the boss is held 0.76 above the hit point.
		ground_ray = my_ray2(transform.position,new Vector3(0,-1,0),5);
		if(ground_ray.collider == null) fall_speed += 0.1f;
		else {
			if(ground_ray.collider.gameObject.name == "Plane") {
				transform.position = new Vector3(transform.position.x,transform.position.y+0.1f,transform.position.z);
			}
			transform.position = new Vector3(transform.position.x,ground_ray.point.y+0.76f,transform.position.z);
			fall_speed = 0;
		}
		dir -= new Vector3(0,fall_speed,0);
		rigidbody.velocity = dir;
		if(hp <= 0) {
			GameObject doll_make = Instantiate(doll,transform.position,transform.rotation) as GameObject;
			// The doll is placed at a fixed height, whatever the boss's y.
			doll_make.transform.position = new Vector3(doll_make.transform.position.x,2.588432f,doll_make.transform.position.z);
			Destroy(gameObject);
			// Disabled, it gets no more physics steps of this frame to die again in.
			enabled = false;
			if(gg_s.sound_enabled == 1) {
			if(UnityEngine.Random.value <= 0.5f)
				Destroy(Instantiate(sound_end2,transform.position,transform.rotation),1);
			else 
				Destroy(Instantiate(sound_end1,transform.position,transform.rotation),1);
			}
		}
		// Any hp change since the last step replays the attack clip as a flinch. pain_time then
		// keeps the run animation from overriding it for 10 steps.
		if(pre_hp != hp && pain_time == 0 && !mesh.animation.IsPlaying("anim_attack")) {
			pain_time = 10;
			mesh.animation.Rewind("anim_attack");
			mesh.animation.CrossFade("anim_attack");
		}
			pre_hp = hp;
		if(pain_time > 0) pain_time--;
		// Below y −1 the boss loses 5 hp per step, so one step from hp 1 kills it on the next
		// check.
		if(transform.position.y < -1) hp -= 5;
		// Clears pitch so the boss stays upright while turning.
		transform.rotation = Quaternion.Euler(0,transform.rotation.eulerAngles.y,transform.rotation.eulerAngles.z);
	}
	/// <summary>
	/// Normalises dir and casts twice dist. On a miss the returned hit has a null collider, which
	/// callers test.
	/// </summary>
	public RaycastHit my_ray(Vector3 start_pos,Vector3 dir,float dist) {
		dist *= 2;
		Debug.DrawRay(start_pos,(start_pos+dir-start_pos).normalized*dist,Color.white);
		Debug.DrawRay(start_pos,(start_pos+dir-start_pos).normalized*0.1f,Color.blue);
		RaycastHit hit = new RaycastHit();
		Physics.Raycast(start_pos,(start_pos+dir-start_pos).normalized,out hit,dist);
		return hit;
	}
	/// <summary>
	/// Same as my_ray but casts the given distance unchanged.
	/// </summary>
	public RaycastHit my_ray2(Vector3 start_pos,Vector3 dir, float dist) {
		Debug.DrawRay(start_pos, (start_pos+dir-start_pos).normalized*dist,Color.white);
		Debug.DrawRay(start_pos, (start_pos+dir-start_pos).normalized*0.1f,Color.blue);
		RaycastHit hit = new RaycastHit();
		Physics.Raycast(start_pos,(start_pos+dir-start_pos).normalized,out hit,dist);
		return hit;
	}
	/// <summary>
	/// Disabling the component stops both FixedUpdate and OnGUI until play.
	/// </summary>
	public void pause() {
		enabled = false;
	}
	public void play() {
		enabled = true;
	}
	public void hp_down(float value) {
		// Heavy scaling: the spin pulse's 100 removes 0.0125 of the 1-point bar.
		hp -= value/8000;
	}
	public void hp_down_launcher(float value) {
		// A launcher hit of 100 removes 0.25. Mid-spin, it also restarts the step counter.
		hp -= value/400;
		if(whirl_rel > 1000) whirl_rel = 0;
	}
	public void hp_down_chain(int value) {
		
	}
	public void chain_shock() {
		in_shock = 8;
	}
	float x;
	float y;
	float width;
	float height;
	public Texture2D hp_image;
	public Texture2D hp_image1;
	public Texture2D hp_image2;
	float x2;
	float x3;
	float y2;
	float width2;
	float height2;
	public GUIStyle font;
	void OnGUI() {
			GUI.color = new Color(1,1,1,0.8f);
		// Stretches the bar horizontally by hp around its left edge, so hp 0.5 draws half width.
		// The matrix reset then keeps the side images and label unscaled.
		GUIUtility.ScaleAroundPivot(new Vector2(hp,1),new Vector2(x,y));
		GUI.DrawTexture(new Rect(x,y,width,height),hp_image);
			GUI.matrix = Matrix4x4.identity;
		GUI.DrawTexture(new Rect(x2,y2,width2,height2),hp_image1);
		GUI.DrawTexture(new Rect(x3,y2,width2,height2),hp_image2);
		GUI.Label(new Rect(x,y,width,height),"<<BOSS>>",font);
	}
}

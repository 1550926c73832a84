/*
 * Ranged enemy that turns toward a target point, runs along its facing and steers round obstacles
 * with short raycasts. It fires a shell at the player after holding a clear line of sight for more
 * than 30 ticks. Start looks up the player object named gg, control_point and a child named
 * shot_point, so those objects must exist in the scene. FixedUpdate drives movement, attack
 * timing, ground snapping and death, while the hp_down methods and chain_shock change hp and shock
 * from outside. On death it decrements index 4 of the control point's enemy_number and spawns the
 * ragdoll prefab.
 */
using UnityEngine;

[System.Serializable]
public class thrower_s : MonoBehaviour{
	float to_x;
	float to_z;
	private float to_free_x;
	private float to_free_z;
	public AnimationClip anim_run;
	public AnimationClip anim_attack;
	public AnimationClip anim_idle;
	public GameObject mesh;
	float fall_speed;
	float pre_x;
	float pre_z;
	RaycastHit ground_ray;
	int pre_time;
	public virtual void  Start (){
		// Speed ends up between 3 and 5.
		speed=speed+Random.value*2;
		// Seeding pre_hp with hp keeps the first tick from reading as damage and playing the
		// flinch.
		pre_hp=hp;
		gg_s = GameObject.Find("gg").GetComponent("gg_s") as gg_s;
		to_x=gg_s.transform.position.x;
		to_z=gg_s.transform.position.z;
		mesh.animation.AddClip(anim_run,"anim_run");
		mesh.animation.AddClip(anim_attack,"anim_attack");
		mesh.animation.AddClip(anim_idle,"anim_idle");

		// Other throwers' avoidance rays test for this name when choosing a detour.
		this.gameObject.name="thrower";
		
		Component[] comp = this.gameObject.GetComponentsInChildren(typeof(Transform));
		int a;
		for(a=0;a<comp.Length;a++){
			if(comp[a].transform.gameObject.name=="shot_point")shot_point=comp[a].transform.gameObject;
		}
		my_control_point_s = GameObject.Find("control_point").GetComponent("control_point_s") as control_point_s;
		
		audio.volume=gg_s.sound_volume;
		
	} 
	Vector3 dir;
	float speed=3;
	private gg_s gg_s;
	RaycastHit first_ray;
	int attack_rel;
	float start_attack;
	public float hp=100;
	public GameObject doll;
	int pain_time;
	float pre_hp;
	float doll_power;
	float dist_from_gg;
	int idle;
	public GameObject shell;
	GameObject shot_point;
	int in_shock;
	control_point_s my_control_point_s;
	int shoot_find;
	public virtual void  FixedUpdate (){	
		dir = new Vector3(0,0,0);
		
		// Turns 8% of the way toward the target point each tick, using its own height so that it
		// only yaws.
		transform.rotation =Quaternion.Lerp(transform.rotation,Quaternion.LookRotation( new Vector3(to_x,transform.position.y,to_z)-transform.position),0.08f);
		dist_from_gg=Vector3.Distance(transform.position,gg_s.transform.position);
		if(hp<100)idle=0;
		if(idle==1){
			mesh.animation.CrossFade("anim_idle");
		} else if(in_shock!=0){
			in_shock--;
			dir+=gg_s.transform.forward*(in_shock*4);
		}else{
			if(start_attack==0){
				if(pain_time==0)mesh.animation.CrossFade("anim_run");
				// A hit within 3 units ahead that is not the player starts avoidance, and five
				// more rays probe forward-left, forward-right, right, left and back.
				first_ray = my_ray(transform.position,transform.forward,3);
				if(first_ray.collider!=null){
					if(first_ray.collider.gameObject.name!="gg"){
						var free_point =new Vector3(0,0,0);
						var forward_left_point =new Vector3(0,0,0);
						var forward_right_point =new Vector3(0,0,0);
						var left_point =new Vector3(0,0,0);
						var right_point =new Vector3(0,0,0);
						var back_point =new Vector3(0,0,0);
						
						var ray_forward_left = my_ray(transform.position,transform.forward-transform.right/2,3);
						var ray_forward_right = my_ray(transform.position,transform.forward+transform.right/2,3);
						var ray_right = my_ray(transform.position,transform.right,3);
						var ray_left = my_ray(transform.position,-transform.right,3);
						var ray_back = my_ray(transform.position,-transform.forward,2);
						
						// Each open direction becomes a candidate point 3 units away, or 1.3 units
						// behind for back. Vector3.zero marks a blocked direction.
						if(ray_forward_left.collider==null)forward_left_point=transform.position+(transform.forward-transform.right/2).normalized*3;
						if(ray_forward_right.collider==null)forward_right_point=transform.position+(transform.forward+transform.right/2).normalized*3;
						if(ray_right.collider==null)right_point=transform.position+transform.right.normalized*3;
						if(ray_left.collider==null)left_point=transform.position-transform.right.normalized*3;
						if(ray_back.collider==null)back_point=transform.position-transform.forward.normalized*1.3f;
						
						// If both diagonals are open it picks one at random, and if only one is
						// open it takes that one. With neither open it falls back to the sides,
						// choosing at random if both are open. With all four blocked it backs up.
						if(forward_left_point==Vector3.zero && forward_right_point==Vector3.zero){
							if(right_point!=Vector3.zero && left_point!=Vector3.zero){
								if(Random.value<=0.5f){
									free_point=left_point;
								} else{
									free_point=right_point;
								}
							} else{
								if(right_point!=Vector3.zero)free_point=right_point;
								if(left_point!=Vector3.zero)free_point=left_point;
							}
						} else if(forward_left_point!=Vector3.zero && forward_right_point!=Vector3.zero){
							if(Random.value<=0.5f){
								free_point=forward_right_point;
							} else{
								free_point=forward_left_point;
							}
						} else{
							if(forward_left_point!=Vector3.zero)free_point=forward_left_point;
							if(forward_right_point!=Vector3.zero)free_point=forward_right_point;
						}
						if(forward_left_point==Vector3.zero && forward_right_point==Vector3.zero && right_point==Vector3.zero && left_point==Vector3.zero){
							free_point=back_point;
						}
						// When the blocker is another thrower it picks a diagonal at random. A
						// blocked diagonal leaves zero, which sends it back toward the player
						// below.
						if(first_ray.collider.gameObject.name=="thrower"){
							if(Random.value<=0.5f){
								free_point=forward_right_point;
							} else{
								free_point=forward_left_point;
							}
						}
						to_free_x=free_point.x;
						to_free_z=free_point.z;
					}
				}
				// A detour of (0,0) means none is active, so it heads for the player. It drops the
				// detour once within 0.5 units of it on the ground plane.
				if(to_free_x==0 && to_free_z==0){
					to_x=gg_s.transform.position.x;
					to_z=gg_s.transform.position.z;
				} else{
					if(Vector2.Distance(new Vector2(transform.position.x,transform.position.z),new Vector2(to_free_x,to_free_z))<0.5f){
						to_free_x=0;
						to_free_z=0;
					} else{
						to_x=to_free_x;
						to_z=to_free_z;
					}
				}
				
				// Movement follows the current facing, not the target directly, so turning comes
				// only from the lerp above.
				dir=(transform.forward*speed);
			}
			if(start_attack==1){
				// t is the fraction through the current loop of the attack clip, and the shell is
				// spawned inside the 0.6 to 0.7 window. attack_rel gives a 30-tick cooldown during
				// which that window ends the attack without firing.
				var t = mesh.animation["anim_attack"].time/mesh.animation["anim_attack"].length%1;
				transform.rotation =Quaternion.Slerp(transform.rotation,Quaternion.LookRotation(gg_s.transform.position-transform.position),1);
				if(t>0.6f && t<0.7f){
					if(attack_rel==0)Instantiate(shell,shot_point.transform.position,Quaternion.LookRotation(gg_s.transform.position-shot_point.transform.position));
					start_attack=0;
					attack_rel=30;
				}
			}
			
			// The ray reaches up to 15 units. shoot_find counts ticks the ray hits the player
			// while not attacking, and the 31st starts the attack. Any other hit resets the count,
			// while hitting nothing leaves it unchanged.
			var ray = my_ray(transform.position,(gg_s.transform.position-transform.position).normalized,15);
			if(ray.collider!=null){
				if(ray.collider.gameObject.name=="gg" && start_attack==0){
					shoot_find++;
					if(shoot_find>30){
						start_attack=1;
						mesh.animation.CrossFade("anim_attack");
					}
				}else{
					shoot_find=0;
				}
			}
		}
		if(attack_rel>0)attack_rel--;
		// On ground within 0.9 units the thrower snaps to 0.76 above the hit point and clears fall
		// speed. In the air fall speed grows 0.1 per tick and is subtracted from the velocity.
		ground_ray = my_ray(transform.position,new Vector3(0,-1,0),0.9f);
		if(ground_ray.collider==null){
			fall_speed+=0.1f;
		} else{
			var pos = transform.position;
			pos.y=ground_ray.point.y+0.76f;
			transform.position=pos;
			fall_speed=0;
		}
		dir=dir-new Vector3(0,fall_speed,0);
		rigidbody.velocity=dir;
		if(hp<=0){
			my_control_point_s.enemy_number[4]=my_control_point_s.enemy_number[4]-1;
			GameObject doll_copy = (GameObject)Instantiate(doll,transform.position,transform.rotation);
			doll_copy.transform.Rotate(0,0,-90);
			Destroy(this.gameObject);
			// Disabled, it gets no more physics steps of this frame to die again in.
			enabled=false;
		}
		// An hp change since the last tick, outside the pain cooldown and not during an attack,
		// restarts the attack clip as a 10-tick flinch. pain_time also keeps the run animation
		// from replacing it.
		if(pre_hp!=hp && pain_time==0 && !mesh.animation.IsPlaying("anim_attack")){
			pain_time=10;
			mesh.animation.Rewind ("anim_attack");
			mesh.animation.CrossFade("anim_attack");
		}
		pre_hp=hp;
		if(pain_time>0)pain_time--;
	} 
	/// <summary>
	/// The direction expression reduces to dir normalised, and the cast reaches at most dist. With
	/// no hit the returned collider is null, which the callers test.
	/// </summary>
	public virtual RaycastHit my_ray(Vector3 start_pos,Vector3 dir,float dist){
		Debug.DrawRay(start_pos,(start_pos+dir-start_pos).normalized*dist,Color.white);
		Debug.DrawRay(start_pos,(start_pos+dir-start_pos).normalized*0.1f,Color.blue);
		RaycastHit hit = new RaycastHit();
    	Physics.Raycast(start_pos,(start_pos+dir-start_pos).normalized,out hit, dist );
		return hit;
	}
	public virtual void  pause (){
		enabled = false;
	}
	public virtual void  play (){
		enabled = true;
	}
	public virtual void  hp_down (int value){
		hp=hp-value;
		doll_power=5000;
	}
	public virtual void  hp_down_launcher (int value){
		// Launcher damage counts triple, so a value of 20 removes 60 hp.
		hp=hp-value*3;
		doll_power=10000;
	}
	public virtual void  hp_down_chain (int value){
		hp=hp-value;
		doll_power=15+Random.value*5;
	}
	public virtual void  chain_shock (){
		in_shock=8;
	}
}

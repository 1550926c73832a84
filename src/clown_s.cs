/*
 * Melee enemy that chases the player, steers around obstacles and attacks within reach. Each
 * physics step picks one of three modes: idle, pushback while in_shock counts down, or
 * chase-or-attack toward to_x/to_z, which holds the player or a temporary detour point. The step
 * then snaps the clown to the ground or lets it fall, writes the velocity, and handles death and
 * flinching. Damage arrives through the hp_down methods. On death it spawns the doll prefab,
 * lowers the control point's first enemy count and plays one of two sounds.
 */
using UnityEngine;


[System.Serializable]
public class clown_s : MonoBehaviour
{
	private gg_s gg_s;
	
	private float to_x=0;
	private float to_z=0;
	
	private float to_free_x=0;
	private float to_free_z=0;
	
	private float fall_speed=0;
	private RaycastHit ground_ray;
	private Vector3 dir;
	private float speed=3;
	
	public AnimationClip anim_run;
	public AnimationClip anim_attack;
	public AnimationClip anim_idle;
	
	public GameObject mesh;
	
	private float pre_x=0;
	private float pre_z=0;
	
	private int pre_time=0;
	private RaycastHit first_ray;
	private int attack_rel=0;
	private float start_attack=0;
	public float hp=100;
	public GameObject doll;
	private int pain_time=0;
	private float pre_hp=0;
	
	private float doll_power=0;
	
	
	
	private float dist_from_gg=0;
	
	private int idle=0;
	
	private control_point_s my_control_point_s;
	
	public GameObject sound_end1;
	public GameObject sound_end2;
	
	private int in_shock=0;
	
	private GameObject sound;
	
	
	
	
	public void Start()
	{
		// Run speed is between 3 and 5, varied per clown.
		speed+=Random.value*2;
		pre_hp=hp;
		
		this.gg_s = GameObject.Find("gg").GetComponent("gg_s") as gg_s;
		
		to_x=this.gg_s.transform.position.x;
		to_z=this.gg_s.transform.position.z;
		
		mesh.animation.AddClip(anim_run, "anim_run");
		mesh.animation.AddClip(anim_attack, "anim_attack");
		mesh.animation.AddClip(anim_idle, "anim_idle");
		
		// Other clowns test for this name when their forward probe hits something.
		gameObject.name="clown";
		
		my_control_point_s = GameObject.Find ("control_point").GetComponent("control_point_s") as control_point_s;
		
		
		
		this.audio.volume=this.gg_s.sound_volume-0.3f;
		
	}
	
	public void FixedUpdate()
	{
		
		dir=new Vector3(0, 0, 0);
		
		// Turns 8% of the way toward the current target each step, on the horizontal plane.
		transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(new Vector3(to_x, transform.position.y, to_z)-transform.position), 0.08f);
		
		dist_from_gg=Vector3.Distance(transform.position, this.gg_s.transform.position);
		
		
		if(hp<100)idle=0;
		
		if(idle==1)
		{
			mesh.animation.CrossFade("anim_idle");
		}
		else if(in_shock==0)
		{
		
			// Once an attack starts, start_attack keeps the clown attacking until the clip is
			// within 0.2 seconds of its end, even if the player moves out of reach.
			if(dist_from_gg>3&&start_attack==0)
			{
				if(pain_time==0)mesh.animation.CrossFade("anim_run");
				
			
			
				first_ray=my_ray(transform.position, transform.forward, 3);
				
				// A 3-unit forward hit on anything but the player or the ground starts a detour.
				// Five probes give a candidate point for each free direction, and a blocked probe
				// leaves its point at zero.
				if(first_ray.collider!=null&&first_ray.collider.gameObject.name!="gg"&&first_ray.collider.gameObject.name!="Plane")
				{
					Vector3 ans = new Vector3();
					
					
					Vector3 ans_point1=new Vector3(0, 0, 0);
					Vector3 ans_point2=new Vector3(0, 0, 0);
					
					
					Vector3 ans_point3=new Vector3(0, 0, 0);
					Vector3 ans_point4=new Vector3(0, 0, 0);
					
					
					Vector3 ans_point5=new Vector3(0, 0, 0);
					
				
					RaycastHit ray1 = my_ray(transform.position, transform.forward-transform.right/2, 3);
					RaycastHit ray2 = my_ray(transform.position, transform.forward+transform.right/2, 3);
					RaycastHit ray3 = my_ray(transform.position, transform.right, 3);
					RaycastHit ray4 = my_ray(transform.position, -transform.right, 3);
					RaycastHit ray5 = my_ray(transform.position, -transform.forward, 2);
					
					
					if(ray1.collider==null)ans_point1=transform.position+(transform.forward-transform.right/2).normalized*3;
					if(ray2.collider==null)ans_point2=transform.position+(transform.forward+transform.right/2).normalized*3;
					if(ray3.collider==null)ans_point3=transform.position+transform.right.normalized*3;
					if(ray4.collider==null)ans_point4=transform.position-transform.right.normalized*3;
					if(ray5.collider==null)ans_point5=transform.position-transform.forward.normalized*1.3f;
					
					
					
					
					
					// Order of preference: a front diagonal (random if both are free), then a side
					// (random if both are free), then 1.3 units back if all four are blocked. If
					// nothing is free, ans stays zero, meaning no detour.
					if(ans_point1==Vector3.zero&&ans_point2==Vector3.zero)
					{
						if(ans_point3!=Vector3.zero&&ans_point4!=Vector3.zero){if(Random.value>0.5f) ans=ans_point3; else ans=ans_point4;}
						else
						{
							if(ans_point3!=Vector3.zero)ans=ans_point3;
							if(ans_point4!=Vector3.zero)ans=ans_point4;
						}
					}
					else if(ans_point1!=Vector3.zero&&ans_point2!=Vector3.zero){if(Random.value>0.5f) ans=ans_point1; else ans=ans_point2;}
					else
					{
						if(ans_point1!=Vector3.zero)ans=ans_point1;
						if(ans_point2!=Vector3.zero)ans=ans_point2;
					}
					
					
					
					if(ans_point1==Vector3.zero&&ans_point2==Vector3.zero&&ans_point3==Vector3.zero&&ans_point4==Vector3.zero)
					{
						ans=ans_point5;
					}
					
					
					
					// If the blocker is another clown, a front diagonal is taken at random; a
					// blocked one yields zero, which means no detour.
					if(first_ray.collider.gameObject.name=="clown"){if(Random.value>0.5f) ans=ans_point1; else ans=ans_point2;}
					
					
					to_free_x=ans.x;
					to_free_z=ans.z;
				}
				
				
				// Zero x and z mark no detour, so a detour point at the origin's x and z counts as
				// none. A detour ends within 0.5 units of its point.
				if(to_free_x==0&&to_free_z==0)
				{
					
						to_x=this.gg_s.transform.position.x;
						to_z=this.gg_s.transform.position.z;
				}
				else
				{
					if(Vector2.Distance(new Vector2(transform.position.x, transform.position.z), new Vector2(to_free_x, to_free_z))<0.5f)
					{
						to_free_x=0;
						to_free_z=0;
					}
					else
					{
						to_x=to_free_x;
						to_z=to_free_z;
					}
				}
		
				
				// The velocity is rewritten every step, so movement never carries over between
				// steps.
				dir=transform.forward*speed;
				}
			else
			{
				start_attack=1;
				
				// attack_rel rises twice per step, so the >30 check below needs about 16 steps
				// since the last hit or clip restart.
				attack_rel++;
				
				if(!mesh.animation.IsPlaying("anim_attack"))
				{
					mesh.animation.CrossFade("anim_attack");
					mesh.animation.Rewind("anim_attack");
					attack_rel=0;
				}
				
				transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(this.gg_s.transform.position-transform.position), 0.5f);
				
				// Clip position normalised to 0–1; damage lands only between 0.35 and 0.4.
				float rel = mesh.animation["anim_attack"].time/mesh.animation["anim_attack"].length%1;
				
				attack_rel++;
				
				if(mesh.animation.IsPlaying("anim_attack")&&rel>0.35f&&rel<0.4f&&attack_rel>30)
				{
					this.gg_s.hp=this.gg_s.hp-5;
					this.gg_s.shake=0.1f;
					
					// Jolts the player's view by a random -20 to +20 on each axis.
					this.gg_s.rot_x=this.gg_s.rot_x-20;
					this.gg_s.rot_x=this.gg_s.rot_x+Random.value*40;
					
					this.gg_s.rot_y=this.gg_s.rot_y-20;
					this.gg_s.rot_y=this.gg_s.rot_y+Random.value*40;
					
					attack_rel=0;
				}
				
				if(mesh.animation["anim_attack"].time>mesh.animation["anim_attack"].length-0.2f)start_attack=0;
			}
		}
		else
		{
			// chain_shock sets 8, so the push along the player's facing is 28, 24 and so on,
			// reaching 0 after eight steps.
			in_shock--;
			
			dir+=this.gg_s.transform.forward*(in_shock*4);
		}
		
		
		
		// A hit within 0.8 units below holds the clown 0.76 above the hit point and resets fall
		// speed; with no hit, fall speed grows 0.1 per step.
		ground_ray=my_ray2(transform.position, new Vector3(0, -1, 0), 0.8f);
		
		
		if(ground_ray.collider==null)
		{
			fall_speed+=0.1f;
		}
		else
		{
			if(ground_ray.collider.gameObject.name=="Plane")
			{
				var pos = transform.position;
				pos.y+=0.1f;
				transform.position=pos;
			}
			
			
			var pos2 = transform.position;
			pos2.y=ground_ray.point.y+0.76f;
			transform.position=pos2;
			
			fall_speed=0;
		}
		
		dir-=new Vector3(0, fall_speed, 0);
	
		rigidbody.velocity=dir;
		
		
		
		if(hp<=0)
		{
			my_control_point_s.enemy_number[0]=my_control_point_s.enemy_number[0]-1;
				
			GameObject doll_copy=(GameObject)Instantiate(doll, transform.position, transform.rotation);
			doll_copy.transform.Rotate(-90, 90, 0);
			
			// Destroy is deferred to the end of the frame, so the sound below still uses this
			// position; disabled, the clown gets no more physics steps of this frame to die again in.
			Destroy(gameObject);
			enabled=false;
			
			if(Random.value>0.5f)
			{
				if(this.gg_s.sound_volume>0)
				{
					sound=(GameObject)Instantiate(sound_end1, transform.position, transform.rotation);
					sound.audio.volume=this.gg_s.sound_volume+0.4f;
					Destroy(sound, 3);
				}
			}
			else
			{
				if(this.gg_s.sound_volume>0)
				{
					sound=(GameObject)Instantiate(sound_end2, transform.position, transform.rotation);
					sound.audio.volume=this.gg_s.sound_volume+0.4f;
					Destroy(sound, 3);
				}
			}
		}
		
		// Any hp change outside an attack replays the attack clip as a flinch for 10 steps, during
		// which the run animation is not restarted.
		if(pre_hp!=hp&&pain_time==0&&!mesh.animation.IsPlaying("anim_attack"))
		{
			pain_time=10;
			mesh.animation.Rewind("anim_attack");
			mesh.animation.CrossFade("anim_attack");
		}
		pre_hp=hp;
		if(pain_time>0)pain_time--;
		
		// Below y -1 the clown loses 5 hp per step, so 100 hp lasts 20 steps.
		if(transform.position.y<-1)
		{
			hp-=5;
		}
		
		
	
	}
	
	/// <summary>
	/// Casts only up to dist along dir's normalised direction. A miss returns a default RaycastHit
	/// whose collider is null, which the callers test.
	/// </summary>
	public RaycastHit my_ray(Vector3 start_pos, Vector3 dir, float dist)
	{ 
		Vector3 dir_point = start_pos+dir;
		
		Debug.DrawRay(start_pos, (dir_point-start_pos).normalized*dist, Color.white);
		Debug.DrawRay(start_pos, (dir_point-start_pos).normalized*0.1f, Color.blue);
		
		RaycastHit hit;
		Physics.Raycast(start_pos, (dir_point-start_pos).normalized, out hit, dist);
		
		return hit;
	}
	
	public RaycastHit my_ray2(Vector3 start_pos, Vector3 dir, float dist)
	{ 
		Vector3 dir_point = start_pos+dir;
		
		Debug.DrawRay(start_pos, (dir_point-start_pos).normalized*dist, Color.white);
		
		Debug.DrawRay(start_pos, (dir_point-start_pos).normalized*0.1f, Color.blue);
		
		RaycastHit hit;
		Physics.Raycast(start_pos, (dir_point-start_pos).normalized, out hit, dist);
		
		return hit;
	}
	
	
	
	public void pause()
	{
		enabled = false;
	}
	
	public void play()
	{
		enabled = true;
	}
	
	
	
	
	public void hp_down(int value)
	{
		hp-=value;
		doll_power=3000;
	}
	
	public void hp_down_launcher(int value)
	{
		// Launcher damage counts triple.
		hp-=value*3;
		doll_power=10000;
	}
	
	public void hp_down_chain(int value)
	{
		hp-=value;
		doll_power=15+Random.value*5;
	}
	
	public void chain_shock()
	{
		in_shock=8;
	}
}

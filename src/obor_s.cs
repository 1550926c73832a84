/*
 * Drives a melee enemy each physics step. It chases the object named "gg" with the same ray-probe
 * detours as midget_s. Within 3 units it starts an attack and keeps it going until the clip nears
 * its end, dealing damage during a fixed slice of the clip. chain_shock sets in_shock, which
 * replaces chasing with a decaying knock-back along the player's facing. Damage methods lower hp,
 * and FixedUpdate turns a change into a flinch and zero or less into a ragdoll, a sound and
 * removal.
 */
using UnityEngine;

[System.Serializable]
public class obor_s : MonoBehaviour
{
	private gg_s gg_s;
	private float to_x;
	private float to_z;
	private float to_free_x;
	private float to_free_z;
	private float fall_speed;
	private RaycastHit ground_ray;
	private Vector3 dir;
	private float speed = 4;
	public AnimationClip anim_run; 
	public AnimationClip anim_attack;
	public AnimationClip anim_idle;
	public GameObject mesh;
	private float pre_x;
	private float pre_z;
	private int pre_time;
	private RaycastHit first_ray;
	private int attack_rel;
	private float start_attack;
	public float hp = 50;
	public GameObject doll;
	private int pain_time;
	private float pre_hp;
	private float doll_power;
	private float dist_from_gg;
	private int idle;
	private control_point_s my_control_point_s;
	
	private int back_way_step;
	
	public GameObject sound_end1;
	public GameObject sound_end2;
	
	private int in_shock;
	
	private float random_rot_step;
	private float random_rot;
	
	private GameObject sound;
	
	public virtual void Start ()
	{
		speed += Random.value * 2;
		pre_hp = hp;
		gg_s = GameObject.Find("gg").GetComponent("gg_s") as gg_s;
		to_x = gg_s.transform.position.x;
		to_z = gg_s.transform.position.z;
		mesh.animation.AddClip(anim_run, "anim_run");
		mesh.animation.AddClip(anim_attack, "anim_attack");
		mesh.animation.AddClip(anim_idle, "anim_idle");
		// The ray check below compares against this name, so these enemies recognize one another.
		gameObject.name = "obor";
		my_control_point_s = GameObject.Find("control_point").GetComponent("control_point_s") as control_point_s;
		audio.volume = gg_s.sound_volume - 0.3f;
	}
	
	public virtual void FixedUpdate ()
	{
	// Every 20 steps the turn rate is re-rolled within [0.1, 0.3), so each enemy's steering varies
	// over time.
	random_rot_step += 1;
	if (random_rot_step == 20)
	{
	random_rot_step = 0;
	random_rot = 0.1f + Random.value * 0.2f;
	}
	dir = new Vector3(0, 0, 0);
	// The target is rounded up to whole units on X and Z, so (2.3, −1.7) becomes (3, −1).
	transform.rotation =  Quaternion.Lerp (transform.rotation, Quaternion.LookRotation(new Vector3(Mathf.Ceil(to_x), transform.position.y, Mathf.Ceil(to_z)) - transform.position), random_rot);
	dist_from_gg = Vector3.Distance (transform.position, gg_s.transform.position);
	
	// With the default hp of 50 this clears idle from the first step.
	if (hp < 100)
	{idle = 0;}
	
	if (idle == 1)
	{
		mesh.animation.CrossFade("anim_idle");
	}
	else if (in_shock == 0)
	{
	// start_attack latches the attack. Once started, it continues even if the player moves beyond
	// 3 units.
	if (dist_from_gg > 3 && start_attack == 0)
	{
	if (pain_time == 0)
	mesh.animation.CrossFade("anim_run");

		 first_ray = my_ray(transform.position, transform.forward, 3);
		 back_way_step++;
		if (first_ray.collider != null && first_ray.collider.gameObject.name != "gg")
		{
		Vector3 to_free_vec = Vector3.zero;
		    Vector3 ray_plus = new Vector3 (0, 0, 0);
			Vector3 ray_minus = new Vector3 (0, 0, 0);
			Vector3 ray_right = new Vector3 (0, 0, 0);
			Vector3 ray_left = new Vector3 (0, 0, 0);
			Vector3 ray_back = new Vector3 (0, 0, 0);
			
			// The same five probes as midget_s, but the back point here lies the full 2 units
			// away.
			RaycastHit ray_plus2 = my_ray(transform.position, transform.forward - transform.right / 2, 3);
			RaycastHit ray_minus2 = my_ray(transform.position, transform.forward + transform.right / 2, 3);
			RaycastHit ray_right2 = my_ray(transform.position, transform.right, 3);
			RaycastHit ray_left2 = my_ray(transform.position, -transform.right, 3);
			RaycastHit ray_back2 = my_ray(transform.position, -transform.forward, 2);
			
						if (ray_plus2.collider == null)
						ray_plus = transform.position + (transform.forward - transform.right / 2).normalized * 3;
						
						if (ray_minus2.collider == null)
						ray_minus = transform.position + (transform.forward + transform.right / 2).normalized * 3;
						
						if (ray_right2.collider == null)
						ray_right = transform.position + (transform.right).normalized * 3;
						
						if (ray_left2.collider == null)
						ray_left = transform.position + (-transform.right).normalized * 3;
						
						if (ray_back2.collider == null)
						ray_back = transform.position + (-transform.forward).normalized * 2;
						
						if (ray_plus == Vector3.zero && ray_minus == Vector3.zero)
						if (ray_right != Vector3.zero && ray_left != Vector3.zero)
						if (Random.value > 0.5f)
						to_free_vec = ray_right;
						else
						to_free_vec = ray_left;
						else
						{
						if (ray_right != Vector3.zero)
						to_free_vec = ray_right;
						
						if (ray_left != Vector3.zero)
						to_free_vec = ray_left;
						}
						else if (ray_plus != Vector3.zero && ray_minus != Vector3.zero)
						if (Random.value > 0.5f)
						to_free_vec = ray_plus;
						else
						to_free_vec = ray_minus;
						else
						{
						if (ray_plus != Vector3.zero)
						to_free_vec = ray_plus;
						
						if (ray_minus != Vector3.zero)
						to_free_vec = ray_minus;
						}
						
						// With forward and sides all blocked, it backs off and resets
						// back_way_step.
						if (ray_plus == Vector3.zero && ray_minus == Vector3.zero && ray_right == Vector3.zero && ray_left == Vector3.zero)
						{
						to_free_vec = ray_back;
						back_way_step = 0;
						}
						
						// On hitting another "obor", it picks a diagonal at random, clear or not.
						// A blocked pick gives zeros, and the chase goes straight at the player
						// again.
						if (first_ray.collider.gameObject.name == "obor")
						if (Random.value > 0.5f)
						to_free_vec = ray_plus;
						else
						to_free_vec = ray_minus;
						
					  to_free_x = to_free_vec.x;
					  to_free_z = to_free_vec.z;
		}
			  
	
			       if (to_free_x == 0 && to_free_z == 0)
					{
					 to_x = gg_s.transform.position.x;
					 to_z = gg_s.transform.position.z;
					 }
					 else
					 {
					   // A detour point counts as reached within 1 unit on XZ.
					   if (Vector2.Distance(new Vector2(transform.position.x, transform.position.z), new Vector2(to_free_x, to_free_z)) < 1)
					   {
					    to_free_x = 0;
					    to_free_z = 0;
					   }
					   else
					   {
					    to_x = to_free_x;
						to_z = to_free_z;
					    }
					 }
			  
			  

		   dir = transform.forward * speed;
		}
		
		else
		{
		start_attack = 1;
		attack_rel++;
		// A clip that is not playing restarts from 0 and resets attack_rel. A running swing just
		// continues.
		if (mesh.animation.IsPlaying("anim_attack") == false)
		{
		mesh.animation.CrossFade("anim_attack");
		mesh.animation.Rewind("anim_attack");
		attack_rel = 0;
		}
		
		transform.rotation =  Quaternion.Lerp (transform.rotation, Quaternion.LookRotation(gg_s.transform.position - transform.position), 0.5f);
		
		   // t is the played fraction of the clip, wrapped to [0, 1). For example, 0.74 s into a 2
		   // s clip gives 0.37, inside the 0.35–0.4 window, so a player within 4.3 units loses 2
		   // hp on each step in that window.
		   float t = (mesh.animation["anim_attack"].time / mesh.animation["anim_attack"].length) % 1;
		   
		   if (t > 0.35f && t < 0.4f && Vector3.Distance(transform.position, gg_s.transform.position) < 4.3f)
		    {
			     gg_s.hp = gg_s.hp - 2;
			    gg_s.shake = 0.1f;
				gg_s.rot_x = gg_s.rot_x - 10;
				gg_s.rot_x = gg_s.rot_x + Random.value * 20;
				gg_s.rot_y = gg_s.rot_y - 10;
				gg_s.rot_y = gg_s.rot_y + Random.value * 20;
				attack_rel = 0;
		    }
			
			 // Clearing in the last 0.2 s lets the next step choose between chasing and attacking
			 // again.
			 if (mesh.animation["anim_attack"].time > (mesh.animation["anim_attack"].length) - (0.2f))
			 start_attack = 0;
		}
		}
		else
		{
		// After chain_shock sets 8, the speeds along the player's forward are 28, 24, … 0 over 8
		// steps. The turn above still runs meanwhile.
		in_shock -= 1;
		dir += gg_s.transform.forward * (in_shock * 4);
		}

		// With no ground within 0.9 units, fall_speed grows by 0.05 per step, reaching 1 unit per
		// second after 20 steps. With ground, the body snaps to 0.76 above the hit.
		ground_ray = my_ray2(transform.position, new Vector3 (0, -1, 0), 0.9f);
		if (ground_ray.collider == null)
		fall_speed += 0.05f;
		else
		{
		Vector3 ground_position = transform.position;
		ground_position.y = ground_ray.point.y + 0.76f;
		transform.position = ground_position;
		fall_speed = 0;
		}

		dir -= new Vector3(0, fall_speed, 0);
		
		rigidbody.velocity = dir;
		
		if (hp <= 0)
		{
		// Decrements slot 1 of enemy_number. The disable and destroy below keep this from
		// repeating.
		my_control_point_s.enemy_number[1]--;
		
		GameObject clone = Instantiate (doll, transform.position, transform.rotation) as GameObject;
		// The ragdoll spawns at this position, turned −90° about X and 90° about Y.
		clone.transform.Rotate (-90, 90, 0);
		// Destroy is deferred to end of frame, so the sound below still reads this transform;
		// disabled, it gets no more physics steps of this frame to die again in.
		Destroy(gameObject);
		enabled = false;
		
		if (Random.value > 0.5f)
		{
		if (gg_s.sound_volume > 0)
		{
		sound = Instantiate (sound_end1, transform.position, transform.rotation) as GameObject;
		sound.audio.volume = gg_s.sound_volume + 0.4f;
		Destroy(sound, 3);
		}
		}
		else if (gg_s.sound_volume > 0)
		{
		sound = Instantiate (sound_end2, transform.position, transform.rotation) as GameObject;
		sound.audio.volume = gg_s.sound_volume + 0.4f;
		Destroy(sound, 3);
		}
		}
		
		// Any hp change outside a flinch and outside an attack replays the attack clip as a
		// 10-step flinch.
		if (pre_hp != hp && pain_time == 0 && mesh.animation.IsPlaying("anim_attack") == false)
		{
		pain_time = 10;
		mesh.animation.Rewind("anim_attack");
		mesh.animation.CrossFade("anim_attack");
		}
		
		pre_hp = hp;
		
		if (pain_time > 0)
		pain_time--;
		
		// Below y = −1 the enemy loses 5 hp per step, so from 50 hp it dies in 10 steps.
		if (transform.position.y < -1)
		hp -= 5;
	}

	public virtual RaycastHit my_ray (Vector3 start_pos, Vector3 dir, float dist)
	{	
		RaycastHit ray;

		Debug.DrawRay (start_pos, (start_pos + dir - start_pos).normalized * dist, Color.white);
		Debug.DrawRay (start_pos, (start_pos + dir - start_pos).normalized * 0.1f, Color.blue);
		Physics.Raycast (start_pos, (start_pos + dir - start_pos).normalized, out ray, dist);
		
		return ray;
	}
	
		/// <summary>
		/// Casts exactly as my_ray does and serves the ground probe.
		/// </summary>
		public virtual RaycastHit my_ray2 (Vector3 start_pos, Vector3 dir, float dist)
	{	
		RaycastHit ray;

		Debug.DrawRay (start_pos, (start_pos + dir - start_pos).normalized * dist, Color.white);
		Debug.DrawRay (start_pos, (start_pos + dir - start_pos).normalized * 0.1f, Color.blue);
		Physics.Raycast (start_pos, (start_pos + dir - start_pos).normalized, out ray, dist);
		
		return ray;
	}
	
    public virtual void pause() {this.enabled = false;}
	public virtual void play() {this.enabled = true;}
	
	/// <summary>
	/// The else binds to the inner if, so while gg_s is null before Start no hp is lost. doll_power
	/// is still set. With draw_weapon 3, a value of 10 removes 20 hp.
	/// </summary>
	public virtual void hp_down(int value)
	{
	if (gg_s != null)
	if (gg_s.draw_weapon == 3)
	hp -= value * 2;
	else
	hp -= value;
	doll_power = 3000f;
	}
	
	public virtual void hp_down_launcher(int value)
	{
	hp -= value * 3;
	doll_power = 10000f;
	}
	
	public virtual void hp_down_chain(int value)
	{
	hp -= value;
	doll_power = 15 + Random.value * 5;
	}
	
	/// <summary>
	/// Starts an 8-step knock-back that suspends chasing and attacking.
	/// </summary>
	public virtual void chain_shock()
	{
	in_shock = 8;
	}
	
	
}

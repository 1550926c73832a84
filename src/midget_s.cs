/*
 * Drives one chasing enemy each physics step. It steers toward the object named "gg" and detours
 * around obstacles found by short raycasts. Once it has stayed within 9 units for long enough, it
 * leaps at that object and hurts it on contact. Velocity is rebuilt from zero every step from
 * three parts: horizontal motion, a falling speed that grows while nothing is underfoot, and the
 * leap's upward push. The hp_down methods lower hp, and FixedUpdate compares hp with pre_hp to
 * play a flinch. When hp reaches zero or less, FixedUpdate spawns the doll, plays a death sound
 * and removes the enemy.
 */
using UnityEngine;

[System.Serializable]
public class midget_s : MonoBehaviour
{
	private gg_s gg_s;
	private float to_x;
	private float to_z;
	private float to_free_x;
	private float to_free_z;
	private float fall_speed;
	private RaycastHit ground_ray;
	private Vector3 dir;
	private float speed = 3;
	private float run_speed;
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
	public float hp = 100;
	public GameObject doll;
	private int pain_time;
	private float pre_hp;
	private float doll_power;
	private float dist_from_gg;
	private int idle;
	private float jump_power;
	private control_point_s my_control_point_s;
	
	public GameObject sound_end1;
	public GameObject sound_end2;
	
	private int in_shock;
	
	private GameObject sound;
	
	public virtual void Start ()
	{
		// speed becomes a random value in [3, 5). run_speed keeps it so that speed can be restored
		// after a leap sets it to 7.
		speed += Random.value * 2;
		run_speed = speed;
		pre_hp = hp;
		// gg_s and my_control_point_s are found once, by object name, so objects named "gg" and
		// "control_point" must exist before this enemy starts.
		gg_s = GameObject.Find("gg").GetComponent("gg_s") as gg_s;
		to_x = gg_s.transform.position.x;
		to_z = gg_s.transform.position.z;
		mesh.animation.AddClip(anim_run, "anim_run");
		mesh.animation.AddClip(anim_attack, "anim_attack");
		mesh.animation.AddClip(anim_idle, "anim_idle");
		gameObject.name = "midget";
		my_control_point_s = GameObject.Find("control_point").GetComponent("control_point_s") as control_point_s;
		// Volume is the player's setting minus 0.3, so a setting of 0.3 or less gives a silent
		// source, since AudioSource volume is clamped to 0–1.
		audio.volume = gg_s.sound_volume - 0.3f;
	}
	
	public virtual void FixedUpdate ()
	{		
		// dir starts at zero each step, so an enemy within 9 units that is not leaping gets no
		// horizontal velocity and stands still.
		dir = new Vector3(0, 0, 0);
		dist_from_gg = Vector3.Distance (transform.position, gg_s.transform.position);

		// Any damage below 100 hp clears idle for good; nothing sets idle to 1.
		if (hp < 100)
		{idle = 0;}
		
		if (idle == 1)
		{
			mesh.animation.CrossFade("anim_idle");
		}
		else if (dist_from_gg > 9)
		{
		// Turns 8% of the remaining angle per step toward (to_x, to_z), which is either the player
		// or a detour point. Movement follows the facing rather than the target, so paths curve.
		transform.rotation =  Quaternion.Lerp (transform.rotation, Quaternion.LookRotation(new Vector3(to_x, transform.position.y, to_z) - transform.position), 0.08f);

		if (pain_time == 0)
		{mesh.animation.CrossFade("anim_run");}

		// A hit within 3 units ahead on anything not named "gg" starts the detour search. Hitting
		// the player does not.
		first_ray = my_ray(transform.position, transform.forward, 3);
		if (first_ray.collider != null && first_ray.collider.gameObject.name != "gg")
		{
			Vector3 to_free_vec = Vector3.zero;
		    Vector3 ray_plus = new Vector3 (0, 0, 0);
			Vector3 ray_minus = new Vector3 (0, 0, 0);
			Vector3 ray_right = new Vector3 (0, 0, 0);
			Vector3 ray_left = new Vector3 (0, 0, 0);
			Vector3 ray_back = new Vector3 (0, 0, 0);
			
			// Five probes: two diagonals offset by half a right vector, straight right and left at
			// 3 units, and back at 2 units. Each clear probe stores a world point along it, and
			// Vector3.zero marks a blocked direction.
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
						
						// The back point is only 1.3 units away, though its probe checks 2 units.
						if (ray_back2.collider == null)
						ray_back = transform.position + (-transform.forward).normalized * 1.3f;
						
						// Each else binds to the nearest if. With both diagonals blocked, it picks
						// right or left, by coin flip if both are clear. Otherwise it picks a
						// diagonal the same way. In the one-side cases at most one side is clear,
						// so the paired ifs never override each other.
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
						
						// It backs off only when all four forward and side probes are blocked. If
						// the back is blocked too, to_free_vec stays zero and the chase resumes.
						if (ray_plus == Vector3.zero && ray_minus == Vector3.zero && ray_right == Vector3.zero && ray_left == Vector3.zero)
						to_free_vec = ray_back;
						
						// Against a "clown", the coin flip ignores which diagonals are clear. It
						// can choose a zero point, which cancels the detour.
						if (first_ray.collider.gameObject.name == "clown")
						if (Random.value > 0.5f)
						to_free_vec = ray_plus;
						else
						to_free_vec = ray_minus;
						
					  to_free_x = to_free_vec.x;
					  to_free_z = to_free_vec.z;
		}
			  
	
			       // to_free_x/z persist across steps, and zero means no detour. A detour point is
			       // kept until the enemy is within 0.5 units of it on XZ, then it is dropped.
			       // Example: point (4, 7) and enemy at (4.3, 7.2) give a distance of 0.36, so the
			       // point is dropped.
			       if (to_free_x == 0 && to_free_z == 0)
					{
					 to_x = gg_s.transform.position.x;
					 to_z = gg_s.transform.position.z;
					 }
					 else
					 {
					   if (Vector2.Distance(new Vector2(transform.position.x, transform.position.z), new Vector2(to_free_x, to_free_z)) < 0.5f)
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
		// attack_rel counts fixed steps in range; a leap needs more than 60 of them, and only
		// while grounded (fall_speed == 0).
		attack_rel++;
		if (attack_rel > 60 && fall_speed == 0)
		{
		// Rewinding puts the clip time at 0, which stops the ground check below from ending the
		// leap on this same grounded step.
		jump_power = 10;
		
		mesh.animation.CrossFade("anim_attack");
		mesh.animation.Rewind("anim_attack");
		
		transform.rotation =  Quaternion.Lerp (transform.rotation, Quaternion.LookRotation(gg_s.transform.position - transform.position), 0.5f);
		}
		}

		// With no ground within 0.8 units, fall_speed grows by 0.4 per step. With ground, the body
		// snaps to 0.7 above the hit and falling stops. A leap ends on landing only once the
		// attack clip is past 0.1 s.
		ground_ray = my_ray(transform.position, new Vector3 (0, -1, 0), 0.8f);
		if (ground_ray.collider == null)
		fall_speed += 0.4f;
		else
		{
		Vector3 ground_position = transform.position;
		ground_position.y = ground_ray.point.y + 0.7f;
		transform.position = ground_position;
		fall_speed = 0;
		if (mesh.animation["anim_attack"].time > 0.1f)
		jump_power = 0;
		}
		
		// While leaping, vertical speed is 10 − 0.4n after n airborne steps, so the rise stops at
		// n = 25. Within 1.8 units the player loses 1 hp per step and gets a look offset of −10 to
		// +10 on each axis.
		if (jump_power > 0)
		{
		   if (dist_from_gg < 1.8f)
		    {
			     gg_s.hp = gg_s.hp - 1;
			    gg_s.shake = 0.1f;
				gg_s.rot_x = gg_s.rot_x - 10;
				gg_s.rot_x = gg_s.rot_x + Random.value * 20;
				gg_s.rot_y = gg_s.rot_y - 10;
				gg_s.rot_y = gg_s.rot_y + Random.value * 20;
		    }
		transform.rotation =  Quaternion.Lerp (transform.rotation, Quaternion.LookRotation(gg_s.transform.position - transform.position), 0.08f);		
		// Reset on every leaping step, so the next leap needs more than 60 steps counted after
		// landing.
		attack_rel = 0;
		// Leap speed is 7; grounded, the speed returns to the one picked in Start.
		speed = 7;
		dir += transform.forward * speed;
		rigidbody.velocity = dir;
		}
		else
		speed = run_speed;

		dir -= new Vector3(0, fall_speed, 0);
		dir += new Vector3(0, jump_power, 0);
		
		rigidbody.velocity = dir;

		
		if (hp <= 0)
		{
		// Decrements slot 3 of the control point's enemy_number array. Disabling and destroying
		// the enemy right after keeps this from repeating.
		my_control_point_s.enemy_number[3]--;
		
		GameObject clone = Instantiate (doll, transform.position + new Vector3 (0, 1, 0), transform.rotation) as GameObject;
		clone.transform.Rotate (0, 90, 0);
		// Destroy is deferred to end of frame, so the sound below still reads this transform;
		// disabled, it gets no more physics steps of this frame to die again in.
		Destroy(gameObject);
		enabled = false;
		
		// A coin flip picks one of two death sounds. It plays only when the player's volume is
		// above zero, at that volume plus 0.4, and is removed after 3 s.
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
		
		// Any hp change since the last step, outside a flinch and while the attack clip is not
		// playing, replays that clip as a 10-step flinch. During the flinch the run clip is not
		// faded in.
		if (pre_hp != hp && pain_time == 0 && mesh.animation.IsPlaying("anim_attack") == false)
		{
		pain_time = 10;
		mesh.animation.Rewind("anim_attack");
		mesh.animation.CrossFade("anim_attack");
		}
		
		pre_hp = hp;
		
		if (pain_time > 0)
		pain_time--;
		
		// Keeps only yaw, dropping any pitch or roll from the look lerps or physics.
		transform.rotation = Quaternion.Euler(0, transform.rotation.eulerAngles.y, 0);
		
		// Below y = −1 the enemy loses 5 hp per step, so from 100 hp it dies in 20 steps.
		if (transform.position.y < -1)
		hp -= 5;
	}

	/// <summary>
	/// start_pos + dir − start_pos is just dir, normalized. On a miss the returned hit has a null
	/// collider, which is how callers test for a hit.
	/// </summary>
	public virtual RaycastHit my_ray (Vector3 start_pos, Vector3 dir, float dist)
	{	
		RaycastHit ray;

		Debug.DrawRay (start_pos, (start_pos + dir - start_pos).normalized * dist, Color.white);
		Debug.DrawRay (start_pos, (start_pos + dir - start_pos).normalized * 0.1f, Color.blue);
		Physics.Raycast (start_pos, (start_pos + dir - start_pos).normalized, out ray, dist);
		
		return ray;
	}
	
    /// <summary>
    /// Disabling the component stops FixedUpdate, freezing this enemy until play is called.
    /// </summary>
    public virtual void pause() {this.enabled = false;}
	public virtual void play() {this.enabled = true;}
	
	/// <summary>
	/// Damage doubles while draw_weapon is 3, so a value of 10 removes 20 hp. The effects follow in
	/// the next FixedUpdate.
	/// </summary>
	public virtual void hp_down(int value)
	{
	if (gg_s.draw_weapon == 3)
	hp -= value * 2;
	else
	hp -= value;
	doll_power = 4000f;
	}
	
	/// <summary>
	/// Triple damage: a value of 10 removes 30 hp.
	/// </summary>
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
	
	public virtual void chain_shock()
	{
	in_shock = 8;
	}
}

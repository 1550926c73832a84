/*
 * Drives an enemy that chases the object named gg across the ground, steers around obstacles with
 * a fan of raycasts, and throws a shell when it has a clear line to gg within 15 units.
 * FixedUpdate keeps a steering target in to_x/to_z and a detour point in to_free_x/to_free_z,
 * where zero on both means no detour. Other scripts lower hp through the hp_down methods or start
 * a knockback with chain_shock. FixedUpdate notices the hp change by comparing hp with pre_hp, and
 * at zero hp it spawns the doll and removes itself.
 */
using UnityEngine;
 
public class fat_s : MonoBehaviour {
	gg_s gg;
	float to_x;
	float to_z;
	float to_free_x;
	float to_free_z;
	float fall_speed;
	RaycastHit	ground_ray;

	Vector3 dir;
	float speed=1;
	public AnimationClip anim_run;
	public AnimationClip anim_attack;
	public AnimationClip anim_idle;

	public GameObject mesh;
	float pre_x;
	float pre_z;

	int pre_time;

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
	
	public GameObject fat_ef;
	
	control_point_s control_point;
	
	void Start () {
	// Gives each enemy its own run speed between 1 and 3, applied as velocity along its facing.
	speed+=Random.value*2;
	pre_hp=hp;
	gg=(gg_s)GameObject.Find("gg").GetComponent("gg_s");
	to_x=gg.transform.position.x;
	to_z=gg.transform.position.z;
	
	mesh.animation.AddClip(anim_run,"anim_run");
	mesh.animation.AddClip(anim_attack,"anim_attack");
	mesh.animation.AddClip(anim_idle,"anim_idle");
	
	gameObject.name="fat";
	
	Component[] parts=gameObject.GetComponentsInChildren(typeof(Transform));
	
	for (int i=0; i<parts.Length; i++)
	if (parts[i].gameObject.name=="shot_point") shot_point=parts[i].gameObject;

	control_point=(control_point_s)GameObject.Find("control_point").GetComponent("control_point_s");
	
	audio.volume=gg.sound_volume;
	
	}
	
	
	
	
	void FixedUpdate () {
	
		dir=new Vector3(0,0,0);
		
		// Turns 8 percent of the way toward the target each step, keeping the look direction level
		// at its own height.
		transform.rotation=Quaternion.Lerp(transform.rotation,Quaternion.LookRotation(new Vector3(to_x,transform.position.y,to_z)-transform.position),0.08f);
	
		dist_from_gg=Vector3.Distance(transform.position,gg.transform.position);

		if (hp<100) idle=0;

		if (idle==1)
		{
		mesh.animation.CrossFade("anim_idle");
		}
		else
		if (in_shock==0)
		{

		if (start_attack==0)
		{
		fat_ef.particleEmitter.emit=false;
		if (pain_time==0) mesh.animation.CrossFade("anim_run");


		// A 3-unit probe straight ahead; anything other than gg in the way starts a detour.
		first_ray=my_ray(transform.position,transform.forward,3);


		if ((first_ray.collider!=null)&& (first_ray.collider.gameObject.name!="gg"))
		{

		Vector3 collided_to=new Vector3(0,0,0);
		Vector3 point1=new Vector3(0,0,0);
		Vector3 point2=new Vector3(0,0,0);
		Vector3 point3=new Vector3(0,0,0);
		Vector3 point4=new Vector3(0,0,0);
		Vector3 point5=new Vector3(0,0,0);
		
		RaycastHit r1=my_ray(transform.position,transform.forward-transform.right/2,3);
		RaycastHit r2=my_ray(transform.position,transform.forward+transform.right/2,3);
		RaycastHit r3=my_ray(transform.position,transform.right,3);
		RaycastHit r4=my_ray(transform.position,-transform.right,3);
		RaycastHit r5=my_ray(transform.position,-transform.forward,2);
			// A point stays at zero when its ray is blocked, so zero marks a closed direction.
			if (r1.collider==null) point1=transform.position+(transform.forward-transform.right/2).normalized*3;
			if (r2.collider==null) point2=transform.position+(transform.forward+transform.right/2).normalized*3;
			if (r3.collider==null) point3=transform.position+transform.right.normalized*3;
			if (r4.collider==null) point4=transform.position-transform.right.normalized*3;
			if (r5.collider==null) point5=transform.position-transform.forward.normalized*1.3f;

		// The diagonals are preferred, and the sides are tried only when both diagonals are
		// blocked; when both choices are open one is picked at random. Example: with both
		// diagonals and the left blocked and the right open, this picks the point 3 units to the
		// right.
		if ((point1==Vector3.zero) && (point2==Vector3.zero))
	if ((point3!=Vector3.zero) &&
	 (point4!=Vector3.zero))
	 {if (Random.value>0.5) collided_to=point3; else collided_to=point4;}
	else
	{
	if (point3!=Vector3.zero) collided_to=point3;
	if (point4!=Vector3.zero) collided_to=point4;
	}
		else
		if ((point1!=Vector3.zero) && (point2!=Vector3.zero))
	 {if (Random.value>0.5) collided_to=point1; else collided_to=point2;}
	else
	{
	if (point1!=Vector3.zero) collided_to=point1;
	if (point2!=Vector3.zero) collided_to=point2;
	}
	
	// With every side and diagonal closed it backs off 1.3 units, or gets zero if the rear is
	// blocked too.
	if ((point1==Vector3.zero) &&
	 (point2==Vector3.zero) &&
	  (point3==Vector3.zero) &&
	   (point4==Vector3.zero))
	collided_to=point5;

	if (first_ray.collider.gameObject.name=="thrower")
	{
	if (Random.value>0.5) collided_to=point1; else collided_to=point2;
	}

	
				to_free_x=collided_to.x;
				to_free_z=collided_to.z;
			}
		

	

			// With no detour it heads for gg; within 0.5 units of the detour point the detour is
			// cleared, so the next step targets gg again.
			if ((to_free_x==0) && (to_free_z==0))
			{
			to_x=gg.transform.position.x;
			to_z=gg.transform.position.z;
			}
			else
			if (Vector2.Distance(new Vector2(transform.position.x,transform.position.z),new Vector2(to_free_x,to_free_z))<0.5f)
			{
				to_free_x=0;
				to_free_z=0;
			}
			else
			{
				to_x=to_free_x;
				to_z=to_free_z;
			}
			
			dir=transform.forward*speed;
		}

		if (start_attack==1)
		{
		fat_ef.particleEmitter.emit=true;
		// Fraction of the current attack loop played, from 0 to 1; the shell leaves while it is
		// between 0.4 and 0.5.
		float size=mesh.animation["anim_attack"].time/mesh.animation["anim_attack"].length%1;


		transform.rotation=Quaternion.Slerp(transform.rotation,Quaternion.LookRotation(gg.transform.position-transform.position),0.4f);

if ((size>0.4f) && (size<0.5f))
		{


		// attack_rel counts down 10 steps after a throw, so another pass through the window within
		// that time spawns no shell.
		if (attack_rel==0) Instantiate(shell,shot_point.transform.position,Quaternion.LookRotation(gg.transform.position-shot_point.transform.position));
		start_attack=0;
		attack_rel=10;
		}

		}


		// Starts an attack only when a 15-unit ray toward gg hits gg first, so nothing blocks the
		// line.
		RaycastHit attack_ray=my_ray(transform.position,(gg.transform.position-transform.position).normalized,15);
		if ((attack_ray.collider!=null)&&(attack_ray.collider.gameObject.name=="gg")&&(start_attack==0))
		{
		start_attack=1;
		mesh.animation.CrossFade("anim_attack");
		}
		}
		else
		{
		// chain_shock sets 8, so the push along gg's facing runs 28, 24 and on down to 0 over
		// eight steps, with no steering meanwhile.
		in_shock--;
		dir+=gg.transform.forward*(in_shock*4);
		}

		if (attack_rel>0) attack_rel--;
		
		// Ground check 0.9 units down: on a hit the body is snapped to 0.76 above the floor and
		// the fall is reset; otherwise fall speed grows by 0.1 per step.
		ground_ray=my_ray(transform.position,new Vector3(0,-1,0),0.9f);
		
		if (ground_ray.collider==null)
		fall_speed+=0.1f;
		else
		{
		Vector3 pos=transform.position;
		pos.y=ground_ray.point.y+0.76f;
		transform.position=pos;
		fall_speed=0;
		}
		dir-=new Vector3(0,fall_speed,0);


		rigidbody.velocity=dir;

		if (hp<=0){



		// Lowers slot 6 of control_point's enemy count, then leaves a doll tipped back 45 degrees
		// in its place.
		control_point.enemy_number[6]--;
		GameObject doll_copy=(GameObject)Instantiate(doll,transform.position,transform.rotation);
		doll_copy.transform.Rotate(-45,0,0);

		Destroy(gameObject);
		// Disabled, it gets no more physics steps of this frame to die again in.
		enabled=false;}


		// A hit since the last step, outside a running attack, holds off the run animation for 10
		// steps and restarts the attack clip from its start.
		if ((pre_hp!=hp) && (pain_time==0) && !(mesh.animation.IsPlaying("anim_attack")))
		{
		pain_time=10;

mesh.animation.Rewind("anim_attack");
		mesh.animation.CrossFade("anim_attack");
		}

pre_hp=hp;

if (pain_time>0) pain_time--;
	}




/// <summary>
/// dir is normalized, so dist is in world units; when nothing is hit, the returned hit has a null
/// collider, which callers test.
/// </summary>
public RaycastHit my_ray(Vector3 start_pos,Vector3 dir,float dist)

{

Debug.DrawRay(start_pos,(start_pos+dir-start_pos).normalized*dist,Color.white);
Debug.DrawRay(start_pos,(start_pos+dir-start_pos).normalized*0.1f,Color.blue);

RaycastHit ray = new RaycastHit();
Physics.Raycast (start_pos, (start_pos+dir-start_pos).normalized, out ray, dist);	

return ray;

}


public void pause()
{
enabled=false;
}
 
public void play()
{
enabled=true;
} 

	
	/// <summary>
	/// The launcher variant below multiplies damage by 5 and the chain one by 2, so
	/// hp_down_launcher(20) takes a full 100 hp.
	/// </summary>
	public void hp_down(int value)
	{
	hp-=value;
	doll_power=5000;
	}

		public void hp_down_launcher(int value)
	{
	hp-=value*5;
	doll_power=10000;
	}

		public void hp_down_chain(int value)
	{
	hp-=value*2;
	doll_power=15+Random.value*5;
	}

	public void chain_shock()
	{
	in_shock=8;
	}
}

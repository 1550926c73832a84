/*
 * Burrowing enemy that crawls toward a point near the player, now and then leaps out of the
 * ground, and hurts the player within 4 units whenever it surfaces or leaps. While jump_power is
 * zero it is underground. In that state it keeps a ground effect under itself, steers toward a
 * periodically chosen point and counts toward the next leap. A leap sets jump_power and pitches it
 * upward, and it arcs over until it sinks below low_y, which resets it. worm_box is detached in
 * Start and copies its position and yaw every tick.
 */
using UnityEngine;

[System.Serializable]
public class worm_s : MonoBehaviour{
	public GameObject end;
	public virtual void  Start (){
		this.gameObject.name="worm";
		// Detached, worm_box can hold a yaw-only copy of the worm's transform, unaffected by its
		// pitch.
		worm_box.transform.parent=null;
		my_gg_s = GameObject.Find("gg").GetComponent("gg_s") as gg_s;
		my_control_point_s = GameObject.Find("control_point").GetComponent("control_point_s") as control_point_s;
	} 
	float to_x;
	float to_z;
	int coords_rel;
	int coords_need_rel;
	gg_s my_gg_s;
	float speed=0.1f;
	int jump_rel;
	float fall_speed;
	float jump_power;
	RaycastHit ground_ray;
	float low_y=-1.2f;
	public GameObject mesh;
	float jump_time;
	
	float jump_angle;
	public GameObject worm_box;
	
	public GameObject ef;
	GameObject my_ef;
	public GameObject rock;
	int i;
	public GameObject worm_ef2;
	int jump_need=100;
	public float hp=100;
	control_point_s my_control_point_s;
	public virtual void  FixedUpdate (){
		my_ray(transform.position,new Vector3(0,1,0),1);
		// Dropping below low_y counts as landing underground. It clamps the height, clears fall,
		// jump power and arc so that the crawl branch runs, and resets jump_time to 3.
		if(transform.position.y<low_y){
			var low_pos = transform.position;
			low_pos.y=low_y;
			transform.position=low_pos;
			fall_speed=0;
			jump_power=0;
			jump_time=3;
			jump_angle=0;
		}
		if(jump_power==0){
			// my_ef is null on the first underground tick after a leap, since leaping destroys it.
			// The surfacing effects, rocks and damage therefore happen once per landing.
			if(my_ef==null){
				my_ef = (GameObject)Instantiate(ef,transform.position,transform.rotation);
				
				var ground_pos = my_ef.transform.position;
				// The effect sits at y=0 and then follows the worm's x and z each tick.
				ground_pos.y=0;
				my_ef.transform.position=ground_pos;
				
				Instantiate(worm_ef2,transform.position,transform.rotation);
				for(i=0;i<10;i++)Instantiate(rock,transform.position+new Vector3(0,1,0),transform.rotation);
				
				if(Vector3.Distance(my_gg_s.transform.position,transform.position)<4){
					my_gg_s.hp=my_gg_s.hp-10;
					my_gg_s.shake=0.1f;
					my_gg_s.rot_x=my_gg_s.rot_x-10;
					my_gg_s.rot_x=my_gg_s.rot_x+Random.value*20;
					my_gg_s.rot_y=my_gg_s.rot_y-10;
					my_gg_s.rot_y=my_gg_s.rot_y+Random.value*20;
				}
			}
			
			var ef_pos = my_ef.transform.position;
			ef_pos.x=transform.position.x;
			my_ef.transform.position=ef_pos;
			
			ef_pos = my_ef.transform.position;
			ef_pos.z=transform.position.z;
			my_ef.transform.position=ef_pos;
			
			transform.rotation =Quaternion.Slerp(transform.rotation,Quaternion.LookRotation( new Vector3(to_x,transform.position.y,to_z)-transform.position),0.05f);
			transform.Translate(Vector3.forward*speed);
			
			coords_rel++;
			if(coords_rel>coords_need_rel){
				coords_rel=0;
				// Retarget every 51 to 150 ticks to a point offset from the player by the same
				// random amount in [-2.5, 2.5] on both x and z, so the offset lies on a diagonal.
				coords_need_rel=(int)(50+Mathf.Ceil(Random.value*100));
				float spread = 5;
				var offset = Random.value*spread;
				to_x=my_gg_s.transform.position.x;
				to_z=my_gg_s.transform.position.z;
				to_x=to_x-spread/2;
				to_x=to_x+offset;
				to_z=to_z-spread/2;
				to_z=to_z+offset;
				my_ray(new Vector3(to_x,0,to_z),new Vector3(0,1,0),1);
			}
			jump_rel++;
			// After more than jump_need ticks it casts 15 units forward and steeply down, and
			// leaps only if that ray misses or hits something not tagged wall. The counter and the
			// next jump_need, 100 to 300, reset either way.
			if(jump_rel>jump_need){
				var ray = my_ray(transform.position,transform.forward-new Vector3(0,2,0),15);
				int ok=0;
				if(ray.collider==null)ok=1;
				if(ray.collider!=null){
					if(ray.collider.gameObject.tag!="wall")ok=1;
				}
				
				jump_rel=0;
				jump_need=(int)Mathf.Ceil(100+Random.value*200);
				if(ok==1){
					Destroy(my_ef);
					jump_power=0.4f;
					// An x pitch of 270 points the worm straight up for the leap.
					transform.rotation=Quaternion.Euler(270,transform.rotation.eulerAngles.y,transform.rotation.eulerAngles.z);
					Instantiate(worm_ef2,transform.position,transform.rotation);
					for(i=0;i<10;i++)Instantiate(rock,transform.position+new Vector3(0,1,0),transform.rotation);
					if(Vector3.Distance(my_gg_s.transform.position,transform.position)<4){
						my_gg_s.hp=my_gg_s.hp-10;
						my_gg_s.shake=0.1f;
						my_gg_s.rot_x=my_gg_s.rot_x-10;
						my_gg_s.rot_x=my_gg_s.rot_x+Random.value*20;
						my_gg_s.rot_y=my_gg_s.rot_y-10;
						my_gg_s.rot_y=my_gg_s.rot_y+Random.value*20;
					}
				}
			}
			
		}
		// With no ground within 0.3 units fall speed grows 0.01 per tick. The net rise per tick is
		// jump_power minus fall_speed, so a 0.4 leap peaks after about 40 airborne ticks.
		ground_ray = my_ray(transform.position,new Vector3(0,-1,0),0.3f);
		if(ground_ray.collider==null){
			fall_speed=fall_speed+0.01f;
		}
		var pos = transform.position;
		pos.y-=fall_speed;
		transform.position=pos;
		pos = transform.position;
		pos.y+=jump_power;
		transform.position=pos;
		// jump_time decays by 0.017 per tick from 3 and is summed into jump_angle, which reaches
		// the 180 cap after about 77 ticks and swings the pitch from up to down. Velocity follows
		// worm_box's yaw at 6.
		if(jump_power>0){
			if(jump_time>0)jump_time=jump_time-(0.017f);
			jump_angle=jump_angle+jump_time;
			if(jump_angle>180)jump_angle=180;
			transform.rotation=Quaternion.Euler(270+jump_angle,transform.rotation.eulerAngles.y,transform.rotation.eulerAngles.z+jump_angle/25);
			rigidbody.velocity=worm_box.transform.forward*6;
		}
		worm_box.transform.position=transform.position;
		worm_box.transform.rotation=Quaternion.Euler(0,transform.rotation.eulerAngles.y,0);
		if(hp<=0){
			my_control_point_s.enemy_number[2]=my_control_point_s.enemy_number[2]-1;
			Destroy(this.gameObject);
			Destroy(worm_box);
			// Disabled, it gets no more physics steps of this frame to die again in.
			enabled=false;
			Instantiate(end,transform.position,transform.rotation);
			if(my_ef!=null)Destroy(my_ef);
		}
	} 
	public virtual void  pause (){
		enabled = false;
	}
	public virtual void  hp_down (int value){
		hp=hp-value;
		print(Random.value);
	}
	public virtual void  hp_down_launcher (int value){
		// Unlike the thrower, launcher damage here is not multiplied.
		hp=hp-value;
	}
	public virtual void  play (){
		enabled = true;
	}
	/// <summary>
	/// Same cast as the thrower's helper, without debug drawing. A miss leaves the hit's collider
	/// null.
	/// </summary>
	public virtual RaycastHit my_ray(Vector3 start_pos,Vector3 dir,float dist){
		RaycastHit hit = new RaycastHit();
    	Physics.Raycast(start_pos,(start_pos+dir-start_pos).normalized,out hit, dist );
		return hit;
	}
}

/*
 * Thrower projectile that moves 0.5 units along its facing each physics tick and casts 1-unit rays
 * forward and back. Hitting the player object named gg destroys it, takes 10 hp, sets shake and
 * jolts rot_x and rot_y by a random amount in [-10, 10). A hit on the wall layer stops it in
 * place. It is destroyed after 100 ticks whether or not it hit anything.
 */
using UnityEngine;

[System.Serializable]
public class thrower_shell_s : MonoBehaviour{
	private float speed=0.5f;
	private RaycastHit ray;
	private int stop;
	gg_s my_gg_s;
	public virtual void  Start (){
		my_gg_s = GameObject.Find("gg").GetComponent("gg_s") as gg_s;
	} 
	private int step;
	public virtual void  FixedUpdate (){
		if(stop==0){
			transform.Translate(Vector3.forward*speed);
			ray = my_ray(transform.position,transform.forward,1);
			if(ray.collider!=null){
				if(ray.collider.gameObject.name=="gg"){
					Destroy(this.gameObject);
					my_gg_s.hp=my_gg_s.hp-10;
					my_gg_s.shake=0.1f;
					my_gg_s.rot_x=my_gg_s.rot_x-10;
					my_gg_s.rot_x=my_gg_s.rot_x+Random.value*20;
					my_gg_s.rot_y=my_gg_s.rot_y-10;
					my_gg_s.rot_y=my_gg_s.rot_y+Random.value*20;
				} else if(ray.collider.gameObject.layer==LayerMask.NameToLayer("wall"))stop=1;
			}
			// The backward ray covers the unit behind, so a player the step carried the shell past
			// is still hit.
			ray = my_ray(transform.position,-transform.forward,1);
			if(ray.collider!=null){
				if(ray.collider.gameObject.name=="gg"){
					Destroy(this.gameObject);
					my_gg_s.hp=my_gg_s.hp-10;
					my_gg_s.shake=0.1f;
					my_gg_s.rot_x=my_gg_s.rot_x-10;
					my_gg_s.rot_x=my_gg_s.rot_x+Random.value*20;
					my_gg_s.rot_y=my_gg_s.rot_y-10;
					my_gg_s.rot_y=my_gg_s.rot_y+Random.value*20;
				} else if(ray.collider.gameObject.layer==LayerMask.NameToLayer("wall"))stop=1;
			}
		}
		// The step count keeps running after stopping, so a shell stuck in a wall still expires.
		step++;
		if(step==100)Destroy(this.gameObject);
	} 
	public virtual void  pause (){
		enabled = false;
	}
	public virtual void  play (){
		enabled = true;
	}
	public virtual RaycastHit my_ray(Vector3 start_pos,Vector3 dir,float dist){
		Debug.DrawRay(start_pos,(start_pos+dir-start_pos).normalized*dist,Color.white);
		Debug.DrawRay(start_pos,(start_pos+dir-start_pos).normalized*0.1f,Color.blue);
		RaycastHit hit = new RaycastHit();
    	Physics.Raycast(start_pos,(start_pos+dir-start_pos).normalized,out hit, dist );
		return hit;
	}
}

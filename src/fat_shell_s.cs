/*
 * Moves a thrown shell 0.4 units per step and checks 1 unit ahead and 1 unit behind for gg.
 * Hitting gg bursts 20 debris pieces, lowers gg's hp and jolts its view. Any other obstacle ahead,
 * or a wall-layer object behind, sets stop, so the next step bursts and removes the shell. After
 * 100 steps, or 40 units, it is removed anyway.
 */
using UnityEngine;
 
public class fat_shell_s : MonoBehaviour {
	float speed=0.4f;
	RaycastHit ray;
	int stop;
	gg_s my_gg;
	int step;
	
	public GameObject mesh;
	
	fat_shell_exp_s exp_s;
	public GameObject exp;

	void Start () {
	my_gg=(gg_s)GameObject.Find("gg").GetComponent("gg_s");
	}
	
	void FixedUpdate () {
	
	mesh.transform.Rotate(10,10,10);
	
	if (stop==0)
	{
	transform.Translate(Vector3.forward*speed);
	ray=my_ray(transform.position,transform.forward,1);


if (ray.collider!=null)
if (ray.collider.gameObject.name=="gg")
		{
		for (int i=0; i<20; i++)
		{
		exp_s=(fat_shell_exp_s)((GameObject)Instantiate(exp,transform.position,transform.rotation)).GetComponent("fat_shell_exp_s");exp_s.my_camera=my_gg.my_camera;
		}
		// Destroy takes effect at the end of the frame, so the damage and view jolt below still
		// run.
		Destroy(gameObject);
		my_gg.hp=my_gg.hp-16;
		my_gg.shake=0.1f;
		// Subtracting 10 and then adding up to 20 gives a random change between -10 and +10.
		my_gg.rot_x=my_gg.rot_x-10;my_gg.rot_x=my_gg.rot_x+Random.value*20;
		my_gg.rot_y=my_gg.rot_y-10;my_gg.rot_y=my_gg.rot_y+Random.value*20;
}
else
stop=1;


	// The backward ray catches gg when the shell has just moved through him; that hit takes 10 hp
	// instead of 16.
	ray=my_ray(transform.position,-transform.forward,1);
if (ray.collider!=null)
if (ray.collider.gameObject.name=="gg")
		{
		Destroy(gameObject);
		for (int i=0; i<20; i++)
		{
		exp_s=(fat_shell_exp_s)((GameObject)Instantiate(exp,transform.position,transform.rotation)).GetComponent("fat_shell_exp_s");exp_s.my_camera=my_gg.my_camera;
		}
		my_gg.hp=my_gg.hp-10;
		my_gg.shake=0.1f;
		my_gg.rot_x=my_gg.rot_x-10;my_gg.rot_x=my_gg.rot_x+Random.value*20;
		my_gg.rot_y=my_gg.rot_y-10;my_gg.rot_y=my_gg.rot_y+Random.value*20;
}
else
if (ray.collider.gameObject.layer==LayerMask.NameToLayer("wall"))
stop=1;

	}
	else
	{
		for (int i=0; i<20; i++)
		{
		exp_s=(fat_shell_exp_s)((GameObject)Instantiate(exp,transform.position,transform.rotation)).GetComponent("fat_shell_exp_s");exp_s.my_camera=my_gg.my_camera;
		}
	Destroy(gameObject);
	}


step++;
if (step==100) Destroy(gameObject);
	}


public void pause()
{
enabled=false;
}
 
public void play()
{
enabled=true;
} 

public RaycastHit my_ray(Vector3 start_pos,Vector3 dir,float dist)

{

Debug.DrawRay(start_pos,(start_pos+dir-start_pos).normalized*dist,Color.white);
Debug.DrawRay(start_pos,(start_pos+dir-start_pos).normalized*0.1f,Color.blue);

RaycastHit ray = new RaycastHit();
Physics.Raycast (start_pos, (start_pos+dir-start_pos).normalized, out ray, dist);	

return ray;

}




}

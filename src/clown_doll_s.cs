/*
 * Ragdoll left by a dead enemy. On start it tags its colliders, makes them ignore objects tagged
 * ignore_doll and picks a launch time from the player's weapon. Each step then pushes it along the
 * player's facing while that time lasts, and after 300 steps it fades out and is destroyed.
 */
using UnityEngine;

[System.Serializable]
public class clown_doll_s : MonoBehaviour
{

	public GameObject my_centr;
	
	private Component[] comp;
	private Component[] comp2;
	
	public Material trans_mat;
	
	private int step=0;
	private float alpha=1;
	
	private int i=0;
	
	private int i2=0;
	
	
	private float in_shock=13;
	
	private Vector3 dir;
	
	
	private gg_s gg_s;
	
	private GameObject[] colliders;
	
	
	
	
	public void Start()
	{
		this.gg_s = GameObject.Find("gg").GetComponent("gg_s") as gg_s;
		
		comp=gameObject.GetComponentsInChildren(typeof(Renderer));
		
		comp2=gameObject.GetComponentsInChildren(typeof(Collider));
		
		
		colliders = GameObject.FindGameObjectsWithTag("ignore_doll");
		
		while(i < comp2.Length)
		{
			comp2[i].gameObject.tag="doll_part";
			
			i2=0;
			while(i2 < colliders.Length)
			{
				Physics.IgnoreCollision(comp2[i].collider, colliders[i2].collider);
				i2++;
			}
			
			
			i++;
		}
		
		
		my_centr=gameObject;
		
		
		// draw_weapon 1 gives 10–15 steps, 2 gives 5–10, and 3 or 4 gives 20–30; anything else
		// keeps 13.
		if(this.gg_s.draw_weapon==1)in_shock=10+Random.value*5;
		if(this.gg_s.draw_weapon==2)in_shock=5+Random.value*5;
		
		if(this.gg_s.draw_weapon==3||this.gg_s.draw_weapon==4)in_shock=20+Random.value*10;
		
	}
	
	public void FixedUpdate()
	{
		step++;
		if(step>300)
		{
			for(int i = 0; i < comp.Length; i++)
			{ 
 				// The material is swapped once, at step 301; alpha then drops 0.1 per step, about
 				// ten steps to removal.
 				if(step==301)comp[i].gameObject.renderer.material=trans_mat;
 				comp[i].gameObject.renderer.material.SetColor("_Color", new Color(1, 1, 1, alpha));
 			}
 			alpha-=0.1f;
			if(alpha<=0)Destroy(gameObject);
		}
		
		in_shock-=1;
		
		if(in_shock>0)
		{
			dir=Vector3.zero;
			// Speed is in_shock+2 along the player's facing, plus 1 upward; in_shock 13 becomes 12
			// first, giving 14.
			dir+=this.gg_s.transform.forward*(in_shock+2);
			dir+=new Vector3(0, 1, 0);
			
			my_centr.rigidbody.velocity=dir;
		}
	}
	public void pause()
	{
		enabled = false;
	}
	public void play()
	{
		enabled = true;
	}
}

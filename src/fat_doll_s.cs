/*
 * Ragdoll for the fat enemy: it tags its colliders and takes the child named Spine3 as the body to
 * push. It drives that body along the player's facing for in_shock steps, then fades out after 300
 * steps.
 */
using UnityEngine;

[System.Serializable]
public class fat_doll_s : MonoBehaviour
{

	public GameObject my_centr;
	
	private Component[] comp;
	private Component[] comp2;
	
	public Material trans_mat;
	
	private int step=0;
	private float alpha=1;
	
	private int i=0;
	
	private float in_shock=13;
	
	private Vector3 dir;
	
	
	private gg_s gg_s;
	
	public void Start()
	{
		this.gg_s = GameObject.Find("gg").GetComponent("gg_s") as gg_s;
		
		comp=gameObject.GetComponentsInChildren(typeof(Renderer));
		comp2=gameObject.GetComponentsInChildren(typeof(Collider));
		
		while(i < comp2.Length)
		{
			comp2[i].gameObject.tag="doll_part";
			// If several colliders are named Spine3, the last one found is used.
			if(comp2[i].gameObject.name=="Spine3")my_centr=comp2[i].gameObject;
			i++;
		}
	}
	
	public void FixedUpdate()
	{
		step++;
		if(step>300)
		{
			for(int i = 0; i < comp.Length; i++)
			{ 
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
			// No upward part here; in_shock 13 becomes 12 first, giving speed 8.4. set_shock
			// restarts this count.
			dir+=this.gg_s.transform.forward*(in_shock*0.7f);
			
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
	
	public void set_shock(int value)
	{
		in_shock=value;
	}
}

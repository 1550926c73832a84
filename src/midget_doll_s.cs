/*
 * Runs a ragdoll: Start tags every collider part doll_part, makes each ignore objects tagged
 * ignore_doll, and picks Bone02 as the part to push. Each step pushes that part along gg's facing
 * while in_shock lasts; after 300 steps the parts fade out and the doll is removed.
 */
using UnityEngine;
 
public class midget_doll_s : MonoBehaviour {
	public GameObject my_centr;
	Component[] comp;
	Component[] comp2;
	public Material trans_mat;
	int step;
	float alpha=1;
	int i;
	int i2;
	float in_shock=13;
	
	Vector3 dir;
	gg_s gg;
	GameObject[] colliders;

	void Start () {
	gg=(gg_s)GameObject.Find("gg").GetComponent("gg_s");
	
	comp=gameObject.GetComponentsInChildren(typeof(Renderer));
	comp2=gameObject.GetComponentsInChildren(typeof(Collider));
	colliders=GameObject.FindGameObjectsWithTag("ignore_doll");
	i=0;
	while (i<comp2.Length)
	{
	comp2[i].gameObject.tag="doll_part";
	if (comp2[i].gameObject.name=="Bone02") my_centr=comp2[i].gameObject;
		
		i2=0; while(i2<colliders.Length)
		
		{
		Physics.IgnoreCollision(comp2[i].collider, colliders[i2].collider);
		i2++;
		}
		
	i++;
	}

	// Push length by gg's draw_weapon: 10 to 15 steps for 1, 9 to 14 for 2, 20 to 30 for 3 or 4,
	// otherwise 13.
	if (gg.draw_weapon==1)
	in_shock=10+Random.value*5;
	
	if (gg.draw_weapon==2)
	in_shock=9+Random.value*5;
	
	if ((gg.draw_weapon==3) || (gg.draw_weapon==4))
	in_shock=20+Random.value*10;

	}
	
	void FixedUpdate () {
	
	step++;
	
	if (step>300)
	{
	for (int i=0; i<comp.Length; i++)
	{
	if(step==301)comp[i].gameObject.renderer.material=trans_mat;
	comp[i].gameObject.renderer.material.SetColor("_Color", new Color(1,1,1,alpha));
	}
	
	// Alpha falls by 0.1 per step, so the fade lasts about ten steps.
	alpha-=0.1f;
	if (alpha<=0)
	Destroy(gameObject);
	}
	
	in_shock-=1;
		if (in_shock>0)
		{
		dir=Vector3.zero;
		dir+=gg.transform.forward*(in_shock);
		dir+=new Vector3(0,1,0);
		my_centr.rigidbody.velocity=dir;
		}
	}

public void pause()
{
enabled=false;
}
 
public void play()
{
enabled=true;
} 

}

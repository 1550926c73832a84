/*
 * Runs a spawned ragdoll. At start it tags its child colliders, stops them colliding with objects
 * tagged "ignore_doll" and finds the spine bone. Each step it pushes that bone along the player's
 * facing for a weapon-dependent count, then from step 301 fades and destroys itself.
 */
using UnityEngine;

[System.Serializable]
public class obor_doll_s : MonoBehaviour
{

	public GameObject my_centr;
	private Component[] comp;
	private Component[] comp2;
	public Material trans_mat;
	private int step;
	private float alpha = 1;
	private int i;
	private int i2;
	
	private float in_shock = 13;
	private Vector3 dir;
	
	private gg_s gg_s;
	
	private GameObject[] colliders;
	
	public virtual void Start ()
	{
		gg_s = GameObject.Find("gg").GetComponent("gg_s") as gg_s;
		comp = gameObject.GetComponentsInChildren(typeof(Renderer));
		comp2 = gameObject.GetComponentsInChildren(typeof(Collider));
		colliders = GameObject.FindGameObjectsWithTag("ignore_doll");
		i = 0;
		while (i < comp2.Length)
		{
		comp2[i].gameObject.tag = "doll_part";
		if (comp2[i].gameObject.name == "Bip01 Spine1")
		my_centr = comp2[i].gameObject;
		i2 = 0;
		while (i2 < colliders.Length)
		{
		// Every object tagged "ignore_doll" needs a collider here.
		Physics.IgnoreCollision(comp2[i].collider, colliders[i2].collider);
		i2++;
		}
		i++;
		}
		
		// The push count is 10–15 for weapon 1, 5–10 for weapon 2, 20–30 for weapons 3 and 4, and
		// 13 otherwise.
		if (gg_s.draw_weapon == 1)
		in_shock = 10 + Random.value * 5;
		if (gg_s.draw_weapon == 2)
		in_shock = 5 + Random.value * 5;
		if (gg_s.draw_weapon == 3 || gg_s.draw_weapon == 4)
		in_shock = 20 + Random.value * 10;
	}
	
	public virtual void FixedUpdate ()
	{
		step++;
		if (step > 300)
		{
		
		int a = 0;
		while (a < comp.Length)
		{
		// The material is swapped once. Alpha then drops 0.1 per step, so the doll is gone about
		// ten steps later.
		if (step == 301) comp[a].gameObject.renderer.material = trans_mat;
		comp[a].gameObject.renderer.material.SetColor("_Color", new Color(1, 1, 1, alpha));
		a++;
		}
		
		alpha -= 0.1f;
		if (alpha <= 0)
		Destroy(gameObject);
		}
		
		// The push decays, so a count of 13 gives speeds of 12, 11, … forward, plus 1 up.
		in_shock -= 1;
		if (in_shock > 0)
		{
		dir = Vector3.zero ;
		dir += gg_s.transform.forward * in_shock;

		dir += new Vector3 (0, 1, 0);
		my_centr.rigidbody.velocity = dir;
		}
	}
	
    public virtual void pause() {this.enabled = false;}
	public virtual void play() {this.enabled = true;}
	
}

/*
 * Ragdoll left behind by a thrower. Start tags every child collider as doll_part, picks the child
 * named Bone02 as its centre and sets a shock length from the player's drawn weapon. Each physics
 * tick then pushes that centre along the player's facing while shock lasts. After 300 ticks it
 * fades all renderers out and destroys itself.
 */
using UnityEngine;

[System.Serializable]
public class thrower_doll_s : MonoBehaviour{
	public GameObject my_centr;
	private Component[] comp;
	private Component[] comp2;
	public Material trans_mat;
	private int step;
	private float alpha=1;
	private int i;
	
	private float in_shock=13;
 	private Vector3 dir;

	
	private gg_s gg_s;
	public virtual void  Start (){
		gg_s = GameObject.Find("gg").GetComponent("gg_s") as gg_s;
		comp=this.gameObject.GetComponentsInChildren(typeof(Renderer));
		comp2=this.gameObject.GetComponentsInChildren(typeof(Collider));
		for( i=0;i<comp2.Length;i++){
			comp2[i].gameObject.tag="doll_part";
			if(comp2[i].gameObject.name=="Bone02")my_centr=comp2[i].gameObject;
		}
		
		// Shock length depends on the player's drawn weapon; any other weapon keeps the
		// default of 13 ticks.
		if(gg_s.draw_weapon==1)in_shock=10+Random.value*5;
		if(gg_s.draw_weapon==2)in_shock=5+Random.value*5;
		if(gg_s.draw_weapon==3 || gg_s.draw_weapon==4)in_shock=20+Random.value*10;
	} 
	public virtual void  FixedUpdate (){
		step++;
		// Tick 301 swaps in trans_mat once, then alpha drops 0.1 per tick, so the doll is
		// destroyed about ten ticks later.
		if(step>300){
			for(int a=0;a<comp.Length;a++){
			if(step==301)comp[a].gameObject.renderer.material= trans_mat;
			comp[a].gameObject.renderer.material.SetColor ("_Color", new Color(1,1,1,alpha));
			}
			alpha=alpha-0.1f;
			if(alpha<=0){
				Destroy(this.gameObject);
			}
		}
		
		// The velocity is overwritten only while shock stays positive. With the default 13 the
		// first tick gives 12*0.7 = 8.4, and after that the rigidbody moves freely.
		in_shock=in_shock-1;
		if(in_shock>0){
			dir = new Vector3(0,0,0);
			dir+=gg_s.transform.forward*(in_shock*0.7f);
			my_centr.rigidbody.velocity=dir;
		}
	 }
	public virtual void  pause (){
		enabled = false;
	}
	public virtual void  play (){
		enabled = true;
	}
}

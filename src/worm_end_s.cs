/*
 * Worm remains whose idle animation starts at triple speed and slows by 0.01 per tick, reaching
 * zero after about 300 ticks. After 300 ticks every renderer switches to trans_mat and fades by
 * 0.1 alpha per tick until the object is destroyed.
 */
using UnityEngine;

[System.Serializable]
public class worm_end_s : MonoBehaviour{
	public GameObject mesh;
	private Component[] comp;
	public Material trans_mat;
	private int step;
	private float alpha=1;
	private int i;
	public virtual void  Start (){
		comp=this.gameObject.GetComponentsInChildren(typeof(Renderer));
		mesh.animation["idle"].speed=3;
	} 
	public virtual void  FixedUpdate (){
		if(mesh.animation["idle"].speed>0)mesh.animation["idle"].speed=mesh.animation["idle"].speed-0.01f;
		step++;
		if(step>300){
			for(int a=0;a<comp.Length;a++){
			comp[a].gameObject.renderer.material= trans_mat;
			comp[a].gameObject.renderer.material.SetColor ("_Color", new Color(1,1,1,alpha));
			}
			alpha=alpha-0.1f;
			if(alpha<=0){
				Destroy(this.gameObject);
			}
		}
	} 
	public virtual void  pause (){
		enabled = false;
	}
	public virtual void  play (){
		enabled = true;
	}
}

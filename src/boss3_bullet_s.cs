/*
 * A boss projectile that moves 0.3 units forward each physics step and removes itself after 100
 * steps. Two diagonal raycasts look for the object named "gg", which loses 20 hp when hit before
 * the bullet is destroyed.
 */
using UnityEngine;

public class boss3_bullet_s : MonoBehaviour {

	float speed = 0.3f;
	RaycastHit ray1;
	RaycastHit ray2;
	gg_s gg_s;
	int rel;
	void Start () {
		gg_s = GameObject.Find("gg").GetComponent("gg_s") as gg_s;
	}
	
	void FixedUpdate () {
		rel++;
		if(rel == 100) Destroy(gameObject);
		transform.Translate(Vector3.forward*speed);
		// Two diagonal probes cover both sides of the path; a hit by the first ends the tick, so a
		// bullet hurts once.
		ray1 = my_ray(transform.position,transform.forward-transform.right,2);
		ray2 = my_ray(transform.position,transform.forward+transform.right,2);
		if(ray1.collider != null) {
			if(ray1.collider.gameObject.name == "gg") {
				gg_s.hp -= 20;
				Destroy(this.gameObject);
				return;
			}
		}
		if(ray2.collider != null) {
			if(ray2.collider.gameObject.name == "gg") {
				gg_s.hp -= 20;
				Destroy(this.gameObject);
			}
		}
	}
	public void pause() {
		enabled = false;
	}
	public void play() {
		enabled = true;	
	}
	/// <summary>
	/// Casts dist units along dir normalised. A miss leaves the collider null, which FixedUpdate
	/// checks before reading the name.
	/// </summary>
	public RaycastHit my_ray(Vector3 start_pos,Vector3 dir,float dist) {
		Debug.DrawRay(start_pos,(start_pos+dir-start_pos).normalized*dist,Color.white);
		Debug.DrawRay(start_pos,(start_pos+dir-start_pos).normalized*0.1f,Color.blue);
		RaycastHit hit = new RaycastHit();
		Physics.Raycast(start_pos,(start_pos+dir-start_pos).normalized,out hit,dist);
		return hit;
	}
}

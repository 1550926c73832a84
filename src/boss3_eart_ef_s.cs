/*
 * Pins this object's height at 0.5 every physics step, keeping x and z; pause and play toggle
 * that.
 */
using UnityEngine;

public class boss3_eart_ef_s : MonoBehaviour {

	void Start () {
	
	}
	
	void FixedUpdate () {
		transform.position = new Vector3(transform.position.x,0.5f,transform.position.z);
	}
	public void pause() {
		enabled = false;	
	}
	public void play() {
		enabled = true;	
	}
}

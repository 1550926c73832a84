/*
 * Short-lived muzzle flare. At start it enlarges its current scale by a random 0 to 1 on each
 * axis, rolls a random 0 to 360 degrees, and puts every child renderer on the "weapons" layer.
 */
using System;
using UnityEngine;

[Serializable]
public class flare_gun_s : MonoBehaviour {

	private int step;
	private float scale;
	private int rot;
	private Component[] parts;
	private int i;

	public virtual void Start() {
		scale = UnityEngine.Random.value;
		// Adds to the existing scale instead of replacing it, so a prefab scale of 1 ends between
		// 1 and 2.
		transform.localScale = transform.localScale+new Vector3(scale, scale, scale);
		rot = (int) Mathf.Round(UnityEngine.Random.value*360);
		transform.Rotate(0, 0, rot);
		parts = gameObject.GetComponentsInChildren(typeof(Renderer));
		for (i = 0; i<parts.Length; i++) {
			parts[i].gameObject.layer = LayerMask.NameToLayer("weapons");
		}
	}

	public virtual void FixedUpdate() {
		step++;
		// Destroys itself on the third physics step; pause holds this count.
		if (step>2) {
			Destroy(gameObject);
		}
	}

	public virtual void pause() {
		enabled = false;
	}

	public virtual void play() {
		enabled = true;
	}

	/// <summary>
	/// Each call adds 2 to every axis, so repeated calls keep enlarging the flare.
	/// </summary>
	public virtual void grow() {
		transform.localScale = transform.localScale+new Vector3(2, 2, 2);
	}

}

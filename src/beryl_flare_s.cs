/*
 * Short-lived flare effect. At start it picks a random uniform scale from 0.5 to 1 and a random
 * roll of 0 to 360 degrees, and moves every child renderer onto the "weapons" layer. It destroys
 * itself on its third Update.
 */
using System;
using UnityEngine;

[Serializable]
public class beryl_flare_s : MonoBehaviour {

	private int step;
	private float scale;
	private int rot;
	private Component[] parts;
	private int i;

	public virtual void Start() {
		scale = 0.5f+UnityEngine.Random.value*0.5f;
		transform.localScale = new Vector3(scale, scale, scale);
		rot = (int) Mathf.Round(UnityEngine.Random.value*360);
		transform.Rotate(0, 0, rot);
		parts = gameObject.GetComponentsInChildren(typeof(Renderer));
		for (i = 0; i<parts.Length; i++) {
			parts[i].gameObject.layer = LayerMask.NameToLayer("weapons");
		}
	}

	public virtual void Update() {
		step++;
		if (step>2) {
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// Disabling stops Update, so the self-destruct count holds until play re-enables it.
	/// </summary>
	public virtual void pause() {
		enabled = false;
	}

	public virtual void play() {
		enabled = true;
	}

}

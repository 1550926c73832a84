/*
 * Marks a location. At start it destroys its arrow object, and it has no per-step behaviour.
 */
using System;
using UnityEngine;

[Serializable]
public class res_point_s : MonoBehaviour {

	public GameObject arrow;

	public virtual void Start() {
		Destroy(arrow);
	}

	public virtual void FixedUpdate() {
	}

	public virtual void pause() {
		enabled = false;
	}

	public virtual void play() {
		enabled = true;
	}

}

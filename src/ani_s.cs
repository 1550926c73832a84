/*
 * Starts the attached Animation component's default clip when the object starts.
 */
using System;
using UnityEngine;

[Serializable]
public class ani_s : MonoBehaviour {

	public virtual void Start() {
		animation.Play();
	}

	public virtual void Update() {
	}

}

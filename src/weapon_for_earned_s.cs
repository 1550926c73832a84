/*
 * Spins three objects each frame, aura1 and aura2 in opposite directions and mesh at half their
 * rate; pause and play toggle the component.
 */
using UnityEngine;
using System;

[Serializable]
public class weapon_for_earned_s : MonoBehaviour {
	public GameObject aura1;
	public GameObject aura2;
	public GameObject mesh;
	float speed;

	// Use this for initialization
	public virtual void Start () {
	}

	// Update is called once per frame
	public virtual void Update () {
		// Grows by 3 degrees per rendered frame, so spin speed depends on frame rate.
		speed += 3;
		aura1.transform.localRotation = Quaternion.Euler(-90,speed,0);
		aura2.transform.localRotation = Quaternion.Euler(-90,-speed,0);
		mesh.transform.localRotation = Quaternion.Euler(-90,speed/2,0);
	}
	public virtual void pause () {
		enabled = false;
	}

	public virtual void play () {
		enabled = true;
	}
}

/*
 * End-of-level portal. Its light flickers randomly each physics step, and touching the player
 * freezes them and flags the level as complete.
 */
using System;
using UnityEngine;

[Serializable]
public class portal_s : MonoBehaviour {

	public GameObject my_light;
	private gui_drawer_s my_gui_drawer_s;
	private gg_s my_gg_s;

	public virtual void Start() {
		my_gui_drawer_s = (gui_drawer_s) GameObject.Find("gui_drawer").GetComponent("gui_drawer_s");
		my_gg_s = (gg_s) GameObject.Find("gg").GetComponent("gg_s");
	}

	public virtual void FixedUpdate() {
		// Intensity is a fresh random value from 0 to 2 every step.
		my_light.light.intensity = UnityEngine.Random.value*2;
	}

	public virtual void pause() {
		enabled = false;
	}

	public virtual void play() {
		enabled = true;
	}

	public virtual void OnCollisionEnter(Collision coll) {
		if (coll.gameObject.name=="gg") {
			// The player must handle "freeze_now" before the completion flag is set.
			coll.gameObject.SendMessage("freeze_now");
			my_gui_drawer_s.level_complete = 1;
		}
	}

}

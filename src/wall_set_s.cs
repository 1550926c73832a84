/*
 * Strips a trailing parenthesized suffix from the object's name at start. Later it destroys itself
 * while game time is strictly between 2 and 10, unless its name is "wall_set2".
 */
using System;
using UnityEngine;

[Serializable]
public class wall_set_s : MonoBehaviour {

	private gg_s my_gg_s;
	private string my_name = String.Empty;

	public virtual void Start() {
		my_gg_s = (gg_s) GameObject.Find("gg").GetComponent("gg_s");
		my_name = gameObject.name;
		// Cuts characters from the end until the removed one is "(", so "wall_set3(Clone)" becomes
		// "wall_set3". This lets name checks such as control_point_s's "wall_set7" match copies.
		if (gameObject.name.Substring(gameObject.name.Length-1, 1)==")") {
			for (int i = 0; i<gameObject.name.Length; i++) {
				my_name = gameObject.name.Substring(0, gameObject.name.Length-i-1);
				if (gameObject.name.Substring(gameObject.name.Length-i-1, 1)=="(") {
					break;
				}
			}
		}
		gameObject.name = my_name;
	}

	public virtual void FixedUpdate() {
		// Runs after the rename, so copies of "wall_set2" also survive.
		if (gameObject.name!="wall_set2"&&my_gg_s.game_time>2&&my_gg_s.game_time<10) {
			Destroy(gameObject);
		}
	}

	public virtual void pause() {
		enabled = false;
	}

	public virtual void play() {
		enabled = true;
	}

}

/*
 * Runs a checkpoint room in two phases. While untriggered, each physics step casts ten forward
 * rays until one hits the object named "gg". It then saves the player's position, room, weapons,
 * ammo and other state to PlayerPrefs, refills hp, and may start a boss. After the trigger it
 * raises the previous gate, destroys the previous room, collects the "res_point" spawn points, and
 * after awaiting_time steps spawns enemies at a throttled rate. When every enemy type in the
 * active range is fully created and its live counter reads zero, it lowers the next gate and
 * instantiates the next room once.
 */
using System;
using UnityEngine;

[Serializable]
public class control_point_s : MonoBehaviour {

	public GameObject lower_ef;
	public GameObject lower_ef2;
	public GameObject cross;
	public GameObject particle;
	public GameObject create_ef;
	/// <summary>
	/// The per-type arrays share indexes 0 to 4. monster_active_min and monster_active_max are
	/// 1-based bounds into them: min 2 and max 4 select indexes 1 to 3.
	/// </summary>
	public GameObject[] enemy_prefabs = new GameObject[5];
	public int monster_active_min;
	public int monster_active_max;
	public int awaiting_time;
	/// <summary>
	/// Counts steps toward the next spawn attempt. An attempt runs when rel exceeds need_rel, so
	/// need_rel 20 gives one attempt every 21 steps.
	/// </summary>
	private int rel;
	public int need_rel;
	/// <summary>
	/// enemy_need is the total to create per type and enemy_max caps the live count per type.
	/// enemy_created counts spawns so far, and enemy_number is the live count, incremented here on
	/// each spawn; the room clears only when it is back to zero.
	/// </summary>
	public int[] enemy_need = new int[5];
	public int[] enemy_max = new int[5];
	public int[] enemy_created = new int[5];
	public int[] enemy_number = new int[5];
	public GameObject[] all_res_points;
	public GameObject next_room;
	public string pre_room;
	private gg_s my_gg_s;
	/// <summary>
	/// Stays 0 until the player is seen, then 1. The ray scan runs only while it is 0, so saving
	/// and boss triggering happen once.
	/// </summary>
	private int touch;
	public Vector3 next_room_position;
	public GameObject next_gate;
	public GameObject pre_gate;
	private int step;
	private int i;
	/// <summary>
	/// Makes the ROOM CLEAR text and the next-room spawn happen only once.
	/// </summary>
	private int clear;
	/// <summary>
	/// Counts steps after the previous gate reaches gate_close. At 1 it destroys the previous room;
	/// at 5 it collects the spawn points.
	/// </summary>
	private int one_destroy;
	private gui_drawer_s my_gui_drawer_s;
	private GameObject my_camera;
	/// <summary>
	/// Local y targets for the gates: pre_gate rises to gate_close and next_gate sinks toward
	/// gate_open.
	/// </summary>
	public float gate_close;
	public float gate_open;
	public GameObject sound_create;
	public GameObject sound_growl;
	public GameObject boss2;
	public GameObject boss3;
	private GameObject sound;
	private RaycastHit ray1;
	private RaycastHit ray2;
	private RaycastHit ray3;
	private RaycastHit ray4;
	private RaycastHit ray5;
	private RaycastHit ray6;
	private RaycastHit ray7;
	private RaycastHit ray8;
	private RaycastHit ray9;
	private RaycastHit ray10;
	/// <summary>
	/// Set to 1 by any ray that hits "gg" and never reset here.
	/// </summary>
	private int ray_pass;

	public virtual void Start() {
		my_gg_s = (gg_s) GameObject.Find("gg").GetComponent("gg_s");
		my_gui_drawer_s = (gui_drawer_s) GameObject.Find("gui_drawer").GetComponent("gui_drawer_s");
		my_camera = GameObject.Find("camera");
		// These are destroyed at start, and a destroyed Unity object compares equal to null, so
		// the rotation step in FixedUpdate is skipped.
		Destroy(lower_ef);
		Destroy(lower_ef2);
		Destroy(cross);
	}

	public virtual void FixedUpdate() {
		if (lower_ef!=null) {
			lower_ef.transform.Rotate(0, 0, 10);
			lower_ef2.transform.Rotate(0, 0, -5);
		}
		if (touch==0) {
			// Each ray is 50 units long along transform.forward. The offsets are added in world
			// axes, not rotated with the object.
			ray1 = my_ray(transform.position, transform.forward, 50);
			ray2 = my_ray(transform.position+new Vector3(1, 0.7f, 0), transform.forward, 50);
			ray3 = my_ray(transform.position+new Vector3(0, 1.4f, 0), transform.forward, 50);
			ray4 = my_ray(transform.position+new Vector3(-1, 2, 0), transform.forward, 50);
			ray5 = my_ray(transform.position+new Vector3(0, 2.5f, 0), transform.forward, 50);
			ray6 = my_ray(transform.position+new Vector3(1, 0.5f, 0), transform.forward, 50);
			ray7 = my_ray(transform.position+new Vector3(2, 0.5f, 0), transform.forward, 50);
			ray8 = my_ray(transform.position+new Vector3(3, 0.5f, 0), transform.forward, 50);
			ray9 = my_ray(transform.position+new Vector3(4, 0.5f, 0), transform.forward, 50);
			ray10 = my_ray(transform.position+new Vector3(5, 0.5f, 0), transform.forward, 50);
			if (ray1.collider!=null&&ray1.collider.gameObject.name=="gg") {
				ray_pass = 1;
			}
			if (ray2.collider!=null&&ray2.collider.gameObject.name=="gg") {
				ray_pass = 1;
			}
			if (ray3.collider!=null&&ray3.collider.gameObject.name=="gg") {
				ray_pass = 1;
			}
			if (ray4.collider!=null&&ray4.collider.gameObject.name=="gg") {
				ray_pass = 1;
			}
			if (ray5.collider!=null&&ray5.collider.gameObject.name=="gg") {
				ray_pass = 1;
			}
			if (ray6.collider!=null&&ray6.collider.gameObject.name=="gg") {
				ray_pass = 1;
			}
			if (ray7.collider!=null&&ray7.collider.gameObject.name=="gg") {
				ray_pass = 1;
			}
			if (ray8.collider!=null&&ray8.collider.gameObject.name=="gg") {
				ray_pass = 1;
			}
			if (ray9.collider!=null&&ray9.collider.gameObject.name=="gg") {
				ray_pass = 1;
			}
			if (ray10.collider!=null&&ray10.collider.gameObject.name=="gg") {
				ray_pass = 1;
			}
			if (ray_pass==1) {
				touch = 1;
				my_gui_drawer_s.show_text("CONTROL POINT");
				// Coordinates are saved as strings, so whatever restores them has to parse them
				// back.
				PlayerPrefs.SetString("x", my_gg_s.transform.position.x.ToString());
				PlayerPrefs.SetString("y", my_gg_s.transform.position.y.ToString());
				PlayerPrefs.SetString("z", my_gg_s.transform.position.z.ToString());
				PlayerPrefs.SetString("room", transform.parent.gameObject.name);
				// Only weapon and ammo slots 1 to 4 are saved; slot 0 is not.
				PlayerPrefs.SetString("weap1_earned", my_gg_s.all_weapons_earned[1].ToString());
				PlayerPrefs.SetString("weap2_earned", my_gg_s.all_weapons_earned[2].ToString());
				PlayerPrefs.SetString("weap3_earned", my_gg_s.all_weapons_earned[3].ToString());
				PlayerPrefs.SetString("weap4_earned", my_gg_s.all_weapons_earned[4].ToString());
				PlayerPrefs.SetString("ammo1", my_gg_s.all_ammo[1].ToString());
				PlayerPrefs.SetString("ammo2", my_gg_s.all_ammo[2].ToString());
				PlayerPrefs.SetString("ammo3", my_gg_s.all_ammo[3].ToString());
				PlayerPrefs.SetString("ammo4", my_gg_s.all_ammo[4].ToString());
				PlayerPrefs.SetString("to_weapon", my_gg_s.to_weapon.ToString());
				PlayerPrefs.SetString("rot_x", my_gg_s.rot_x.ToString());
				PlayerPrefs.SetString("cemetery", my_gg_s.curr_cemetery.ToString());
				my_gg_s.hp = 100;
				Destroy(lower_ef);
				Destroy(lower_ef2);
				Destroy(cross);
				Destroy(particle);
				// The growl plays only when sound is on, 0.2 louder than the set volume, and its
				// object is removed after 1 second.
				if (my_gg_s.sound_volume>0) {
					sound = (GameObject) Instantiate(sound_growl, transform.position, transform.rotation);
					sound.audio.volume = my_gg_s.sound_volume+0.2f;
					Destroy(sound, 1);
				}
				// Boss rooms are chosen by pairing curr_cemetery with the parent's name. Cemetery
				// 1 wakes the existing boss1 platform, cemetery 2 spawns boss2 at a fixed point,
				// and cemetery 3 spawns boss3 at the prefab's own position.
				if (my_gg_s.curr_cemetery==1&&transform.parent.gameObject.name=="wall_set7") {
					boss1_s boss1 = (boss1_s) GameObject.Find("boss1_platform").GetComponent("boss1_s");
					boss1.activate = 1;
				}
				if (my_gg_s.curr_cemetery==2&&transform.parent.gameObject.name=="wall_set8") {
					Instantiate(boss2, new Vector3(70.37085f, 1.675833f, 113.2241f), Quaternion.Euler(0, 0, 0));
				}
				if (my_gg_s.curr_cemetery==3&&transform.parent.gameObject.name=="wall_set6") {
					Instantiate(boss3, boss3.transform.position, boss3.transform.rotation);
				}
			}
		}
		if (touch==1) {
			// Raises pre_gate 0.45 per step and clamps it at gate_close. From y 0 with gate_close
			// 1 it goes 0.45, 0.9, then 1.35 clamped to 1.
			if (pre_gate.transform.localPosition.y<gate_close) {
				pre_gate.transform.localPosition = new Vector3(pre_gate.transform.localPosition.x, pre_gate.transform.localPosition.y+0.45f, pre_gate.transform.localPosition.z);
				if (pre_gate.transform.localPosition.y>gate_close) {
					pre_gate.transform.localPosition = new Vector3(pre_gate.transform.localPosition.x, gate_close, pre_gate.transform.localPosition.z);
				}
			}
			else {
				// Runs on every step once the gate is up, so one_destroy keeps growing; only the
				// values 1 and 5 trigger anything.
				one_destroy++;
				if (one_destroy==1) {
					Destroy(GameObject.Find(pre_room));
				}
				if (one_destroy==5) {
					all_res_points = GameObject.FindGameObjectsWithTag("res_point");
					print(all_res_points.Length);
				}
			}
			// Counts every step since the trigger, whether or not the gate has finished moving.
			step++;
			if (step>awaiting_time) {
				rel++;
				if (rel>need_rel) {
					rel = 0;
					// Picks a 0-based type index from min-1 to max-1. With min 2 and max 4 the
					// span is 3; a random value of 0.5 gives ceil(1.5) = 2, so 1 + 2 - 1 = index
					// 2.
					int enemy_number_choice = (int) (monster_active_min-1+Mathf.Ceil(UnityEngine.Random.value*(monster_active_max+1-monster_active_min))-1);
					// Picks a spawn point index from 0 to Length-1 in the same way.
					int curr_point = (int) (Mathf.Ceil(UnityEngine.Random.value*all_res_points.Length)-1);
					// Spawns only while this type still has quota left and is under its live cap.
					if (enemy_created[enemy_number_choice]<enemy_need[enemy_number_choice]&&enemy_number[enemy_number_choice]<enemy_max[enemy_number_choice]) {
						GameObject enemy = (GameObject) Instantiate(enemy_prefabs[enemy_number_choice], all_res_points[curr_point].transform.position, all_res_points[curr_point].transform.rotation);
						GameObject[] bridges = GameObject.FindGameObjectsWithTag("bridge");
						for (i = 0; i<bridges.Length; i++) {
							// The new enemy ignores collisions with every "bridge"-tagged object.
							Physics.IgnoreCollision(enemy.collider, bridges[i].collider);
						}
						if (my_gg_s.sound_volume>0) {
							sound = (GameObject) Instantiate(sound_create, transform.position, transform.rotation);
							sound.audio.volume = my_gg_s.sound_volume;
							Destroy(sound, 1);
						}
						// The spawn effect is shown only when the point's viewport x is between
						// -0.2 and 1.2, that is, on screen or just past its side edges.
						float vp_x = my_camera.camera.WorldToViewportPoint(all_res_points[curr_point].transform.position).x;
						if (vp_x>-0.2f&&vp_x<1.2f) {
							Instantiate(create_ef, all_res_points[curr_point].transform.position, Quaternion.Euler(0, 0, 0));
						}
						enemy_number[enemy_number_choice] = enemy_number[enemy_number_choice]+1;
						enemy_created[enemy_number_choice] = enemy_created[enemy_number_choice]+1;
					}
					else {
						// After a failed attempt the next try comes 11 steps later (need_rel-10 up
						// to need_rel+1), not need_rel+1 steps later.
						rel = need_rel-10;
					}
				}
				// Counts the types in the active range that have created their full quota and have
				// no live members.
				int killed_all_enemies_per_level = 0;
				for (i = monster_active_min-1; i<monster_active_max; i++) {
					if (enemy_need[i]==enemy_created[i]&&enemy_number[i]==0) {
						killed_all_enemies_per_level++;
					}
				}
				// Clears the room when every active type is done, except in that cemetery's boss
				// room. The gate sinks 0.1 per step while above gate_open, so it stops within 0.1
				// below it.
				if (my_gg_s.curr_cemetery==1&&transform.parent.gameObject.name!="wall_set7"&&killed_all_enemies_per_level==monster_active_max-monster_active_min+1) {
					if (next_gate.transform.localPosition.y>gate_open) {
						next_gate.transform.localPosition = new Vector3(next_gate.transform.localPosition.x, next_gate.transform.localPosition.y-0.1f, next_gate.transform.localPosition.z);
					}
					if (clear==0) {
						clear = 1;
						my_gui_drawer_s.show_text("ROOM CLEAR");
						// The next room appears at the position and rotation stored on its prefab.
						Instantiate(next_room, next_room.transform.position, next_room.transform.rotation);
					}
				}
				if (my_gg_s.curr_cemetery==2&&transform.parent.gameObject.name!="wall_set8"&&killed_all_enemies_per_level==monster_active_max-monster_active_min+1) {
					if (next_gate.transform.localPosition.y>gate_open) {
						next_gate.transform.localPosition = new Vector3(next_gate.transform.localPosition.x, next_gate.transform.localPosition.y-0.1f, next_gate.transform.localPosition.z);
					}
					if (clear==0) {
						clear = 1;
						my_gui_drawer_s.show_text("ROOM CLEAR");
						Instantiate(next_room, next_room.transform.position, next_room.transform.rotation);
					}
				}
				if (my_gg_s.curr_cemetery==3&&transform.parent.gameObject.name!="wall_set6"&&killed_all_enemies_per_level==monster_active_max-monster_active_min+1) {
					if (next_gate.transform.localPosition.y>gate_open) {
						next_gate.transform.localPosition = new Vector3(next_gate.transform.localPosition.x, next_gate.transform.localPosition.y-0.1f, next_gate.transform.localPosition.z);
					}
					if (clear==0) {
						clear = 1;
						my_gui_drawer_s.show_text("ROOM CLEAR");
						Instantiate(next_room, next_room.transform.position, next_room.transform.rotation);
					}
				}
			}
		}
	}

	/// <summary>
	/// Disabling stops FixedUpdate, which freezes the scan, the gates and spawning.
	/// </summary>
	public virtual void pause() {
		enabled = false;
	}

	public virtual void play() {
		enabled = true;
	}

	/// <summary>
	/// Casts one ray and returns the hit. If nothing is hit within dist, the collider is null,
	/// which is what the callers check. The expression start_pos+dir-start_pos reduces to dir. The
	/// white debug line shows the full reach and the blue one shows a 0.1 tick.
	/// </summary>
	public virtual RaycastHit my_ray(Vector3 start_pos, Vector3 dir, float dist) {
		RaycastHit hit;
		Debug.DrawRay(start_pos, (start_pos+dir-start_pos).normalized*dist, Color.white);
		Debug.DrawRay(start_pos, (start_pos+dir-start_pos).normalized*0.1f, Color.blue);
		Physics.Raycast(start_pos, (start_pos+dir-start_pos).normalized, out hit, dist);
		return hit;
	}

}

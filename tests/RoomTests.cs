/*
 * Exercises the control point of level 1 (and level 2's boss room). The player is walked through
 * the tripwire, then spawn counters are watched or edited on control_point_s, enemies are killed
 * by sending hp_down, and the checks look at walls, gates, PlayerPrefs and GUI lines. Some tests
 * write enemy_max, enemy_need, enemy_number and similar fields directly to force a spawn or clear
 * case.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class RoomTests
{
	// Walks the player from the start through the first room's tripwire and stops there.
	static control_point_s Cross(gg_s player)
	{
		Play.Frames(10);
		control_point_s point = Play.Script<control_point_s>("control_point");
		Input.SetKey("w", true);
		while (player.transform.position.z < 66) Play.Frames(1);
		Input.SetKey("w", false);
		// Velocity is zeroed so the player does not slide on past the trigger after w is released.
		player.rigidbody.velocity = Vector3.zero;
		return point;
	}

	static void KillAll(string kind)
	{
		// Sends 200 damage to every enemy-tagged object whose name starts with the kind, matching
		// clones too.
		foreach (GameObject g in GameObject.FindGameObjectsWithTag("enemy")) if (g.name.StartsWith(kind)) g.SendMessage("hp_down", 200);
	}

	[Fact]
	public void the_control_point_saves_closes_spawns_and_clears_the_room()
	{
		gg_s player = Play.Level(1);
		Play.Frames(5);
		player.hp = 60;
		control_point_s point = Cross(player);
		Play.Frames(1);
		Assert.Contains("label \"CONTROL POINT\" 0 0 1280 720", GUI.drawn);
		// Crossing the control point saved it: hp set to 60 before crossing is back to 100, and
		// the room and cemetery were written to PlayerPrefs.
		Assert.Equal(100, player.hp);
		Assert.Equal("wall_set2", PlayerPrefs.GetString("room"));
		Assert.Equal("1", PlayerPrefs.GetString("cemetery"));
		Assert.Equal(1, Play.Count("sound_growl(Clone)"));
		Assert.True(GameObject.Find("gui_drawer").audio.isPlaying);
		Play.Frames(10);
		// Ten frames later the entry gate has risen to 4 and the previous room wall_set1 is gone.
		Assert.Equal(4, point.pre_gate.transform.localPosition.y);
		Assert.Null(GameObject.Find("wall_set1"));
		Assert.Equal(2, point.all_res_points.Length);
		Assert.Equal(0, Play.Count("clown"));
		Play.Frames(70);
		Assert.Equal(1, Play.Count("clown") + Play.Count("obor"));
		Assert.Equal(1, Play.Count("sound_create(Clone)"));
		Assert.Equal(1, Play.Count("create_ef(Clone)"));
		// Up to 800 frames are allowed for six spawns. Each kind must stay at most 2 alive, and
		// reaching 2 triggers a kill so spawning can go on.
		for (int i = 0; i < 800 && point.enemy_created[0] + point.enemy_created[1] < 6; i++)
		{
			Play.Frames(1);
			Assert.InRange(point.enemy_number[0], 0, 2);
			Assert.InRange(point.enemy_number[1], 0, 2);
			if (point.enemy_number[0] == 2 || point.enemy_number[1] == 2) { KillAll("clown"); KillAll("obor"); }
		}
		// Three of each of the first two kinds are expected, with none of the rest, and the next
		// room is not built yet.
		Assert.Equal(new[] { 3, 3, 0, 0, 0, 0, 0 }, point.enemy_created);
		Assert.Null(GameObject.Find("wall_set7"));
		Play.Frames(1);
		KillAll("clown");
		KillAll("obor");
		Play.Frames(2);
		Assert.Contains("label \"ROOM CLEAR\" 0 0 1280 720", GUI.drawn);
		Play.Frames(1);
		// The frame after ROOM CLEAR is drawn, the next room wall_set7 exists, and 80 frames later
		// the exit gate is near -4.
		Assert.NotNull(GameObject.Find("wall_set7"));
		Play.Frames(80);
		Assert.InRange(point.next_gate.transform.localPosition.y, -4.1f, -3.95f);
		Assert.Equal(3, point.enemy_created[0]);
		Assert.Equal(0, point.enemy_number[0] + point.enemy_number[1]);
	}

	[Fact]
	public void a_failed_pick_retries_11_steps_later()
	{
		gg_s player = Play.Level(1);
		control_point_s point = Cross(player);
		// A maximum of 0 makes picking kind 0 fail. Restoring it to 2 must produce a spawn within
		// 11 frames.
		point.enemy_max[0] = 0;
		Play.Frames(90);
		point.enemy_max[0] = 2;
		int spawnedAt = 0;
		for (int i = 1; i <= 11 && spawnedAt == 0; i++)
		{
			Play.Frames(1);
			if (point.enemy_created[0] == 1) spawnedAt = i;
		}
		Assert.InRange(spawnedAt, 1, 11);
	}

	[Fact]
	public void the_room_clears_only_when_every_active_kind_is_spawned_and_dead()
	{
		gg_s player = Play.Level(1);
		control_point_s point = Cross(player);
		point.monster_active_max = 2;
		point.enemy_need[1] = 1;
		point.enemy_created[1] = 1;
		point.enemy_number[1] = 1;
		// Kind 1 is counted as spawned and still alive, and kind 0 needs none. The room must then
		// stay uncleared until kind 1's live count drops to 0.
		point.enemy_need[0] = 0;
		Play.Frames(100);
		Assert.Null(GameObject.Find("wall_set7"));
		point.enemy_number[1] = 0;
		Play.Frames(2);
		Assert.NotNull(GameObject.Find("wall_set7"));
	}

	[Fact]
	public void the_boss_room_is_left_out_of_room_clear_and_saves_its_own_name()
	{
		gg_s player = Play.Level(2);
		Play.Frames(10);
		control_point_s first = Play.Script<control_point_s>("control_point");
		// Builds the boss room from the first point's next_room and removes wall_set2, so the boss
		// room's own control point is the one found next.
		Object.Instantiate(first.next_room, first.next_room.transform.position, first.next_room.transform.rotation);
		Object.Destroy(GameObject.Find("wall_set2"));
		Play.Frames(1);
		control_point_s point = Play.Script<control_point_s>("control_point");
		// Places the player inside the boss room so its tripwire fires.
		player.transform.position = new Vector3(70, 0.5f, 87.5f);
		Play.Frames(100);
		Assert.Equal("wall_set8", PlayerPrefs.GetString("room"));
		Assert.Equal("2", PlayerPrefs.GetString("cemetery"));
		Assert.Equal(0, Play.Count("clown"));
		Assert.Equal(4, point.next_gate.transform.localPosition.y);
		// The boss room saves wall_set8, spawns no clowns, keeps its exit gate raised at 4 and
		// never draws ROOM CLEAR.
		Assert.DoesNotContain(GUI.drawn, l => l.Contains("ROOM CLEAR"));
	}

	[Fact]
	public void enter_after_death_loads_the_save_and_removes_the_rooms_passed()
	{
		gg_s player = Play.Level(1);
		Cross(player);
		// Ammo changed after the save must not survive the reload, so it is expected back at 100.
		player.all_ammo[2] = 42;
		Play.Frames(5);
		player.hp = 0;
		// The 102 frames go past the 100-frame wait before the death prompt accepts return.
		Play.Frames(102);
		Play.Tap("return");
		Assert.Equal("scene1", Application.loadedLevelName);
		gg_s loaded = Play.Script<gg_s>("gg");
		Play.Frames(10);
		Assert.Equal(100, loaded.hp);
		Assert.InRange(loaded.transform.position.z, 64, 66);
		Assert.Equal(new[] { 0, 1, 1, 1, 1 }, loaded.all_weapons_earned);
		Assert.Equal(100, loaded.all_ammo[2]);
		Assert.Null(GameObject.Find("wall_set1"));
		Assert.NotNull(GameObject.Find("wall_set2"));
		// Loading the save leaves out the room already passed, keeps the saved room and does not
		// build the next one.
		Assert.Null(GameObject.Find("wall_set7"));
	}

	[Fact]
	public void rooms_lose_their_clone_suffix_and_all_but_the_first_go_in_steps_3_to_9()
	{
		Play.Level(1);
		// Instantiating a copy of next_room gives two wall_set7 objects and 4 arrows.
		GameObject copy = (GameObject)Object.Instantiate(Play.Script<control_point_s>("control_point").next_room);
		Assert.Equal(4, Play.Count("arrow"));
		Play.Frames(1);
		// One frame strips the "(Clone)" suffix from the copy's name.
		Assert.Equal("wall_set7", copy.name);
		Assert.Equal(2, Play.Count("wall_set7"));
		Play.Frames(1);
		Assert.Equal(2, Play.Count("wall_set7"));
		Play.Frames(1);
		// By the third frame both wall_set7 objects and all arrows are gone, while the first two
		// rooms remain.
		Assert.Equal(0, Play.Count("wall_set7"));
		Assert.NotNull(GameObject.Find("wall_set1"));
		Assert.NotNull(GameObject.Find("wall_set2"));
		Assert.Equal(0, Play.Count("arrow"));
	}
}

/*
 * Runs each of the three boss fights end to end and checks scene objects, GUI.drawn lines, player
 * fields and the loaded level. AtBoss gives every test the same start: the level is loaded, the
 * boss room is cloned from the first control point, and the player stands at the room's tripwire.
 * Tests must call it before looking up any boss object. Till waits frame by frame for a condition
 * and returns the frames spent, and the tests bound that count with InRange to pin when an event
 * happens. Damage is sent by SendMessage to the boss or its colliders, and the death sequence is
 * followed until the next scene loads.
 */
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class BossTests
{
	// The boss room of a level brought by the first room's control point, the player at its tripwire.
	static gg_s AtBoss(int cemetery)
	{
		gg_s player = Play.Level(cemetery);
		Play.Frames(10);
		control_point_s first = Play.Script<control_point_s>("control_point");
		// The room is cloned at the prefab's own position and rotation, and wall_set2 is destroyed
		// before the player is moved in.
		Object.Instantiate(first.next_room, first.next_room.transform.position, first.next_room.transform.rotation);
		Object.Destroy(GameObject.Find("wall_set2"));
		Play.Frames(1);
		// One more frame runs after the move, so the boss scripts see the player at (70, 0.5,
		// 87.5) before the caller checks anything. boss1's activate is already 1 at that point.
		player.transform.position = new Vector3(70, 0.5f, 87.5f);
		Play.Frames(1);
		return player;
	}

	/// <summary>
	/// Steps one frame at a time until done() holds or most frames have passed, and returns the
	/// count. done() is checked before each frame, so a condition that is already true returns 0. A
	/// timeout returns most itself, so an InRange upper bound below most fails when the event never
	/// comes, as 599 against 600 does for boss2's first strike.
	/// </summary>
	static int Till(System.Func<bool> done, int most)
	{
		int n = 0;
		while (!done() && n < most) { Play.Frames(1); n++; }
		return n;
	}

	[Fact]
	public void boss1_rises_fires_takes_damage_through_its_colliders_and_falls()
	{
		gg_s player = AtBoss(1);
		boss1_s boss = Play.Script<boss1_s>("boss1_platform");
		Assert.Equal(1, boss.activate);
		Play.Frames(150);
		Assert.Contains(GUI.drawn, l => l.StartsWith("label \"<<BOSS>>\""));
		Assert.True(boss.platform.transform.localPosition.y > -0.5f);
		Assert.True(player.shake > 0);
		Assert.NotEqual(Quaternion.identity, boss.platform.transform.rotation);
		// The first shell appears 200 to 300 frames after the checks made at frame 150.
		Assert.InRange(Till(() => Play.Count("boss1_shell(Clone)") > 0, 400), 200, 300);
		float hp = player.hp;
		Play.Frames(120);
		Assert.True(player.hp < hp);
		// Upright: the colliders stand on the floor, the head above them.
		Assert.InRange(GameObject.Find("boss1_collider1").transform.position.y, 1.49f, 1.51f);
		Assert.True(GameObject.Find("boss1_head").transform.position.y > 3);

		GameObject.Find("boss1_collider1").SendMessage("hp_down", 5);
		Play.Frames(1);
		// Boss hp runs down from 1. A hit of 5 through collider1 costs 5/1000 = 0.005.
		Assert.Equal(1 - 0.005f, boss.hp, 4);
		player.draw_weapon = 3;
		GameObject.Find("boss1_collider2").SendMessage("hp_down", 5);
		Play.Frames(1);
		// With draw_weapon 3, the same 5 through collider2 costs 5/300 ≈ 0.0167, which leaves
		// about 0.9783.
		Assert.Equal(1 - 0.005f - 5f / 300, boss.hp, 4);
		GameObject.Find("boss1_collider2").SendMessage("hp_down_launcher", 500);
		Play.Frames(2);
		// A launcher hit of 500 ends the fight within two frames: the platform and the control
		// point are destroyed and one boss1_end clone appears. Unity's == null holds for a
		// destroyed object.
		Assert.True(boss.platform == null);
		Assert.Null(GameObject.Find("control_point"));
		Assert.Equal(1, Play.Count("boss1_end(Clone)"));
		Play.Frames(301);
		Assert.Contains(GUI.drawn, l => l.StartsWith("label \"LEVEL COMPLETE\""));
		Play.Frames(310);
		Assert.Equal("scene2", Application.loadedLevelName);
	}

	[Fact]
	public void boss2_appears_strikes_whirls_and_leaves_its_doll()
	{
		gg_s player = AtBoss(2);
		Play.Frames(1);
		GameObject boss = GameObject.Find("boss2");
		Assert.InRange(boss.transform.position.z, 112, 114.5f);
		// The first strike is the first drop below 100 hp. It must come after 100 frames and
		// before the 600-frame timeout.
		Assert.InRange(Till(() => player.hp < 100, 600), 100, 599);
		Assert.Contains(GUI.drawn, l => l.StartsWith("label \"<<BOSS>>\""));
		GameObject clown = EnemyTests.Spawn(0, 72, 88);
		Play.Frames(900);
		Assert.True(clown == null);
		Assert.Equal(1, Play.Count("clown_doll(Clone)"));
		float hp = EnemyTests.Hp(boss);
		boss.SendMessage("hp_down_launcher", 10);
		// A launcher hit is scaled by 1/400, so 10 removes 0.025 from the boss's hp.
		Assert.Equal(hp - 10f / 400, EnemyTests.Hp(boss), 4);
		boss.SendMessage("hp_down", 8000);
		Play.Frames(2);
		Assert.True(boss == null);
		Assert.Equal(1, Play.Count("boss2_doll(Clone)"));
		Play.Frames(500);
		Assert.Contains(GUI.drawn, l => l.StartsWith("label \"LEVEL COMPLETE\""));
		Play.Frames(310);
		Assert.Equal("scene3", Application.loadedLevelName);
	}

	[Fact]
	public void a_rocket_breaks_boss2s_whirl()
	{
		AtBoss(2);
		Play.Frames(1);
		boss2_s boss = Play.Script<boss2_s>("boss2");
		// whirl_rel is private, so it is read by reflection. The unboxing cast below needs the
		// field to be an int.
		var whirl = typeof(boss2_s).GetField("whirl_rel", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
		boss.SendMessage("hp_down_launcher", 10);
		// The first launcher hit leaves whirl_rel non-zero. Once anim_attack2 plays, a second hit
		// sets it to 0 at once and stops the animation within two frames.
		Assert.NotEqual(0, (int)whirl.GetValue(boss));
		Play.Frames(1000);
		Assert.True(boss.mesh.animation.IsPlaying("anim_attack2"));
		boss.SendMessage("hp_down_launcher", 10);
		Assert.Equal(0, (int)whirl.GetValue(boss));
		Play.Frames(2);
		Assert.False(boss.mesh.animation.IsPlaying("anim_attack2"));
	}

	[Fact]
	public void boss3_rises_fires_single_then_triple_volleys_drains_and_dies_in_fire()
	{
		gg_s player = AtBoss(3);
		Play.Frames(1);
		GameObject boss = GameObject.Find("boss3");
		Assert.True(boss.transform.position.y < -16);
		Play.Frames(300);
		Assert.InRange(boss.transform.position.y, -6.3f, -6.1f);
		Assert.Contains(GUI.drawn, l => l.StartsWith("label \"<<BOSS>>\""));
		Assert.Equal(100, player.hp);
		player.transform.position = new Vector3(70, 0.5f, 116);
		Play.Frames(3);
		// At z 116 the player loses 5 within three frames. The 95 hp left is the base the volley
		// check uses.
		Assert.Equal(95, player.hp);
		player.transform.position = new Vector3(70, 0.5f, 100);
		int[] volleys = new int[3];
		for (int i = 0; i < 3; i++)
		{
			// Each pass waits until no bullet is on screen, then waits for the next volley and
			// counts its bullets. The expected counts are 1, then 3, then 3.
			Till(() => Play.Count("boss3_bullet(Clone)") == 0, 200);
			// The first bullet hits the player in its path for 20, once though both its rays see it.
			if (i == 1)
			{
				Assert.Equal(20, 95 - player.hp);
				player.transform.position = new Vector3(70, 0.5f, 70);
			}
			Till(() => Play.Count("boss3_bullet(Clone)") > 0, 300);
			volleys[i] = Play.Count("boss3_bullet(Clone)");
		}
		Assert.Equal(new[] { 1, 3, 3 }, volleys);

		boss.SendMessage("hp_down_launcher", 400);
		Play.Frames(1);
		Assert.Null(GameObject.Find("control_point"));
		// fire1 is still there 28 frames after the killing hit and gone on the 29th, when
		// explosions appear. 120 frames later fire2 is gone and fire3 remains, and 190 frames
		// after that earth_ef is gone.
		Play.Frames(27);
		Assert.NotNull(GameObject.Find("fire1"));
		Play.Frames(1);
		Assert.Null(GameObject.Find("fire1"));
		Assert.True(Play.Count("explosions(Clone)") > 0);
		Play.Frames(120);
		Assert.Null(GameObject.Find("fire2"));
		Assert.NotNull(GameObject.Find("fire3"));
		Play.Frames(190);
		Assert.Null(GameObject.Find("earth_ef"));
		Play.Frames(310);
		Assert.Equal("end_scene", Application.loadedLevelName);
	}

	[Fact]
	public void the_earth_effect_keeps_its_height()
	{
		AtBoss(3);
		GameObject earth = GameObject.Find("earth_ef");
		earth.transform.position = new Vector3(70, 3, 125);
		Play.Frames(1);
		// One frame brings earth_ef back to y 0.5 from any height it was moved to.
		Assert.Equal(0.5f, earth.transform.position.y);
	}
}

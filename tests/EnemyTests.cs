/*
 * Tests the clown against a level-1 player: chasing, swiping, chain hits, death and its doll,
 * stepping round a wall, and damage from each weapon. Spawn and InRoom set up the scene as the
 * game would, and the boss and tool tests use them as well. Hp reads any enemy's hp by reflection,
 * whatever script the enemy carries.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class EnemyTests
{
	// A monster of a control point slot, put in the first room facing the player as the point would.
	public static GameObject Spawn(int slot, float x, float z)
	{
		control_point_s point = Play.Script<control_point_s>("control_point");
		// enemy_number is raised for the slot as the control point would raise it, so the point's
		// count matches the monsters present. The clown test checks that the count is back to 0
		// after a death.
		point.enemy_number[slot]++;
		GameObject prefab = point.enemy_prefabs[slot];
		// The 180° yaw faces −z, toward the player at a lower z.
		return (GameObject)Object.Instantiate(prefab, new Vector3(x, 0.76f, z), Quaternion.Euler(0, 180, 0));
	}

	// A level with the player standing in the first room, short of its control point, facing +z.
	public static gg_s InRoom(int cemetery)
	{
		gg_s player = Play.Level(cemetery);
		Play.Frames(10);
		player.transform.position = new Vector3(70, 0.5f, 58);
		return player;
	}

	public static float Hp(GameObject enemy)
	{
		// The first MonoBehaviour with a public field named hp wins. The cast needs that field to
		// be a float, and an enemy with no such field throws.
		foreach (MonoBehaviour s in enemy.GetComponents(typeof(MonoBehaviour)))
		{
			var f = s.GetType().GetField("hp");
			if (f != null) return (float)f.GetValue(s);
		}
		throw new InvalidOperationException("no hp");
	}

	[Fact]
	public void the_clown_chases_swipes_for_5_and_leaves_a_doll()
	{
		gg_s player = InRoom(1);
		GameObject clown = Spawn(0, 70, 75);
		Play.Frames(15);
		Assert.Equal("clown", clown.name);
		Animation anim = clown.GetComponent<clown_s>().mesh.animation;
		Assert.True(anim.IsPlaying("anim_run"));
		// A hit of 5 switches the clown from running to attacking by the next frame.
		clown.SendMessage("hp_down", 5);
		Play.Frames(1);
		Assert.True(anim.IsPlaying("anim_attack"));
		Assert.False(anim.IsPlaying("anim_run"));
		int frames = 0;
		while (Vector3.Distance(clown.transform.position, player.transform.position) > 3 && frames++ < 200) Play.Frames(1);
		Assert.True(frames < 200);
		float hp = player.hp;
		int hits = 0;
		for (int i = 0; i < 100; i++)
		{
			Play.Frames(1);
			// Each swipe costs exactly 5, and 100 frames hold one to three swipes.
			if (player.hp < hp) { Assert.Equal(hp - 5, player.hp); hp = player.hp; hits++; }
		}
		Assert.InRange(hits, 1, 3);

		clown.SendMessage("chain_shock");
		float z = clown.transform.position.z;
		Play.Frames(3);
		Assert.True(clown.transform.position.z > z + 0.5f);
		clown.SendMessage("hp_down_chain", 50);
		// 100 − 5 − 50 = 45: the chain hit counts at its full value.
		Assert.Equal(45, Hp(clown));
		clown.SendMessage("hp_down", 45);
		control_point_s point = Play.Script<control_point_s>("control_point");
		// A slow frame of two physics steps: it dies once.
		Time.timeScale = 2;
		Play.Frames(1);
		Time.timeScale = 1;
		Assert.True(clown == null);
		// Dying once brings the point's count from 1 back to 0 and leaves exactly one doll, even
		// across two physics steps.
		Assert.Equal(0, point.enemy_number[0]);
		Assert.Equal(1, Play.Count("clown_doll(Clone)"));
		GameObject doll = GameObject.Find("clown_doll(Clone)");
		Play.Frames(1);
		// The doll moves off with positive z velocity. It starts fading 301 frames later and is
		// destroyed 10 frames after that.
		Assert.True(doll.rigidbody.velocity.z > 0);
		Play.Frames(301);
		Assert.True(doll.renderer.material.color.a < 1);
		Play.Frames(10);
		Assert.True(doll == null);
	}

	[Fact]
	public void the_clown_steps_around_a_wall_ahead()
	{
		gg_s player = InRoom(1);
		// The wall stands at z 66, between the clown at z 70 and the player at z 58. A sideways
		// move of more than 0.5 within 40 frames shows the clown going round it.
		Scenes.Block("stone", null, 70, 1, 66, 2, 2, 0.5f).tag = "wall";
		GameObject clown = Spawn(0, 70, 70);
		float side = 0;
		for (int i = 0; i < 40; i++)
		{
			Play.Frames(1);
			side = Math.Max(side, Math.Abs(clown.transform.position.x - 70));
		}
		Assert.True(side > 0.5f);
	}

	[Fact]
	public void each_weapon_hurts_a_clown_ahead()
	{
		int[] weapons = { 1, 2, 3, 4 };
		float[] lost = new float[5];
		foreach (int weapon in weapons)
		{
			gg_s player = InRoom(1);
			for (int i = 0; i < 11; i++) Play.Tap("j");
			Play.Tap(weapon.ToString());
			Play.Frames(80);
			// For weapon 1 the clown is placed only 2.2 units ahead. The wait after the click is
			// 35 frames for weapon 1, 30 for weapon 4 and none for weapons 2 and 3.
			GameObject clown = Spawn(0, 70, weapon == 1 ? 60.2f : 64);
			Play.Frames(1);
			clown.GetComponent<clown_s>().enabled = false;
			clown.transform.rotation = Quaternion.identity;
			Play.Click();
			Play.Frames(weapon == 1 ? 35 : weapon == 4 ? 30 : 0);
			// lost is indexed by weapon number, and slot 0 is unused. A value of 1000 marks a
			// clown destroyed outright, and weapon 4's expected 150 means hp was read at −50.
			lost[weapon] = clown == null ? 1000 : 100 - Hp(clown);
		}
		Assert.Equal(50, lost[1]);
		Assert.Contains(lost[2], new float[] { 5, 25 });
		Assert.Equal(0, lost[3] % 5);
		Assert.True(lost[3] >= 50);
		Assert.Equal(150, lost[4]);
	}
}

/*
 * Checks weapon switching, firing timing and projectiles on level 1. Armed loads a level, grants
 * and selects a weapon with its digit key, and waits for the weapon box to finish drawing it. The
 * tests then hold the mouse button and count ammo, cloned effects and projectiles frame by frame.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class WeaponTests
{
	// A level with one more weapon earned and drawn, the player facing the start's back wall.
	static gg_s Armed(int weapon, int ammo)
	{
		gg_s player = Play.Level(1);
		Play.Frames(2);
		player.all_weapons_earned[weapon] = 1;
		player.all_ammo[weapon] = ammo;
		// A rot_x of 180 turns the player to face the back wall of the start area, so shots hit
		// it.
		player.rot_x = 180;
		Play.Tap(weapon.ToString());
		// Eighty frames cover lowering the box, swapping the weapon and raising it again.
		Play.Frames(80);
		return player;
	}

	static bool Shown(string weapon)
	{
		// A weapon counts as shown only if every renderer under it is enabled.
		return GameObject.Find(weapon).GetComponentsInChildren(typeof(Renderer)).All(r => ((Renderer)r).enabled);
	}

	[Fact]
	public void keys_switch_to_earned_weapons_through_the_lowered_box()
	{
		gg_s player = Play.Level(1);
		weapon_anim_s box = Play.Script<weapon_anim_s>("weapon_box");
		Play.Frames(60);
		Assert.Equal(1, box.ready);
		Assert.True(Shown("weapon1"));
		Assert.False(Shown("weapon3"));
		Play.Tap("3");
		// A digit key for an unearned weapon keeps weapon 1 selected.
		Assert.Equal(1, player.to_weapon);
		player.all_weapons_earned[3] = 1;
		Play.Tap("3");
		Assert.Equal(3, player.to_weapon);
		Assert.Equal("down", box.y_mode);
		Play.Frames(15);
		Assert.Equal(0, box.ready);
		// to_weapon changes at once and the box starts down. Fifteen frames later it is not ready,
		// and the drawn weapon is still 1.
		Assert.Equal(1, player.draw_weapon);
		Play.Frames(45);
		// By 60 frames the drawn weapon is 3 and the box is ready again.
		Assert.Equal(3, player.draw_weapon);
		Assert.Equal(1, box.ready);
		Assert.True(Shown("weapon3"));
		Assert.False(Shown("weapon1"));
		Input.SetAxis("Mouse X", 5);
		Play.Frames(5);
		// A positive Mouse X swings the box's local yaw to between 300 and 359, a small negative
		// angle.
		Assert.InRange(box.transform.localEulerAngles.y, 300, 359);
	}

	[Fact]
	public void the_scroll_wheel_skips_unearned_weapons_both_ways()
	{
		gg_s player = Play.Level(1);
		Play.Frames(2);
		player.all_weapons_earned[3] = 1;
		int[] up = new int[3], down = new int[3];
		for (int i = 0; i < 3; i++)
		{
			Input.SetAxis("Mouse ScrollWheel", 0.1f);
			Play.Frames(1);
			up[i] = player.to_weapon;
		}
		for (int i = 0; i < 3; i++)
		{
			Input.SetAxis("Mouse ScrollWheel", -0.1f);
			Play.Frames(1);
			down[i] = player.to_weapon;
		}
		Assert.Equal(new[] { 3, 1, 3 }, up);
		// With only weapons 1 and 3 earned, the wheel wraps between them in both directions,
		// skipping 2 and 4.
		Assert.Equal(new[] { 1, 3, 1 }, down);
	}

	[Fact]
	public void the_whip_swings_once_per_cooldown()
	{
		gg_s player = Play.Level(1);
		weapon_anim_s box = Play.Script<weapon_anim_s>("weapon_box");
		Play.Frames(60);
		Input.SetMouseButton(0, true);
		Play.Frames(1);
		Assert.Equal(1, box.shot_anim_start);
		Assert.Equal(1, Play.Count("sound_chain(Clone)"));
		Play.Frames(58);
		Assert.Equal(1, Play.Count("sound_chain(Clone)"));
		Play.Frames(2);
		// With the button held, the second swing sound appears after frame 59 and by frame 61.
		Assert.Equal(2, Play.Count("sound_chain(Clone)"));
	}

	[Fact]
	public void the_machine_gun_spins_up_spends_ammo_and_holes_the_wall()
	{
		gg_s player = Armed(2, 100);
		gui_drawer_s gui = Play.Script<gui_drawer_s>("gui_drawer");
		Input.SetMouseButton(0, true);
		Play.Frames(1);
		// The first shot fires in the press frame: one round spent, one hole, a flare, smoke, a
		// wider sight and a recoil kick to rot_x.
		Assert.Equal(99, player.all_ammo[2]);
		Assert.Equal(1, Play.Count("hole1(Clone)"));
		Assert.Equal(1, Play.Count("flare_gun(Clone)"));
		Assert.Equal(1, Play.Count("gun_smoke(Clone)"));
		Assert.True(gui.sight_scale > 1.3f);
		Assert.NotEqual(180, player.rot_x);
		Play.Frames(1);
		Assert.Equal(1, Play.Count("smoke_up(Clone)"));
		var shots = new List<int>();
		for (int step = 2; step < 150; step++)
		{
			int before = player.all_ammo[2];
			Play.Frames(1);
			if (player.all_ammo[2] < before) shots.Add(step);
		}
		// Counting frames from the press, the next ammo drop comes at step 8. The gaps never grow
		// and end at 4 frames, so the gun spins up.
		Assert.Equal(8, shots[0]);
		Assert.Equal(4, shots[shots.Count - 1] - shots[shots.Count - 2]);
		Assert.True(shots.Zip(shots.Skip(1), (a, b) => b - a).SequenceEqual(shots.Zip(shots.Skip(1), (a, b) => b - a).OrderByDescending(d => d)));
	}

	[Fact]
	public void no_shot_without_ammo()
	{
		for (int weapon = 2; weapon <= 4; weapon++)
		{
			// Each weapon reloads the level through Armed, so the hole and rocket counts start
			// from zero.
			gg_s player = Armed(weapon, 0);
			Input.SetMouseButton(0, true);
			Play.Frames(60);
			Assert.Equal(0, player.all_ammo[weapon]);
			Assert.Equal(0, Play.Count("hole1(Clone)") + Play.Count("rocket(Clone)"));
		}
	}

	[Fact]
	public void the_shotgun_fires_ten_pellets_every_46_steps()
	{
		gg_s player = Armed(3, 5);
		Input.SetMouseButton(0, true);
		Play.Frames(1);
		Assert.Equal(4, player.all_ammo[3]);
		Assert.Equal(10, Play.Count("hole1(Clone)"));
		Assert.True(GameObject.Find("flare_gun(Clone)").transform.localScale.x >= 3);
		Play.Frames(45);
		Assert.Equal(4, player.all_ammo[3]);
		Play.Frames(1);
		// One press fires 10 pellet holes for one shell, then nothing for 45 frames; the 46th
		// frame fires again.
		Assert.Equal(3, player.all_ammo[3]);
	}

	[Fact]
	public void the_rocket_speeds_up_and_explodes_at_the_wall()
	{
		gg_s player = Armed(4, 3);
		Play.Click();
		Assert.Equal(2, player.all_ammo[4]);
		Transform rocket = GameObject.Find("rocket(Clone)").transform;
		Assert.Equal(1, Play.Count("launcher_flare(Clone)"));
		float z0 = rocket.position.z;
		Play.Frames(1);
		float z1 = rocket.position.z;
		Play.Frames(1);
		// The distance covered in the second frame exceeds the first, so the rocket accelerates.
		Assert.True(z0 - z1 < z1 - rocket.position.z);
		for (int i = 0; i < 40 && rocket != null; i++) Play.Frames(1);
		Assert.True(rocket == null);
		Assert.Equal(1, Play.Count("explosions(Clone)"));
		Assert.True(GameObject.Find("explosions(Clone)").transform.position.z < 36.5f);
		// It must be destroyed within 40 frames, leave one explosion before z 36.5 at the back
		// wall, and shake the player by more than 0.2.
		Assert.True(player.shake > 0.2f);
	}
}

/*
 * Drives level 1 as a user would: each test loads it fresh through Play.Level, holds keys or mouse
 * axes on Input, steps frames, then checks the player's position, hp, the GUI lines drawn and the
 * loaded level name. Input keeps a key or axis set until the test clears it, so every held key is
 * released or zeroed before the next phase. Frame counts in the asserts are part of the expected
 * timing.
 */
using UnityEngine;
using Xunit;

public class PlayerTests
{
	[Fact]
	public void keys_walk_the_player_stops_at_walls_and_after_letting_go_and_lands_after_a_jump()
	{
		gg_s player = Play.Level(1);
		Play.Frames(5);
		Input.SetKey("w", true);
		// Twenty-two frames of w carry the player to z of about 42.65, long enough for exactly one
		// step sound to spawn.
		Play.Frames(22);
		Assert.InRange(player.transform.position.z, 42.6f, 42.7f);
		Assert.Equal(1, Play.Count("sound_step(Clone)"));
		Input.SetKey("w", false);
		Input.SetKey("s", true);
		Input.SetKey("d", true);
		Vector3 before = player.transform.position;
		// Holding s and d for 10 frames moves 0.8 on each axis, which is 0.08 per frame per axis.
		Play.Frames(10);
		Assert.InRange(player.transform.position.x - before.x, 0.79f, 0.81f);
		Assert.InRange(before.z - player.transform.position.z, 0.79f, 0.81f);
		Input.SetKey("s", false);
		Input.SetKey("d", false);
		// The 50 frames let any leftover motion die out, so the next 10 frames must leave the
		// position exactly equal.
		Play.Frames(50);
		before = player.transform.position;
		Play.Frames(10);
		Assert.Equal(before, player.transform.position);
		Input.SetKey("d", true);
		Play.Frames(100);
		// One hundred frames of d push into the side wall, and x must end held at about 74.75.
		Assert.InRange(player.transform.position.x, 74.74f, 74.76f);
		Input.SetKey("d", false);
		Input.SetKey("space", true);
		Play.Frames(3);
		Input.SetKey("space", false);
		Play.Frames(10);
		// A 3-frame space press lifts the player above 0.8 within 10 frames. After 100 more frames
		// it must rest at 0.5 again with hp still 100.
		Assert.True(player.transform.position.y > 0.8f);
		Play.Frames(100);
		Assert.InRange(player.transform.position.y, 0.499f, 0.501f);
		Assert.Equal(100, player.hp);
		Input.SetAxis("Mouse X", 2);
		Play.Frames(1);
		// Mouse X set to 2 for one frame is expected to turn the player 10 degrees.
		Assert.InRange(player.transform.eulerAngles.y, 9.9f, 10.1f);
		// Turned, its box reaches into the wall, which still holds it.
		Input.SetAxis("Mouse X", 0);
		Input.SetKey("d", true);
		Play.Frames(30);
		// Holding d after the turn must leave x at the same 74.75 against the wall.
		Assert.InRange(player.transform.position.x, 74.74f, 74.76f);
	}

	[Fact]
	public void pitch_stays_within_60_and_the_player_is_put_back_below_5()
	{
		gg_s player = Play.Level(1);
		Play.Frames(5);
		Input.SetAxis("Mouse Y", -100);
		Play.Frames(1);
		// A large negative Mouse Y clamps pitch at +60 and a large positive one at -60, so the
		// sign is inverted.
		Assert.Equal(60, player.rot_y);
		Input.SetAxis("Mouse Y", 100);
		Play.Frames(1);
		Assert.Equal(-60, player.rot_y);
		// Placed at y 8, above the limit of 5, the player must be back between 2.9 and 5 after one
		// frame.
		player.transform.position = new Vector3(70, 8, 45);
		Play.Frames(1);
		Assert.InRange(player.transform.position.y, 2.9f, 5);
	}

	[Fact]
	public void without_ground_the_player_falls_and_below_minus_1_loses_5_hp_a_step()
	{
		gg_s player = Play.Level(1);
		Play.Frames(5);
		// At x 90 there is no ground, so 20 frames of falling take it below 0 with no hp lost yet.
		player.transform.position = new Vector3(90, 0.5f, 40);
		Play.Frames(20);
		Assert.True(player.transform.position.y < 0);
		Assert.Equal(100, player.hp);
		while (player.transform.position.y >= -1) Play.Frames(1);
		Play.Frames(1);
		Assert.Equal(95, player.hp);
		Play.Frames(2);
		Assert.Equal(85, player.hp);
	}

	[Fact]
	public void walking_over_pickups_earns_weapons_and_ammo()
	{
		gg_s player = Play.Level(1);
		Play.Frames(5);
		Transform aura = Play.Script<weapon_for_earned_s>("weapon2_for_earned").aura1.transform;
		Quaternion turned = aura.localRotation;
		Play.Frames(1);
		// The pickup's aura turns every frame, so its rotation differs after a single step.
		Assert.NotEqual(turned, aura.localRotation);
		Input.SetKey("w", true);
		Play.Frames(30);
		Assert.Equal(1, player.all_weapons_earned[2]);
		Assert.Equal(0, player.all_weapons_earned[3]);
		// Walking over the weapon 2 pickup earns it, selects it at once and removes the pickup
		// object.
		Assert.Equal(2, player.to_weapon);
		Assert.Null(GameObject.Find("weapon2_for_earned"));
		Assert.Equal(1, Play.Count("sound_ammo(Clone)"));
		Play.Frames(50);
		// After 80 frames of walking, weapons 2 to 4 are earned with ammo 100, 10 and 3, and the
		// last pickup leaves weapon 4 selected.
		Assert.Equal(new[] { 0, 1, 1, 1, 1 }, player.all_weapons_earned);
		Assert.Equal(new[] { 0, 0, 100, 10, 3 }, player.all_ammo);
		Assert.Equal(4, player.to_weapon);
		Assert.Null(GameObject.Find("weap4_ammo"));
	}

	[Fact]
	public void eleven_j_presses_give_god_mode()
	{
		gg_s player = Play.Level(1);
		Play.Frames(2);
		for (int i = 0; i < 10; i++) Play.Tap("j");
		player.hp = 50;
		Play.Frames(1);
		// Ten j taps change nothing yet: hp set to 50 must stay 50.
		Assert.Equal(50, player.hp);
		Play.Tap("j");
		// The eleventh tap restores hp to 100, earns every weapon and sets ammo to 666.
		Assert.Equal(100, player.hp);
		Assert.Equal(new[] { 0, 1, 1, 1, 1 }, player.all_weapons_earned);
		Assert.Equal(new[] { 0, 666, 666, 666, 666 }, player.all_ammo);
	}

	[Fact]
	public void escape_pauses_and_asks_n_goes_on_y_goes_to_the_menu()
	{
		Play.Level(1);
		Play.Frames(2);
		Play.Tap("escape");
		// Escape pauses at once by setting timeScale to 0, and the next frame draws the y/n
		// question.
		Assert.Equal(0, Time.timeScale);
		Play.Frames(1);
		Assert.Contains("label \"RETURN TO MENU? \\n y/n\" 0 0 1280 720", GUI.drawn);
		Play.Tap("n");
		Assert.Equal(1, Time.timeScale);
		Play.Tap("escape");
		// The first escape pauses and the second resumes, so timeScale ends at 1.
		Play.Tap("escape");
		Assert.Equal(1, Time.timeScale);
		Play.Tap("escape");
		Play.Tap("y");
		// y leaves the pause for the menu scene and restores timeScale to 1.
		Assert.Equal(1, Time.timeScale);
		Assert.Equal("menu", Application.loadedLevelName);
	}

	[Fact]
	public void death_shows_dead_then_the_prompt_and_r_restarts()
	{
		gg_s player = Play.Level(1);
		Play.Frames(2);
		player.hp = 0;
		Play.Frames(2);
		Assert.Equal(1, player.dead);
		Assert.Contains(GUI.drawn, l => l.StartsWith("label \"dead\""));
		Play.Frames(98);
		// Through the first 100 frames after hp is set to 0, only "dead" is drawn. The Enter
		// prompt appears on frame 101.
		Assert.DoesNotContain(GUI.drawn, l => l.StartsWith("label \"YOU ARE DEAD"));
		Play.Frames(1);
		Assert.Contains(GUI.drawn, l => l.StartsWith("label \"YOU ARE DEAD\\n\\n\\n press Enter"));
		Play.Tap("r");
		Assert.Equal("scene1", Application.loadedLevelName);
		Assert.Equal(100, Play.Script<gg_s>("gg").hp);
		// r reloads scene1 with full hp and an empty now_loading setting.
		Assert.Equal("", PlayerPrefs.GetString("now_loading"));
	}

	[Fact]
	public void escape_when_dead_goes_to_the_menu()
	{
		gg_s player = Play.Level(1);
		Play.Frames(2);
		player.hp = 0;
		Play.Frames(2);
		Play.Tap("escape");
		// Escape while dead loads the menu directly, with no pause question.
		Assert.Equal("menu", Application.loadedLevelName);
	}

	[Fact]
	public void the_portal_freezes_the_player_and_completes_the_level()
	{
		gg_s player = Play.Level(1);
		Play.Frames(5);
		Input.SetKey("a", true);
		int steps = 0;
		while (player.freeze == 0 && steps++ < 100) Play.Frames(1);
		Assert.Equal(1, player.freeze);
		Assert.InRange(player.transform.position.x, 66.74f, 66.76f);
		Play.Frames(1);
		Assert.Contains(GUI.drawn, l => l.StartsWith("label \"LEVEL COMPLETE\" 0 0"));
		Play.Frames(250);
		Assert.Contains(GUI.drawn, l => l.StartsWith("texture black_image 0 0 1280 720 a=0.5"));
		// After 250 frames the half-black fade is drawn but scene1 is still loaded; 60 more frames
		// load scene2.
		Assert.Equal("scene1", Application.loadedLevelName);
		Play.Frames(60);
		Assert.Equal("scene2", Application.loadedLevelName);
		Assert.Equal(2, Play.Script<gg_s>("gg").curr_cemetery);
	}
}

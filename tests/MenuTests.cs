/*
 * Tests the main menu, the options panel and the end screen through simulated mouse, key and touch
 * input, checking PlayerPrefs, the screen mode, the music and GUI.drawn. ClickOn moves the mouse
 * onto a button's rect and clicks it. OpenOptions loads the menu and clicks the options button,
 * and the tests then wait one frame for the panel. Drag presses a slider's knob, moves to a new x
 * and releases, one frame per step. All saves are read and written as strings, numbers included.
 */
using UnityEngine;
using Xunit;

public class MenuTests
{
	static void ClickOn(float x, float y, float width, float height)
	{
		Play.MouseOn(x, y, width, height);
		Play.Click();
	}

	static void OpenOptions()
	{
		Play.Load("menu");
		Play.Frames(2);
		options_s options = Play.Script<options_s>("base_buttons");
		ClickOn(options.x, options.y, options.width, options.height);
	}

	// Drags a slider's knob to the pixel x and lets go.
	static void Drag(float knobX, float y, float toX)
	{
		// The press lands 15 pixels into the knob and 30 below the slider's top, with y flipped
		// from GUI's top-down coordinates to Input's bottom-up ones. Only x changes during the
		// drag.
		Input.mousePosition = new Vector3(knobX + 15, Screen.height - (y + 30), 0);
		Input.SetMouseButton(0, true);
		Player.Frame();
		Input.mousePosition = new Vector3(toX, Input.mousePosition.y, 0);
		Player.Frame();
		Input.SetMouseButton(0, false);
		Player.Frame();
	}

	[Fact]
	public void menu_start_writes_defaults_plays_music_and_shows_credits()
	{
		Play.Load("menu");
		Screen.lockCursor = true;
		Play.Frames(2);
		// With no saves, the menu writes these defaults within two frames, and a resolution of 0.5
		// gives 1280 × 720.
		Assert.Equal("1", PlayerPrefs.GetString("music"));
		Assert.Equal("0.7", PlayerPrefs.GetString("sound"));
		Assert.Equal("0.5", PlayerPrefs.GetString("mouse"));
		Assert.Equal("0.5", PlayerPrefs.GetString("resolution"));
		Assert.Equal(1280, Screen.width);
		Assert.Equal(720, Screen.height);
		AudioSource music = GameObject.Find("defaulter").audio;
		Assert.True(music.isPlaying);
		Assert.Equal(1, music.volume);
		Assert.Contains(GUI.drawn, l => l.StartsWith("label \"MUSIC BY:"));
		Assert.NotNull(GameObject.Find("base_buttons"));
		// The menu unlocks a locked cursor.
		Assert.False(Screen.lockCursor);
	}

	[Fact]
	public void saved_settings_are_kept_and_each_resolution_step_sets_its_mode()
	{
		string[] modes = { "640x480", "720x480", "800x600", "1024x768", "1152x864", "1280x720", "1280x768", "1280x800", "1360x768", "1366x768", "1600x900" };
		for (int step = 0; step <= 10; step++)
		{
			Play.Fresh();
			// step / 10 − 0.04 saves a value just under each tenth: −0.04 for step 0, up to 0.96
			// for step 10. Step 5 saves 0.46 and expects 1280x720. The saved music volume of 0.3
			// is kept rather than replaced by the default.
			PlayerPrefs.SetString("resolution", (step / 10f - 0.04f).ToString());
			PlayerPrefs.SetString("music", "0.3");
			Player.LoadLevel("menu");
			Play.Frames(1);
			Assert.Equal(modes[step], Screen.width + "x" + Screen.height);
			Assert.Equal(0.3f, GameObject.Find("defaulter").audio.volume, 3);
		}
	}

	[Fact]
	public void ten_k_presses_or_f12_with_d_wipe_the_saves()
	{
		Play.Load("menu");
		Play.Frames(2);
		PlayerPrefs.SetString("cemetery", "2");
		// Nine k taps leave the saves in place. The tenth wipes them, so they read back as an
		// empty string.
		for (int i = 0; i < 9; i++) Play.Tap("k");
		Assert.Equal("2", PlayerPrefs.GetString("cemetery"));
		Play.Tap("k");
		Assert.Equal("", PlayerPrefs.GetString("cemetery"));

		PlayerPrefs.SetString("cemetery", "2");
		Play.Tap("f12");
		Assert.Equal("2", PlayerPrefs.GetString("cemetery"));
		Input.SetKey("d", true);
		// f12 alone keeps the saves, while f12 with d held wipes them.
		Play.Tap("f12");
		Assert.Equal("", PlayerPrefs.GetString("cemetery"));
	}

	[Fact]
	public void new_game_loads_scene1()
	{
		Play.Load("menu");
		Play.Frames(2);
		new_game_s button = Play.Script<new_game_s>("base_buttons");
		ClickOn(button.x, button.y, button.width, button.height);
		Assert.Equal("scene1", Application.loadedLevelName);
		Assert.Equal(new[] { 0, 1, 0, 0, 0 }, Play.Script<gg_s>("gg").all_weapons_earned);
	}

	[Fact]
	public void continue_loads_the_saved_cemetery_and_does_nothing_without_a_save()
	{
		Play.Load("menu");
		Play.Frames(2);
		continue_s button = Play.Script<continue_s>("base_buttons");
		ClickOn(button.x, button.y, button.width, button.height);
		Assert.Equal("menu", Application.loadedLevelName);
		Assert.Empty(Debug.errors);

		// A save from scene3's boss room, as its control point writes it.
		string[] save = { "x", "72", "y", "0.5", "z", "100", "room", "wall_set6", "cemetery", "3", "to_weapon", "4", "rot_x", "90",
			"weap1_earned", "1", "weap2_earned", "1", "weap3_earned", "0", "weap4_earned", "1", "ammo1", "0", "ammo2", "50", "ammo3", "0", "ammo4", "2" };
		// The array holds key and value pairs, so it is written two entries at a time.
		for (int i = 0; i < save.Length; i += 2) PlayerPrefs.SetString(save[i], save[i + 1]);
		ClickOn(button.x, button.y, button.width, button.height);
		Assert.Equal("scene3", Application.loadedLevelName);
		gg_s player = Play.Script<gg_s>("gg");
		Play.Frames(10);
		// now_loading is back to 0 ten frames after the saved level loads.
		Assert.Equal("0", PlayerPrefs.GetString("now_loading"));
		Assert.Equal(new Vector3(72, 0.5f, 100), player.transform.position);
		// weapN_earned and ammoN fill indices 1 to 4, and index 0 stays 0.
		Assert.Equal(new[] { 0, 1, 1, 0, 1 }, player.all_weapons_earned);
		Assert.Equal(new[] { 0, 0, 50, 0, 2 }, player.all_ammo);
		Assert.Equal(4, player.to_weapon);
		Assert.Equal(90, player.rot_x);
		// Of the wall sets checked, only the saved room, wall_set6, is kept.
		Assert.Null(GameObject.Find("wall_set1"));
		Assert.Null(GameObject.Find("wall_set2"));
		Assert.NotNull(GameObject.Find("wall_set6"));
	}

	[Fact]
	public void options_sliders_follow_the_mouse_and_close_saves_them()
	{
		OpenOptions();
		Play.Frames(1);
		Assert.Null(GameObject.Find("base_buttons"));
		music_slider_s music = Play.Script<music_slider_s>("music_slider");
		// The track is 270 pixels long from min_x + 15, so a drop at 0.4 of it sets 0.4. The music
		// plays at that volume at once, and the label shows the value in tenths, as 4.
		Drag(music.x, music.y, music.min_x + 15 + 270 * 0.4f);
		Assert.Equal(0.4f, music.value);
		Assert.Equal(0.4f, GameObject.Find("defaulter").audio.volume);
		Assert.Contains("label \"Music Volume: 4\" 490 78 300 50", GUI.drawn);
		sound_slider_s sound = Play.Script<sound_slider_s>("sound_slider");
		Drag(sound.x, sound.y, 0);
		mouse_slider_s mouse = Play.Script<mouse_slider_s>("mouse_slider");
		// Drags past either end clamp: sound goes to 0, and mouse goes to 1, shown as 10.
		Drag(mouse.x, mouse.y, 2000);
		resolution_slider_s resolution = Play.Script<resolution_slider_s>("resolution_slider");
		// 0.51 lands on the 1280 × 768 step, while 0.45 in the next test gives 1280 × 720.
		Drag(resolution.x, resolution.y, resolution.min_x + 15 + 270 * 0.51f);
		Assert.Contains(GUI.drawn, l => l.StartsWith("label \"Sound Volume: 0\""));
		Assert.Contains(GUI.drawn, l => l.StartsWith("label \"Mouse Sensitivity: 10\""));
		Assert.Contains(GUI.drawn, l => l.StartsWith("label \"Resolution: 1280 x 768\""));

		options_close_s close = Play.Script<options_close_s>("options_set(Clone)");
		ClickOn(close.x, close.y, close.width, close.height);
		// Close saves each value as a string, applies the resolution and destroys the panel. The
		// menu buttons come back a frame later.
		Assert.Equal("0.4", PlayerPrefs.GetString("music"));
		Assert.Equal("0", PlayerPrefs.GetString("sound"));
		Assert.Equal("1", PlayerPrefs.GetString("mouse"));
		Assert.Equal("0.51", PlayerPrefs.GetString("resolution"));
		Assert.Equal(768, Screen.height);
		Assert.Null(GameObject.Find("options_set(Clone)"));
		Play.Frames(1);
		Assert.NotNull(GameObject.Find("base_buttons"));
	}

	[Fact]
	public void close_keeps_the_resolution_when_its_step_is_unchanged()
	{
		OpenOptions();
		Play.Frames(1);
		resolution_slider_s resolution = Play.Script<resolution_slider_s>("resolution_slider");
		Drag(resolution.x, resolution.y, resolution.min_x + 15 + 270 * 0.45f);
		Assert.Contains(GUI.drawn, l => l.StartsWith("label \"Resolution: 1280 x 720\""));
		// The mode is changed by hand after the drag. Because 0.45 is on the same step as the
		// saved 0.5, close saves 0.45 but leaves the screen 800 wide.
		Screen.SetResolution(800, 600, false);
		options_close_s close = Play.Script<options_close_s>("options_set(Clone)");
		ClickOn(close.x, close.y, close.width, close.height);
		Assert.Equal("0.45", PlayerPrefs.GetString("resolution"));
		Assert.Equal(800, Screen.width);
	}

	[Fact]
	public void a_touch_drag_moves_a_slider_and_a_touch_closes_the_panel()
	{
		OpenOptions();
		Play.Frames(1);
		music_slider_s music = Play.Script<music_slider_s>("music_slider");
		Input.mousePosition = new Vector3(0, 0, 0);
		// A Moved touch drags the knob with no mouse press, while the mouse sits at 0, 0, away
		// from the knob.
		Input.touches.Add(new Touch { position = new Vector2(music.min_x + 15 + 270 * 0.2f, Screen.height - (music.y + 30)), phase = TouchPhase.Moved });
		Play.Frames(1);
		Assert.Equal(0.2f, music.value);
		// A Began touch on the close button closes the panel; the Exit button that comes back under it stays unpressed.
		options_close_s close = Play.Script<options_close_s>("options_set(Clone)");
		Input.touches.Clear();
		Input.touches.Add(new Touch { position = new Vector2(close.x + close.width / 2, Screen.height - (close.y + close.height / 2)), phase = TouchPhase.Began });
		Play.Frames(3);
		Assert.Null(GameObject.Find("options_set(Clone)"));
		Assert.NotNull(GameObject.Find("base_buttons"));
		Assert.False(Player.quit);
	}

	[Fact]
	public void exit_quits()
	{
		Play.Load("menu");
		Play.Frames(2);
		exit_s exit = Play.Script<exit_s>("base_buttons");
		ClickOn(exit.x, exit.y, exit.width, exit.height);
		Assert.True(Player.quit);
	}

	[Fact]
	public void end_screen_plays_shows_its_texts_and_escape_quits()
	{
		Play.Fresh();
		PlayerPrefs.SetString("music", "0.6");
		Player.LoadLevel("end_scene");
		Play.Frames(1);
		AudioSource music = GameObject.Find("close_game").audio;
		Assert.True(music.isPlaying);
		Assert.Equal(0.6f, music.volume, 3);
		// The end screen plays at the saved music volume of 0.6 and draws both labels over the
		// full screen.
		Assert.Contains("label \"Zexus is no more!\\n You save the world!\\n CONGRATULATION!\" 0 0 1280 720", GUI.drawn);
		Assert.Contains("label \"press ESC for close the game\" 0 0 1280 720", GUI.drawn);
		Assert.False(Player.quit);
		Play.Tap("escape");
		// Escape quits at once.
		Assert.True(Player.quit);
	}
}

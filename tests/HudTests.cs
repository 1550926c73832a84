/*
 * Tests what the in-game HUD draws and how its parts fade, reading GUI.drawn. There, each texture
 * is a line of name, x, y, width, height and alpha, and each label is a quoted text with its rect.
 * EffectTests times how long flares, smoke and bullet holes last. It also checks flare growth,
 * TimedObjectDestructor's detachChildren, torch flicker, grass the player passes without a
 * collision, and the arcs of fat shell fragments and worm rocks.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class HudTests
{
	/// <summary>
	/// Returns the first drawn line that begins with start, or null when there is none.
	/// </summary>
	static string Drawn(string start)
	{
		return GUI.drawn.FirstOrDefault(l => l.StartsWith(start));
	}

	[Fact]
	public void the_hud_fades_in_and_shows_hp_ammo_heart_sight_icon_and_fps()
	{
		gg_s player = Play.Level(1);
		gui_drawer_s gui = Play.Script<gui_drawer_s>("gui_drawer");
		Play.Frames(1);
		// On the first frame the black overlay covers all of 1280 × 720 at alpha 0.99. It is no
		// longer drawn 100 frames later.
		Assert.Equal("texture black_image 0 0 1280 720 a=0.99", Drawn("texture black_image"));
		Assert.Equal("label \"100\" 0 0 115 720", Drawn("label \"100\""));
		Assert.Equal("label \"0\" 0 0 1229 720", Drawn("label \"0\""));
		Assert.Equal("label \"fps:50\" 0 0 1280 720", Drawn("label \"fps"));
		Assert.Equal("texture weapon1_ico 1024 0 256 128 a=0.99", Drawn("texture weapon1_ico"));
		string heart = Drawn("texture heart ");
		Play.Frames(20);
		Assert.NotEqual(heart, Drawn("texture heart "));
		// The weapon icon fades by 0.20 over 20 frames, from 0.99 to 0.79. It keeps fading and is
		// gone 200 frames later.
		Assert.Equal("texture weapon1_ico 1024 0 256 128 a=0.79", Drawn("texture weapon1_ico"));
		Play.Frames(80);
		Assert.Null(Drawn("texture black_image"));
		Assert.True(float.Parse(Drawn("texture weapon1_ico").Split('=')[1]) < 0.79f);
		Play.Frames(100);
		Assert.Null(Drawn("texture weapon1_ico"));

		gui.sight_scale = 2;
		Play.Frames(1);
		// Sight scale 2 draws a 77-pixel sight at 601, 321, centred on 639.5, 359.5. After 100
		// frames it is back to 40 pixels at 620, 340, centred on the screen's 640, 360.
		Assert.Equal("texture sight 601 321 77 77 a=1.00", Drawn("texture sight"));
		Play.Frames(100);
		Assert.Equal("texture sight 620 340 40 40 a=1.00", Drawn("texture sight"));
	}

	[Fact]
	public void damage_flashes_blood_which_stays_red_at_30_hp_or_less()
	{
		gg_s player = Play.Level(1);
		Play.Frames(2);
		Assert.Null(Drawn("texture blood_screen"));
		player.hp = 80;
		Play.Frames(1);
		// A drop in hp shows the full blood overlay on the next frame, and the overlay clears
		// within 110 frames.
		Assert.Equal("texture blood_screen 0 0 1280 720 a=1.00", Drawn("texture blood_screen"));
		Assert.Equal("label \"80\" 0 0 115 720", Drawn("label \"80\""));
		Play.Frames(110);
		Assert.Null(Drawn("texture blood_screen"));
		player.hp = 30;
		Play.Frames(200);
		// At 30 hp the overlay does not clear; it settles at alpha 0.50.
		Assert.Equal("texture blood_screen 0 0 1280 720 a=0.50", Drawn("texture blood_screen"));
	}
}

public class EffectTests
{
	/// <summary>
	/// Counts collisions on its own object, to show that the grass never collides with the player.
	/// </summary>
	class Touched : MonoBehaviour
	{
		public int hits;
		void OnCollisionEnter(Collision c) { hits++; }
	}

	[Fact]
	public void flares_go_after_three_steps_and_holes_after_200_frames()
	{
		gg_s player = Play.Level(1);
		Play.Frames(2);
		// Weapons 2 and 4 are granted with 5 ammo each, set directly on the player.
		player.all_weapons_earned[2] = player.all_weapons_earned[4] = 1;
		player.all_ammo[2] = player.all_ammo[4] = 5;
		player.rot_x = 180;
		Play.Tap("2");
		Play.Frames(80);
		Play.Click();
		Assert.Equal(1, Play.Count("flare_gun(Clone)"));
		Play.Frames(2);
		// Two frames after the click the flare is gone and one smoke_up remains. gun_smoke is gone
		// 49 frames on, and the hole lasts until 2 + 47 + 149 = 198 frames and is gone one frame
		// later.
		Assert.Equal(0, Play.Count("flare_gun(Clone)"));
		Assert.Equal(1, Play.Count("smoke_up(Clone)"));
		Play.Frames(47);
		Assert.Equal(0, Play.Count("gun_smoke(Clone)"));
		Play.Frames(149);
		Assert.Equal(1, Play.Count("hole1(Clone)"));
		Play.Frames(1);
		Assert.Equal(0, Play.Count("hole1(Clone)"));

		Play.Tap("4");
		Play.Frames(80);
		Play.Click();
		Assert.Equal(1, Play.Count("launcher_flare(Clone)"));
		Play.Frames(2);
		Assert.Equal(0, Play.Count("launcher_flare(Clone)"));
	}

	[Fact]
	public void flare_grows_on_grow_and_a_timed_destructor_can_detach_children()
	{
		Play.Fresh();
		GameObject flare = new GameObject("flare");
		flare.AddComponent<flare_gun_s>();
		Play.Frames(1);
		float scale = flare.transform.localScale.x;
		flare.SendMessage("grow");
		// Each grow message adds 2 to the flare's x scale.
		Assert.Equal(scale + 2, flare.transform.localScale.x);

		GameObject smoke = new GameObject("smoke");
		GameObject puff = new GameObject("puff");
		puff.transform.parent = smoke.transform;
		TimedObjectDestructor timer = smoke.AddComponent<TimedObjectDestructor>();
		timer.detachChildren = true;
		Play.Frames(49);
		Assert.NotNull(GameObject.Find("smoke"));
		Play.Frames(1);
		// The destructor removes its object on the 50th frame. With detachChildren set, the child
		// survives with no parent.
		Assert.Null(GameObject.Find("smoke"));
		Assert.NotNull(GameObject.Find("puff"));
		Assert.Null(puff.transform.parent);
	}

	[Fact]
	public void torches_flicker_by_cemetery_and_ignore_collider_lets_the_player_through()
	{
		Play.Level(1);
		GameObject grass = GameObject.Find("grass"), box = GameObject.Find("box");
		Touched grassHits = grass.AddComponent<Touched>();
		Light torch = Play.Script<torch_s>("torch").my_light.light;
		Play.Frames(5);
		for (int i = 0; i < 20; i++)
		{
			Play.Frames(1);
			Assert.InRange(torch.intensity, 0.5f, 0.7f);
		}
		// In cemetery 1 the torch flickers between 0.5 and 0.7 and has range 15.
		Assert.Equal(15, torch.range);
		Input.SetKey("s", true);
		Play.Frames(20);
		Assert.True(Play.Script<gg_s>("gg").transform.position.z < 38);
		// Holding s walks the player back below z 38, and the grass records no collision.
		Assert.Equal(0, grassHits.hits);
	}

	[Fact]
	public void fat_shell_fragments_and_worm_rocks_arc_up_then_fall_away()
	{
		Play.Level(1);
		Play.Frames(1);
		control_point_s point = Play.Script<control_point_s>("control_point");
		GameObject exp = point.enemy_prefabs[6].GetComponent<fat_s>().shell.GetComponent<fat_shell_s>().exp;
		GameObject rock = point.enemy_prefabs[2].GetComponent<worm_s>().rock;
		foreach (GameObject prefab in new[] { exp, rock })
		{
			GameObject piece = (GameObject)Object.Instantiate(prefab, new Vector3(70, 1, 60), Quaternion.identity);
			// The fragment's my_camera is set by hand to the scene camera; the rock needs nothing
			// extra.
			if (prefab == exp) piece.GetComponent<fat_shell_exp_s>().my_camera = GameObject.Find("camera");
			float top = 1;
			int frames = 0;
			while (piece != null && frames++ < 300)
			{
				Play.Frames(1);
				if (piece != null) top = System.Math.Max(top, piece.transform.position.y);
			}
			// Each piece starts at y 1, must climb above 1.5 and must be destroyed within 300
			// frames.
			Assert.True(top > 1.5f);
			Assert.True(piece == null);
		}
	}
}

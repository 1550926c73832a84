/*
 * Tests smaller scripts on their own, most of them on hand-built GameObjects after Play.Fresh.
 * They cover blazing_s pausing and resuming, the Triangles mesh cache, the base_button layout
 * tool, the anim_test and ani_s animation helpers, the tilt slider, the spike trap and the older
 * weapon box. Printed swaps Console.Out for a StringWriter while an action runs, so a test can
 * assert on what a script prints.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ComponentTests
{
	[Fact]
	public void pause_stops_a_script_and_play_starts_it_again()
	{
		Play.Fresh();
		GameObject fire = new GameObject("fire");
		fire.AddComponent<Renderer>();
		fire.AddComponent<blazing_s>();
		Play.Frames(10);
		// blazing_s scrolls the material's texture offset along x, so the offset shows whether it
		// ran. The offset rises over 10 frames, holds through 10 paused frames and rises again
		// after play.
		float moved = fire.renderer.material.mainTextureOffset.x;
		Assert.True(moved > 0);
		fire.SendMessage("pause");
		Play.Frames(10);
		Assert.Equal(moved, fire.renderer.material.mainTextureOffset.x);
		fire.SendMessage("play");
		Play.Frames(10);
		Assert.True(fire.renderer.material.mainTextureOffset.x > moved);
	}

	[Fact]
	public void triangles_builds_meshes_of_three_vertices_a_triangle_and_reuses_them()
	{
		// Cleanup runs first because Triangles keeps its meshes in the static meshes field across
		// tests.
		Triangles.Cleanup();
		// The 250 × 200 = 50000 triangles are split at 21666 triangles per mesh, each triangle
		// with three vertices of its own. That gives two full meshes of 64998 vertices and a third
		// of 50000 − 43332 = 6668 triangles, which is 20004 indices.
		Mesh[] meshes = Triangles.GetMeshes(250, 200);
		Assert.Equal(3, meshes.Length);
		Assert.Equal(21666 * 3, meshes[0].vertices.Length);
		Assert.Equal((50000 - 2 * 21666) * 3, meshes[2].triangles.Length);
		// A repeat call with the same grid returns the cached array itself.
		Assert.Same(meshes, Triangles.GetMeshes(250, 200));
		// The same count on another grid lays out other UVs.
		Assert.NotSame(meshes, Triangles.GetMeshes(200, 250));
		Assert.NotSame(meshes, Triangles.GetMeshes(10, 10));
		Mesh[] small = Triangles.meshes;
		Triangles.Cleanup();
		Assert.Null(Triangles.meshes);
		// Cleanup destroys the meshes as well as clearing the field, so each entry of the old
		// array compares equal to null.
		Assert.True(small.All(m => m == null));
	}
}

public class ToolTests
{
	static string Printed(System.Action act)
	{
		var old = System.Console.Out;
		var text = new System.IO.StringWriter();
		System.Console.SetOut(text);
		// Console.Out is restored in finally, so later output is not lost into the StringWriter,
		// even when act throws.
		try { act(); } finally { System.Console.SetOut(old); }
		return text.ToString();
	}

	[Fact]
	public void arrows_move_and_ctrl_arrows_resize_the_button_and_space_prints_its_layout()
	{
		Play.Fresh();
		GameObject g = new GameObject("button");
		Scenes.Add<base_button>(g);
		// Its rect is centred on the screen: a click in the middle presses it.
		Input.mousePosition = new Vector3(640, 360, 0);
		Assert.Contains("!!!", Printed(Play.Click));
		// Right and down are held for 50 frames to move the button, then left ctrl is added for
		// 100 frames to resize it. The final rect, 128 72 256 144, is 0.1 and 0.2 of the 1280 ×
		// 720 screen.
		Input.SetKey("right", true);
		Input.SetKey("down", true);
		Play.Frames(50);
		Input.SetKey("left ctrl", true);
		Play.Frames(100);
		Input.SetKey("left ctrl", false);
		Input.SetKey("right", false);
		Input.SetKey("down", false);
		Play.Frames(1);
		Assert.Equal("texture button_image 128 72 256 144 a=1.00", GUI.drawn.Single());
		string code = Printed(() => Play.Tap("space"));
		// Space prints the rect as C# assignments in screen fractions. Float arithmetic may print
		// 0.1 as 0.0999…, so the pattern accepts either form.
		Assert.Matches(@"^x=Screen\.width\*0\.(1|0999)\d*;\ny=Screen\.height\*0\.(1|0999)\d*;\nwidth=Screen\.width\*0\.(2|1999)\d*;\nheight=Screen\.height\*0\.(2|1999)\d*;", code);
	}

	[Fact]
	public void anim_test_crossfades_on_1_and_2_and_ani_s_plays_its_clip()
	{
		Play.Fresh();
		GameObject g = new GameObject("model");
		Animation anim = g.AddComponent<Animation>();
		anim.clip = new AnimationClip { name = "stand" };
		Scenes.Add<anim_test>(g);
		Scenes.Add<ani_s>(g);
		Play.Frames(1);
		// ani_s starts the default clip, stand, on the first frame. Tapping 1 or 2 crossfades to
		// anim1 or anim2, and the later one replaces the earlier.
		Assert.True(anim.IsPlaying("stand"));
		Play.Tap("1");
		Assert.True(anim.IsPlaying("anim1"));
		Play.Tap("2");
		Assert.True(anim.IsPlaying("anim2"));
		Assert.False(anim.IsPlaying("anim1"));
	}

	[Fact]
	public void the_tilt_slider_starts_from_the_save_follows_a_drag_and_prints_its_value()
	{
		Play.Fresh();
		slider_s first = Scenes.Add<slider_s>(new GameObject("slider"));
		// With no saved sens_value, the first slider prints 0.5 on its first frame.
		Assert.Equal("0.5", Printed(() => Play.Frames(1)).Trim());
		PlayerPrefs.SetString("sens_value", "0.25");
		slider_s slider = Scenes.Add<slider_s>(new GameObject("slider2"));
		Play.Frames(1);
		// The knob travels max_x − 30 − min_x pixels, so a saved 0.25 puts x a quarter of the way
		// along from min_x.
		Assert.Equal(slider.min_x + (slider.max_x - 30 - slider.min_x) * 0.25f, slider.x, 3);
		// The press lands 15 pixels into the knob and 30 below its top, with y flipped to Input's
		// bottom-up coordinates. Dragging 100 past max_x clamps the value at 1, and that value is
		// printed.
		Input.mousePosition = new Vector3(slider.x + 15, Screen.height - (slider.y + 30), 0);
		Input.SetMouseButton(0, true);
		Play.Frames(1);
		Input.mousePosition = new Vector3(slider.max_x + 100, Input.mousePosition.y, 0);
		string printed = Printed(() => Play.Frames(1));
		Assert.Equal(1, slider.value);
		Assert.EndsWith("1", printed.Trim());
	}

	[Fact]
	public void the_spike_hurts_a_clown_carries_a_doll_part_and_pins_it_to_a_wall()
	{
		Play.Level(1);
		Play.Frames(10);
		GameObject clown = EnemyTests.Spawn(0, 70, 62);
		Play.Frames(1);
		// The clown's script is disabled after one frame, so the clown stays at z 62. That is
		// between the spike at z 59 and the doll part at z 66.
		clown.GetComponent<clown_s>().enabled = false;
		clown.transform.position = new Vector3(70, 0.76f, 62);
		GameObject part = Scenes.Block("Bone02", null, 70, 1, 66, 0.4f, 0.4f, 0.4f);
		part.tag = "doll_part";
		// The wall's near face is at z 70 − 0.25 = 69.75, which is where the pinned part ends up.
		Scenes.Block("stone", null, 70, 1, 70, 4, 4, 0.5f).tag = "wall";
		GameObject spike = new GameObject("spike");
		spike.transform.position = new Vector3(70, 1, 59);
		spike_s script = spike.AddComponent<spike_s>();
		script.my_spike = Scenes.Block("tip", spike, 0, 0, 0, 0.1f, 0.1f, 0.1f);
		// The tip's collider is off. The tip is hidden on the first frame and shown 60 frames
		// later.
		script.my_spike.GetComponent<BoxCollider>().enabled = false;
		Play.Frames(1);
		Assert.False(script.my_spike.renderer.enabled);
		Play.Frames(60);
		Assert.True(script.my_spike.renderer.enabled);
		Assert.Equal(0, EnemyTests.Hp(clown));
		Assert.Equal("spiked", part.name);
		Assert.Equal(spike.transform, part.transform.parent);
		Assert.InRange(part.transform.position.z, 69.7f, 69.8f);
		float z = spike.transform.position.z;
		Play.Frames(5);
		// Once the part is pinned, the spike stops moving.
		Assert.Equal(z, spike.transform.position.z);
	}

	[Fact]
	public void the_older_weapon_box_lowers_raises_and_sways_the_hand()
	{
		Play.Fresh();
		GameObject box = new GameObject("box");
		box.transform.localPosition = new Vector3(0, -0.2f, 0);
		GameObject hand = new GameObject("hand");
		hand.transform.parent = box.transform;
		GameObject mesh = new GameObject("hand_mesh");
		mesh.transform.parent = hand.transform;
		weapon_anim_base anim = box.AddComponent<weapon_anim_base>();
		anim.hand = hand;
		anim.hand_mesh = mesh;
		anim.y_mode = "down";
		// With y_mode down, the box drops from −0.2 to below −0.5 within 40 frames, in_down is set
		// and the hand moves off its origin. With up, the box rises above −0.3 within 60 frames
		// and in_down is cleared.
		Play.Frames(40);
		Assert.Equal(1, anim.in_down);
		Assert.True(box.transform.localPosition.y < -0.5f);
		Assert.NotEqual(Vector3.zero, hand.transform.localPosition);
		anim.y_mode = "up";
		Play.Frames(60);
		Assert.Equal(0, anim.in_down);
		Assert.True(box.transform.localPosition.y > -0.3f);
	}
}

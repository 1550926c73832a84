// The host's part: the game levels scene1, scene2 and scene3 (one builder, cemetery 1, 2 and 3).
// The way runs along +z at x 70: the start "wall_set1" (z 35..50), the first room "wall_set2"
// (z 50..80) and the boss room (z 80..135, around (70, 0, 113)).
using System.Reflection;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Indexed by the cemetery number that Setup passes, 1 to 3, so cemetery 1 builds its boss room
	/// as "wall_set7", cemetery 2 as "wall_set8" and cemetery 3 as "wall_set6". Slot 0 only shifts
	/// the others into place, and Level never reads it.
	/// </summary>
	static readonly string[] bossRooms = { "", "wall_set7", "wall_set8", "wall_set6" };

	// A box: scaled to size, with a BoxCollider of size 1 and a Renderer.
	public static GameObject Block(string name, GameObject parent, float x, float y, float z, float sx, float sy, float sz)
	{
		GameObject g = Obj(name, parent, x, y, z);
		g.transform.localScale = new Vector3(sx, sy, sz);
		// The collider keeps its default size of one, so its world extent comes from the scale set
		// above. For example, the floor "Plane", scaled 20 by 1 by 100 at (70, -0.5, 85), covers x
		// 60..80 and z 35..135, with its top at y 0.
		Add<BoxCollider>(g);
		Add<Renderer>(g);
		return g;
	}

	static GameObject Wall(string name, GameObject parent, float x, float y, float z, float sx, float sy, float sz)
	{
		GameObject g = Block(name, parent, x, y, z, sx, sy, sz);
		g.tag = "wall";
		// Layer 8 is the one Setup names "wall". The tag and layer are set after Block, so every
		// wall is also an ordinary box with a collider and a Renderer.
		g.layer = 8;
		return g;
	}

	// A prefab with one script (or none) and a Renderer.
	static GameObject Prefab<T>(string name) where T : Component
	{
		GameObject g = Player.Prefab(name);
		Add<Renderer>(g);
		// A Renderer is always added above, so passing Renderer as T gives an object with no
		// script rather than a second Renderer; Effect relies on this.
		if (typeof(T) != typeof(Renderer)) Add<T>(g);
		return g;
	}

	// An effect that goes after a second.
	static GameObject Effect(string name)
	{
		GameObject g = Prefab<Renderer>(name);
		Add<TimedObjectDestructor>(g).timeOut = 1;
		return g;
	}

	/// <summary>
	/// Makes a prefab with only an AudioSource and no Renderer. Because Add fills empty clip
	/// fields, the source's clip is a blank clip named "clip".
	/// </summary>
	static GameObject Sound(string name)
	{
		GameObject g = Player.Prefab(name);
		Add<AudioSource>(g);
		return g;
	}

	static GameObject Mesh(GameObject parent, string name = "mesh")
	{
		GameObject g = Obj(name, parent);
		Add<Renderer>(g);
		return g;
	}

	/// <summary>
	/// Needs at least one clip name, since clips[0] becomes the default clip. Setting clip also
	/// registers a state under that name, and the loop then replaces it with a fresh clip of the
	/// same name. As a result, each name given ends up as exactly one state that can be played by
	/// name.
	/// </summary>
	static Animation Animated(GameObject g, params string[] clips)
	{
		Animation a = Add<Animation>(g);
		a.clip = new AnimationClip { name = clips[0] };
		foreach (string c in clips) a.AddClip(new AnimationClip { name = c }, c);
		return a;
	}

	/// <summary>
	/// Builds scene1, scene2 or scene3 for cemetery 1, 2 or 3, in a fixed order: the player and its
	/// prefabs, the HUD, the floor and start room, the seven monster prefabs, then the first room,
	/// the boss room and the bosses. The enemies array is complete before the first room's control
	/// point stores it. The boss-room prefab handed to that point is built by the inner BossRoom
	/// call before ControlPoint runs. BossRoom therefore runs twice per level, once as that prefab
	/// and once in the scene, and each run builds its own control point and bosses.
	/// </summary>
	static void Level(int cemetery)
	{
		// The player, the camera and the weapon box with its four weapons.
		GameObject gg = Obj("gg", null, 70, 0.5f, 40);
		gg_s player = Add<gg_s>(gg);
		Add<Rigidbody>(gg);
		BoxCollider body = Add<BoxCollider>(gg);
		// The box is 2 high with its centre lifted 0.5, so with the player at y 0.5 it spans y 0
		// to 2, standing on the floor's top at y 0.
		body.size = new Vector3(1, 2, 1);
		body.center = new Vector3(0, 0.5f, 0);
		player.curr_cemetery = cemetery;
		player.sound_enabled = 1;
		player.rot_x = 0;
		GameObject camera = Obj("camera", null, 70, 1.5f, 40);
		Add<Camera>(camera);
		Add<Camera>(Obj("camera2", null, 70, 1.5f, 40));
		// The weapon box is a child of the camera, lowered by 0.2, so it moves and turns with it.
		// Each weapon sits under its own holder (weapon1 to weapon4), 0.3 to the right of and 0.5
		// ahead of the box.
		GameObject box = Obj("weapon_box", camera, 0, -0.2f, 0);
		weapon_anim_s anim = Add<weapon_anim_s>(box);
		GameObject weapon1 = Obj("weapon1", box), weapon2 = Obj("weapon2", box), weapon3 = Obj("weapon3", box), weapon4 = Obj("weapon4", box);
		anim.hand = Obj("hand", weapon1, 0.3f, 0, 0.5f);
		anim.hand_mesh = Mesh(anim.hand, "hand_mesh");
		Animated(anim.hand_mesh, "whip");
		anim.machinegun = Obj("machinegun", weapon2, 0.3f, 0, 0.5f);
		anim.machinegun_mesh = Mesh(anim.machinegun, "machinegun_mesh");
		Mesh(anim.machinegun, "muzzle");
		anim.shotgun = Obj("shotgun", weapon3, 0.3f, 0, 0.5f);
		anim.shotgun_mesh = Mesh(anim.shotgun, "shotgun_mesh");
		anim.cannon = Obj("cannon", weapon4, 0.3f, 0, 0.5f);
		anim.cannon_mesh = Mesh(anim.cannon, "cannon_mesh");
		// The six fire points are children of the box itself, not of any weapon holder. They all
		// sit at (0.3, 0, 1.2), 0.7 ahead of the guns.
		foreach (string name in new[] { "machinegun_point", "weapon2_point", "weapon3_point1", "weapon3_point2", "weapon4_point", "shotgun_point" })
			Obj(name, box, 0.3f, 0, 1.2f);

		// Each Effect, Prefab and Sound call makes a new prefab, so names repeat across holders:
		// the rocket, boss 1 and boss 3 each get their own "explosions" and "sound_exp".
		player.blood_ef = Effect("blood_ef");
		player.gun_smoke = Effect("gun_smoke");
		player.gun_smoke2 = Effect("gun_smoke2");
		player.flare_gun = Prefab<flare_gun_s>("flare_gun");
		player.launcher_flare = Prefab<beryl_flare_s>("launcher_flare");
		player.launcher_flare2 = Prefab<flare_gun_s>("launcher_flare2");
		GameObject hole = Prefab<hole1_s>("hole1");
		// The hole's script is added inside Prefab, so it is fetched back with GetComponent to set
		// its smoke effect. The rocket's script below is handled the same way.
		hole.GetComponent<hole1_s>().smoke_up = Effect("smoke_up");
		player.hole1 = hole;
		GameObject rocket = Prefab<rocket_s>("rocket");
		rocket_s rocketScript = rocket.GetComponent<rocket_s>();
		rocketScript.rocket_flare = Prefab<flare_gun_s>("rocket_flare");
		rocketScript.exp = Effect("explosions");
		rocketScript.sound_exp = Sound("sound_exp");
		player.rocket = rocket;
		player.sound_bullet2 = Sound("sound_bullet2");
		player.sound_ammo = Sound("sound_ammo");
		player.sound_rocket = Sound("sound_rocket");
		player.sound_shotgun = Sound("sound_shotgun");
		player.sound_chain = Sound("sound_chain");
		player.sound_step = Sound("sound_step");

		// The HUD.
		GameObject gui = Obj("gui_drawer");
		gui_drawer_s drawer = Add<gui_drawer_s>(gui);
		Add<AudioSource>(gui);
		// to_scene is the next cemetery's number: 2 from scene1, 3 from scene2 and 4 from scene3.
		drawer.to_scene = cemetery + 1;
		GameObject music = Obj("background_music");
		Add<AudioSource>(music);
		drawer.background_music = music;
		Add<fps_s>(Obj("fps"));

		// The floor under every room, and the start with its pickups.
		Block("Plane", null, 70, -0.5f, 85, 20, 1, 100);
		// The start room spans z 35..50, so it is centred at z 42.5, and its parts below are
		// placed relative to that centre.
		GameObject start = Room("wall_set1", 35, 50, false);
		// Local z -7.5 puts this wall at world z 35, closing the start room's back end. Placed at
		// y 4 and 8 high, it stands from the floor at 0 up to 8, and it is 10 wide between the
		// side walls.
		Wall("wall", start, 0, 4, -7.5f, 10, 8, 0.5f);
		for (int i = 2; i <= 4; i++)
		{
			// For i = 2, 3 and 4, the pickups sit at local z 1.5, 3.5 and 5.5 (world 44, 46, 48).
			// Each weapon's ammo sits one unit further on, at 2.5, 4.5 and 6.5 (world 45, 47, 49),
			// all before the start room ends at z 50. Weapon 1 gets neither a pickup nor ammo.
			GameObject weapon = Block("weapon" + i + "_for_earned", start, 0, 0.5f, 2 * i - 2.5f, 1, 1, 1);
			weapon_for_earned_s pickup = Add<weapon_for_earned_s>(weapon);
			pickup.aura1 = Mesh(weapon, "aura1");
			pickup.aura2 = Mesh(weapon, "aura2");
			pickup.mesh = Mesh(weapon);
			GameObject ammo = Block("weap" + i + "_ammo", start, 0, 0.5f, 2 * i - 1.5f, 1, 1, 1);
			Add<ammo_s>(ammo).aura = Mesh(ammo, "aura");
		}
		if (cemetery == 1)
		{
			// Cemetery 1's extras have no room as parent, so their coordinates are world
			// coordinates.
			GameObject portal = Block("portal", null, 66, 1, 40, 0.5f, 2, 2);
			GameObject portalLight = Obj("portal_light", portal);
			Add<Light>(portalLight);
			Add<portal_s>(portal).my_light = portalLight;
			GameObject torch = Obj("torch", null, 62, 2, 45);
			GameObject torchLight = Obj("torch_light", torch);
			Add<Light>(torchLight);
			Add<torch_s>(torch).my_light = torchLight;
			Add<blazing_s>(Block("fire", null, 62, 0.5f, 48, 0.5f, 1, 0.5f));
			Add<box_s>(Block("box", null, 62, 0.5f, 52, 1, 1, 1));
			Add<ignore_collider_s>(Block("grass", null, 70, 0.5f, 38, 1, 1, 1));
			GameObject banner = Obj("banner", null, 62, 3, 38);
			Animated(banner, "wave");
			Add<ani_s>(banner);
		}

		// The monsters, one slot a kind, and the rooms they guard.
		GameObject[] enemies = new GameObject[7];
		// The seven slots match the seven-slot counts that ControlPoint allocates. The worm alone
		// has no doll, so Enemy sets its doll field to null, while the clown's doll names no part,
		// so the doll's root takes the collider and Rigidbody.
		enemies[0] = Enemy<clown_s>("clown", Doll<clown_doll_s>("clown_doll", null));
		enemies[1] = Enemy<obor_s>("obor", Doll<obor_doll_s>("obor_doll", "Bip01 Spine1"));
		enemies[2] = Enemy<worm_s>("worm", null);
		enemies[3] = Enemy<midget_s>("midget", Doll<midget_doll_s>("midget_doll", "Bone02"));
		// Lifts the midget's body box by 0.3; Enemy had left its centre at zero.
		enemies[3].GetComponent<BoxCollider>().center = new Vector3(0, 0.3f, 0);
		enemies[4] = Enemy<thrower_s>("thrower", Doll<thrower_doll_s>("thrower_doll", "Bone02"));
		enemies[5] = Enemy<zombie_s>("zombie", Doll<zombie_doll_s>("zombie_doll", "Bone19"));
		enemies[6] = Enemy<fat_s>("fat", Doll<fat_doll_s>("fat_doll", "Spine3"));
		worm_s worm = enemies[2].GetComponent<worm_s>();
		worm.worm_box = Obj("worm_box", enemies[2]);
		worm.ef = Effect("ef");
		worm.worm_ef2 = Effect("worm_ef2");
		worm.rock = Prefab<worm_rock_s>("rock");
		worm.rock.GetComponent<worm_rock_s>().mesh = Mesh(worm.rock);
		worm.end = Prefab<worm_end_s>("worm_end");
		// The chained assignment stores the same mesh both in worm_end_s.mesh and in the local
		// end, which then gets an "idle" clip.
		GameObject end = worm.end.GetComponent<worm_end_s>().mesh = Mesh(worm.end);
		Animated(end, "idle");
		// The thrower and the fat each get a child "shot_point", 1.5 up and 0.6 ahead of their
		// origin.
		Obj("shot_point", enemies[4], 0, 1.5f, 0.6f);
		Obj("shot_point", enemies[6], 0, 1.5f, 0.6f);
		enemies[4].GetComponent<thrower_s>().shell = Prefab<thrower_shell_s>("thrower_shell");
		fat_s fat = enemies[6].GetComponent<fat_s>();
		fat.anim_attack.wrapMode = WrapMode.Loop;
		fat.fat_ef = Obj("fat_ef", enemies[6]);
		Add<ParticleEmitter>(fat.fat_ef);
		fat.shell = Prefab<fat_shell_s>("fat_shell");
		fat.shell.GetComponent<fat_shell_s>().mesh = Mesh(fat.shell);
		fat.shell.GetComponent<fat_shell_s>().exp = Prefab<fat_shell_exp_s>("fat_shell_exp");
		// The first room spans z 50..80 and is centred at z 65. Its control point names the start
		// room as the room before it.
		GameObject first = Room("wall_set2", 50, 80, false);
		Add<wall_set_s>(first);
		control_point_s point = ControlPoint(first, cemetery, enemies, "wall_set1", BossRoom(cemetery, true, enemies));
		for (int i = 0; i < 7; i++)
		{
			// Only the first room's point gets these counts, 3 and 2 for each of the seven kinds.
			// The boss room's point keeps the zeros that ControlPoint allocated.
			point.enemy_need[i] = 3;
			point.enemy_max[i] = 2;
		}
		// Local z 12 puts both respawn points at world z 77, near the far end, three units either
		// side of the middle.
		ResPoint(first, -3, 12);
		ResPoint(first, 3, 12);
		// Local z -12 and a length of 4 place the bridge at world z 51..55, at the room's near
		// end. It is 0.1 thick at y -0.05, so its top is level with the floor at 0.
		Block("bridge", first, 0, -0.05f, -12, 2, 0.1f, 4).tag = "bridge";
		// The grave sits at world (74.75, 0.5, 70).
		Block("grave", first, 4.75f, 0.5f, 5, 1, 1, 0.3f).tag = "ignore_doll";
		BossRoom(cemetery, false, enemies);
		// Cemetery 1's boss is a fixed part of the level. Bosses instead hands boss 2 and boss 3
		// to the boss room's control point, and gives cemetery 1's point no boss.
		if (cemetery == 1) Boss1();
		if (cemetery == 3)
		{
			Obj("boss3_bullet_point", null, 70, 1, 122);
			// The twelve explosion points run along x 65..76 at z 128, one unit apart. The three
			// fires below stand at x 66, 70 and 74, at z 132.
			for (int i = 1; i <= 12; i++) Obj("exp_point" + i, null, 64 + i, 2, 128);
			// Mesh with no parent leaves the fire at the origin, so its position is set
			// afterwards.
			for (int i = 1; i <= 3; i++) Mesh(null, "fire" + i).transform.position = new Vector3(62 + 4 * i, 0.5f, 132);
			Add<boss3_eart_ef_s>(Obj("earth_ef", null, 70, 0.5f, 125));
		}
	}

	// Boss 1: a platform that turns, rises and fires shells, hurt through its two colliders.
	static void Boss1()
	{
		// The platform's root stands at world (70, 0, 125), inside the boss room that spans z
		// 80..135.
		GameObject root = Obj("boss1_platform", null, 70, 0, 125);
		boss1_s boss = Add<boss1_s>(root);
		// Placed in the platform's own frame, whose local z boss1_s pitches up: the head on top,
		// the colliders standing on the floor once the platform has risen to 0.3.
		boss.platform = Obj("platform", root, 0, -0.5f, 0);
		Mesh(boss.platform, "boss1_head").transform.localPosition = new Vector3(0, 0, 3.5f);
		for (int i = 1; i <= 2; i++)
		{
			// Collider 1 goes to local x -1 and collider 2 to +1, each 2 wide, so together they
			// span x -2..2 of the platform. The tag is set here because Block sets none.
			GameObject part = Block("boss1_collider" + i, boss.platform, i == 1 ? -1 : 1, 0, 1.2f, 2, 2, 3);
			part.tag = "enemy";
			Add<boss1_collider_s>(part);
		}
		boss.end = Prefab<boss1_end_s>("boss1_end");
		// The prefab is placed directly at world (70, 3, 125), above the platform's root, and gets
		// a Rigidbody besides its script.
		boss.end.transform.position = new Vector3(70, 3, 125);
		Add<Rigidbody>(boss.end);
		boss.end.GetComponent<boss1_end_s>().exp = Effect("explosions");
		boss.shell = Prefab<boss1_shell_s>("boss1_shell");
		boss.sound_exp = Sound("sound_exp");
	}

	// Boss 2 and boss 3, which their boss room's control point brings.
	static void Bosses(control_point_s point, int cemetery)
	{
		// Cemetery 2's boss is built as a monster, so it gets Enemy's tag, body box and clips. Its
		// doll is a bare prefab with a Renderer and script but none of the parts that Doll adds.
		// Cemetery 1 passes neither check and gets nothing here.
		if (cemetery == 2) point.boss2 = Enemy<boss2_s>("boss2", Prefab<boss2_doll_s>("boss2_doll"));
		if (cemetery == 3)
		{
			point.boss3 = Prefab<boss3_s>("boss3");
			point.boss3.transform.position = new Vector3(70, 0, 125);
			// The boss's box is 6 by 20 by 6 around its origin, so with the boss at y 0 it reaches
			// from y -10 up to 10.
			Add<BoxCollider>(point.boss3).size = new Vector3(6, 20, 6);
			boss3_s boss = point.boss3.GetComponent<boss3_s>();
			boss.bullet = Prefab<boss3_bullet_s>("boss3_bullet");
			boss.exp = Effect("explosions");
			boss.sound_exp = Sound("sound_exp");
		}
	}

	// The boss room: in the level, and as the prefab that the first room's control point brings.
	static GameObject BossRoom(int cemetery, bool prefab, GameObject[] enemies)
	{
		// Boss rooms span z 80..135, so they are centred at z 107.5 and 55 long. This is the
		// length that ControlPoint's half length of 27.5 fits.
		GameObject room = Room(bossRooms[cemetery], 80, 135, prefab);
		Add<wall_set_s>(room);
		control_point_s point = ControlPoint(room, cemetery, enemies, "wall_set2", null);
		// Moves the point from the room's centre, where ControlPoint put it, to local z -20 (world
		// z 87.5), near the room's entrance.
		point.transform.localPosition = new Vector3(-4.5f, 0.3f, -20);
		// Replaces the next_gate that ControlPoint made with this "back_gate" at local z 27.5, the
		// room's far end at world z 135. The earlier "next_gate" wall at local z 27 stays in the
		// room, but the point no longer refers to it.
		point.next_gate = Wall("back_gate", room, 0, 4, 27.5f, 10, 8, 0.5f);
		// The room's one respawn point is at local z 20, which is world z 127.5.
		ResPoint(room, 0, 20);
		Bosses(point, cemetery);
		if (cemetery == 2)
		{
			// Cemetery 2's boss room gets an extra ammo pickup for weapon 4 at world (70.4, 0.5,
			// 113.2).
			GameObject ammo = Block("weap4_ammo", room, 0.4f, 0.5f, 5.7f, 1, 1, 1);
			Add<ammo_s>(ammo).aura = Mesh(ammo, "aura");
		}
		return room;
	}

	static control_point_s ControlPoint(GameObject room, int cemetery, GameObject[] enemies, string preRoom, GameObject nextRoom)
	{
		// Its forward rays run across the room, a tripwire the player walks through.
		GameObject cp = Obj("control_point", room, -4.5f, 0.3f, 0);
		// Euler(0, 90, 0) turns the point's forward from +z to +x. Placed at local x -4.5, beside
		// the left side wall at -5.5, it faces across the room towards the right wall.
		cp.transform.localRotation = Quaternion.Euler(0, 90, 0);
		control_point_s point = Add<control_point_s>(cp);
		point.lower_ef = Obj("lower_ef", cp);
		point.lower_ef2 = Obj("lower_ef2", cp);
		point.cross = Obj("cross", cp);
		point.particle = Obj("particle", cp);
		point.create_ef = Effect("create_ef");
		point.sound_create = Sound("sound_create");
		point.sound_growl = Sound("sound_growl");
		// half is half the room's length: 15 for "wall_set2" (z 50..80), and 27.5 for every other
		// room, which matches the 55-long boss rooms.
		float half = room.name == "wall_set2" ? 15 : 27.5f;
		// Each gate sits half a unit inside its end of the room; in the first room, for example,
		// the pre_gate is at world z 50.5 and the next_gate at 79.5. At y -4, the 8-high pre_gate
		// lies wholly below the floor (y -8..0), while the next_gate at y 4 blocks the way.
		// gate_close and gate_open hold these two heights.
		point.pre_gate = Wall("pre_gate", room, 0, -4, 0.5f - half, 10, 8, 0.5f);
		point.gate_close = 4;
		point.next_gate = Wall("next_gate", room, 0, 4, half - 0.5f, 10, 8, 0.5f);
		point.gate_open = -4;
		point.pre_room = preRoom;
		point.next_room = nextRoom;
		point.enemy_prefabs = enemies;
		// Each array has seven slots, one per entry of the enemies array that Level builds.
		point.enemy_need = new int[7];
		point.enemy_max = new int[7];
		point.enemy_created = new int[7];
		point.enemy_number = new int[7];
		// Picked by cemetery, whose number is 1 to 3, so slot 0 is never read. Cemetery 1 gives a
		// minimum of 1 and a maximum of 2, cemetery 2 gives 3 and 5, and cemetery 3 gives 6 and 7.
		point.monster_active_min = new[] { 0, 1, 3, 6 }[cemetery];
		point.monster_active_max = new[] { 0, 2, 5, 7 }[cemetery];
		point.awaiting_time = 50;
		point.need_rel = 30;
		return point;
	}

	/// <summary>
	/// Makes a respawn point: a child at height 0.5, tagged "res_point", carrying its script and an
	/// "arrow" mesh.
	/// </summary>
	static void ResPoint(GameObject room, float x, float z)
	{
		GameObject point = Obj("res_point", room, x, 0.5f, z);
		point.tag = "res_point";
		Add<res_point_s>(point).arrow = Mesh(point, "arrow");
	}

	static void Set(object script, string field, object value)
	{
		// Looks up a public field by name and does nothing when the script has no such field. This
		// lets Enemy pass the same four names to every monster script. A name that matches no
		// field is skipped silently, and a value of the wrong type makes SetValue throw.
		FieldInfo f = script.GetType().GetField(field);
		if (f != null) f.SetValue(script, value);
	}

	// A monster: tag "enemy", a body box, a sound source and an animated mesh.
	static GameObject Enemy<T>(string name, GameObject doll) where T : MonoBehaviour
	{
		GameObject g = Player.Prefab(name);
		g.tag = "enemy";
		Add<Rigidbody>(g);
		// The body box is 1 by 2 by 1 around the origin, since its centre stays at zero unless
		// changed afterwards, as for the midget.
		Add<BoxCollider>(g).size = new Vector3(1, 2, 1);
		Add<AudioSource>(g);
		GameObject mesh = Mesh(g);
		// anim_run, the first name, becomes the default clip.
		Animated(mesh, "anim_run", "anim_attack", "anim_idle");
		T script = Add<T>(g);
		Set(script, "mesh", mesh);
		Set(script, "doll", doll);
		// Each monster gets its own pair of sound prefabs named after it, such as clown_end1 and
		// clown_end2 for the clown.
		Set(script, "sound_end1", Sound(name + "_end1"));
		Set(script, "sound_end2", Sound(name + "_end2"));
		return g;
	}

	// A monster's doll: body parts with boxes, each with a Rigidbody (the pushed part is the root when none is named).
	static GameObject Doll<T>(string name, string pushed) where T : MonoBehaviour
	{
		GameObject g = Player.Prefab(name);
		// When a part is named, such as "Bone02" for the midget, a 0.6 cube at y 0.5 under the
		// root takes the Rigidbody. Either way, the head, a 0.4 cube at y 1.2, gets its own
		// Rigidbody.
		GameObject part = pushed == null ? g : Block(pushed, g, 0, 0.5f, 0, 0.6f, 0.6f, 0.6f);
		if (pushed == null) { Add<Renderer>(g); Add<BoxCollider>(g); }
		Add<Rigidbody>(part);
		Add<Rigidbody>(Block("head", g, 0, 1.2f, 0, 0.4f, 0.4f, 0.4f));
		Add<T>(g);
		return g;
	}

	// A room along the way, from z0 to z1 between two side walls; its parts are placed relative to it.
	static GameObject Room(string name, float z0, float z1, bool prefab)
	{
		GameObject room = prefab ? Player.Prefab(name) : Obj(name);
		// The room is centred between its ends; for example, z 50..80 gives z 65.
		room.transform.position = new Vector3(70, 0, (z0 + z1) / 2);
		// The side walls run the room's full length at local x ±5.5. Being 0.5 thick, their inner
		// faces are 10.5 apart, which leaves room for the 10-wide gates.
		Wall("wall", room, -5.5f, 4, 0, 0.5f, 8, z1 - z0);
		Wall("wall", room, 5.5f, 4, 0, 0.5f, 8, z1 - z0);
		return room;
	}
}

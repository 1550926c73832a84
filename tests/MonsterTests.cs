using UnityEngine;
using Xunit;

public class MonsterTests
{
	// Spawns a monster of a slot ahead of the player and waits for its first blow; returns the hp it took.
	static float FirstBlow(int slot, float z, int frames)
	{
		gg_s player = EnemyTests.InRoom(1);
		EnemyTests.Spawn(slot, 70, z);
		for (int i = 0; i < frames && player.hp == 100; i++) Play.Frames(1);
		return 100 - player.hp;
	}

	// Kills the monster of a slot through its hp_down message in a slow frame of two physics steps
	// and checks that it dies once and what it leaves.
	static void Kill(int slot, string kind, string leaves)
	{
		control_point_s point = Play.Script<control_point_s>("control_point");
		Assert.Equal(1, point.enemy_number[slot]);
		GameObject monster = GameObject.Find(kind);
		monster.SendMessage("hp_down", 200);
		Time.timeScale = 2;
		Play.Frames(1);
		Time.timeScale = 1;
		Play.Frames(1);
		Assert.True(monster == null);
		Assert.Equal(0, point.enemy_number[slot]);
		Assert.Equal(1, Play.Count(leaves + "(Clone)"));
	}

	[Fact]
	public void the_obor_swings_for_2()
	{
		Assert.Equal(2, FirstBlow(1, 68, 300));
		Kill(1, "obor", "obor_doll");
	}

	[Fact]
	public void the_midget_leaps_and_bites_1()
	{
		Assert.Equal(1, FirstBlow(3, 68, 300));
		// It comes down from its leaps onto the floor.
		Transform midget = GameObject.Find("midget").transform;
		for (int i = 0; i < 300 && midget.position.y > 0.75f; i++) Play.Frames(1);
		Assert.InRange(midget.position.y, 0.69f, 0.71f);
		Kill(3, "midget", "midget_doll");
	}

	[Fact]
	public void the_thrower_throws_shells_for_10()
	{
		Assert.Equal(10, FirstBlow(4, 72, 300));
		Kill(4, "thrower", "thrower_doll");
	}

	[Fact]
	public void the_worm_burrows_jumps_with_rocks_and_leaves_its_end()
	{
		Assert.Equal(10, FirstBlow(2, 61, 600));
		Assert.True(Play.Count("rock(Clone)") >= 10);
		Kill(2, "worm", "worm_end");
	}

	[Fact]
	public void the_zombie_swipes_for_5()
	{
		Assert.Equal(5, FirstBlow(5, 64, 400));
		Kill(5, "zombie", "zombie_doll");
	}

	[Fact]
	public void the_fat_one_lobs_shells_for_16_that_burst_again_and_again()
	{
		Assert.Equal(16, FirstBlow(6, 72, 400));
		Assert.True(Play.Count("fat_shell_exp(Clone)") >= 20);
		// Its attack clip loops, so it throws again while it sees the player.
		gg_s player = Play.Script<gg_s>("gg");
		for (int i = 0; i < 400 && player.hp == 84; i++) Play.Frames(1);
		Assert.Equal(68, player.hp);
		Kill(6, "fat", "fat_doll");
	}

	[Fact]
	public void the_thrower_throws_only_after_30_steps_in_sight()
	{
		EnemyTests.InRoom(1);
		Scenes.Block("stone", null, 70, 2, 64, 10, 4, 0.5f);
		EnemyTests.Spawn(4, 70, 66);
		Play.Frames(60);
		Assert.Equal(0, Play.Count("thrower_shell(Clone)"));

		EnemyTests.InRoom(1);
		EnemyTests.Spawn(4, 70, 72);
		int first = 0;
		for (int i = 1; i <= 120 && first == 0; i++)
		{
			Play.Frames(1);
			if (Play.Count("thrower_shell(Clone)") > 0) first = i;
		}
		Assert.InRange(first, 32, 120);
	}

	[Fact]
	public void the_worm_jumps_only_where_no_wall_lies_below_ahead()
	{
		for (int walled = 0; walled < 2; walled++)
		{
			EnemyTests.InRoom(1);
			if (walled == 1) Scenes.Block("rock bed", null, 70, -3, 70, 40, 1, 80).tag = "wall";
			GameObject worm = EnemyTests.Spawn(2, 70, 72);
			float top = -10;
			for (int i = 0; i < 400; i++)
			{
				Play.Frames(1);
				if (i > 50) top = System.Math.Max(top, worm.transform.position.y);
			}
			Assert.Equal(walled == 0, top > 0);
		}
	}
}

/*
 * Drives battles on the simulated engine and checks how enemies move, strike the castle, take
 * damage and die, and how the castle reacts to damage. Each test loads a battle scene with Battle,
 * releases enemies with Spawn, advances time with Run or RunUntil, and then reads game state:
 * castle life, enemy position and life, GameConstants coin, gem and kill counters, daily task
 * counters, played sounds and loaded scenes. Everything read is static or looked up on the main
 * camera after the scene loads, so each test depends on the fresh engine that GameTest builds for
 * it.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>Jobs 6 and 7: the enemies and the castle they attack.</summary>
public class EnemyTests : GameTest
{
	/// <summary>
	/// Looked up anew on every read, because each Battle call loads a fresh scene with a new main
	/// camera and Castle.
	/// </summary>
	static Castle Castle => Camera.main.GetComponent<Castle>();

	/// <summary>
	/// Writes a non-public static field of DailyTaskManager by reflection so a kill or gem counts
	/// toward that daily task. An unknown field name makes GetField return null, and SetValue then
	/// throws.
	/// </summary>
	static void SetTask(string field, int type) => typeof(DailyTaskManager).GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, type);

	[Fact]
	public void A_land_enemy_walks_to_its_line_hits_the_castle_and_dies_paying_its_bonus_and_fading_out_counted()
	{
		Battle(1);
		EnemyAI2d enemy = Spawn(0.5f);
		Assert.True(RunUntil(() => Castle.life < Castle.totalLife, 6));
		// A land enemy's single hit takes 4 life; the dragon below takes 3.
		Assert.Equal(Castle.totalLife - 4, Castle.life);
		// The walker halts at its attack line, somewhere between x = -0.8 and -0.6, rather than
		// walking on.
		Assert.InRange(enemy.transform.position.x, -0.8f, -0.6f);
		SetTask("task1", 11);
		int coins = GameConstants.GetCoin(), alive = GameConstants.CurrtEnemyNum;
		enemy.BeInjured(100);
		Assert.True(RunUntil(() => enemy == null, 6));
		Assert.Equal(coins + GameConstants.KillBonus, GameConstants.GetCoin());
		Assert.Equal(alive - 1, GameConstants.CurrtEnemyNum);
		Assert.Equal(1, GameConstants.KillEnemyNum);
		Assert.Equal(1, DailyTaskManager.task1Counter);
		Assert.Contains("sound22", Played);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void A_dragon_attacks_from_the_sky_line_and_is_counted_once_it_has_shrunk()
	{
		Battle(1);
		EnemyAI2d dragon = Spawn(0.2f, 0.35f, sky: true);
		Assert.True(RunUntil(() => Castle.life < Castle.totalLife, 6));
		Assert.Equal(Castle.totalLife - 3, Castle.life);
		int coins = GameConstants.GetCoin();
		dragon.BeInjured(100);
		Run(0.2f);
		Assert.Equal(coins + GameConstants.KillBonus, GameConstants.GetCoin());
		Assert.True(RunUntil(() => dragon == null, 2));
		Assert.Equal(1, GameConstants.KillEnemyNum);

		// Pauses the shrink on the sky prefab itself, so the next dragon is instantiated with the
		// scaler already paused; it must still be removed and counted.
		Camera.main.GetComponent<EnemyList>().skyList[0].GetComponent<DragonDieScaler>().isPause = true;
		dragon = Spawn(0.2f, 0.35f, sky: true);
		dragon.BeInjured(100);
		Assert.True(RunUntil(() => dragon == null, 2));
		Assert.Equal(2, GameConstants.KillEnemyNum);
	}

	[Fact]
	public void Luck_drops_a_gem_counted_for_the_gem_task_and_life_scales_with_the_stage()
	{
		Seed();
		GameConstants.SkillItems[6] = 2000;
		Battle(11);
		SetTask("task2", 21);
		EnemyAI2d enemy = Spawn(0.5f);
		Run(Frame);
		// At stage 11 the stage factor uses 10: 30 × (0.07 × 10 + 1) = 51. Stage 0 further down
		// uses 29, giving 90.9.
		Assert.Equal(30 * (0.07f * 10 + 1), enemy.life, 3);
		enemy.BeInjured(1000);
		Run(Frame);
		// With luck raised to 2000 the drop is certain, and the gem total becomes 9. Bak2 then
		// holds 21, which is 9 × 2 + 3.
		Assert.Equal(9, GameConstants.GetGem());
		Assert.Equal(21, PlayerPrefs.GetInt("Bak2"));
		Assert.Equal(1, DailyTaskManager.task2Counter);
		Assert.NotNull(GameObject.Find("GemEmit(Clone)"));

		Battle(0);
		enemy = Spawn(0.5f);
		Run(Frame);
		Assert.Equal(30 * (0.07f * 29 + 1), enemy.life, 3);
	}

	[Fact]
	public void Fire_burns_over_time_ice_stops_a_walker_and_lightning_halves_its_speed()
	{
		Battle(1);
		EnemyAI2d enemy = Spawn(1.5f);
		Run(Frame);
		enemy.HitByMagic_Fire(2, 10);
		Run(1);
		// 10 comes off at once and the burn takes 1 per second. By 2.5 s only 2 points have
		// burned, so the burn stops once its 2 seconds are over.
		Assert.Equal(30 - 10 - 1, enemy.life, 1);
		Run(1.5f);
		Assert.Equal(30 - 10 - 2, enemy.life, 1);

		float x = enemy.transform.position.x;
		enemy.HitByMagic_Ice(1, 0);
		Run(0.9f);
		// A one-second freeze holds the walker still at 0.9 s, and it moves again by 1.4 s.
		Assert.Equal(x, enemy.transform.position.x);
		Run(0.5f);
		Assert.True(enemy.transform.position.x < x);

		x = enemy.transform.position.x;
		enemy.HitByMagic_Lighting(2, 0);
		Run(1);
		// Over one second the slowed walker covers 0.49 × 0.5 = 0.245 units, checked to 2
		// decimals.
		Assert.Equal(0.49f * 0.5f, x - enemy.transform.position.x, 2);
	}

	[Fact]
	public void Damage_lowers_the_castle_bar_warns_under_30_percent_and_shakes_the_camera()
	{
		Battle(1);
		BarClipAnim bar = Castle.bloodBar;
		Transform camera = Camera.main.transform;
		Castle.BeInjured(60);
		Assert.Equal(240, Castle.life);
		Assert.Equal("240", bar.label.text);
		// 60 of 300 life lost moves the clip range by -(60 / 300) × 20 = -4.
		Assert.Equal(-(60f / 300) * 20, bar.GetComponent<UIPanel>().clipRange.y, 3);
		Assert.False(bar.bloodWarningL.activeSelf);
		Run(0.1f);
		Assert.NotEqual(Vector3.zero.x, camera.position.x);
		Run(0.2f);
		Assert.Equal(0, camera.position.x);

		Castle.BeInjuredNotShake(200);
		Run(0.1f);
		Assert.Equal(0, camera.position.x);
		// 40 of 300 life is about 13 %, under the 30 % warning line, so both warnings show;
		// BeInjuredNotShake leaves the camera at rest.
		Assert.True(bar.bloodWarningL.activeSelf && bar.bloodWarningB.activeSelf);
		Castle.BeInjuredNotShake(100);
		// Life is clamped: 40 - 100 ends at 0, not -60.
		Assert.Equal(0, Castle.life);
	}

	[Fact]
	public void A_fallen_castle_ends_the_battle_as_a_defeat()
	{
		UICtr ui = Battle(3);
		Castle.BeInjured(1000);
		Run(Frame);
		Assert.Equal(0, Time.timeScale);
		Assert.True(ui.isOver);
		Assert.False(EndPageCtr.isWin);
		Assert.Equal(1, EndPageCtr.FailCount);
		Assert.Equal("EndAnimUI", LastScene);
		// Defeat stops time, marks the UI over, counts one failure, loads EndAnimUI and leaves no
		// StageLogic in the scene.
		Assert.Null(Find<StageLogic>());
	}

	[Fact]
	public void Catapult_rocks_dragon_strikes_and_the_boss_fire_rain_reach_the_castle()
	{
		Battle(1);
		EnemyList list = Camera.main.GetComponent<EnemyList>();
		Object.Instantiate(list.enemyTypes[0].GetComponent<EnemyAI2d>().RockPrefab);
		// The rock has not landed by 1.5 s and lands by 1.7 s for 5 damage. The later checks are
		// cumulative: the dragon strike adds 3 (total 8), then the fire rain adds 3 (total 11).
		Run(1.5f);
		Assert.Equal(Castle.totalLife, Castle.life);
		Run(0.2f);
		Assert.Equal(Castle.totalLife - 5, Castle.life);

		Object.Instantiate(list.skyList[0].GetComponent<EnemyAI2d>().DragonAttackPrefab);
		Run(0.5f);
		Assert.Equal(Castle.totalLife - 8, Castle.life);

		// The boss prefab is taken from the stage 10 resource because the stage 1 battle holds no
		// boss.
		var stage = (GameObject)Resources.Load("Stages/stage10", typeof(GameObject));
		GameObject boss = stage.GetComponentInChildren<BossWave>().BossPrefabs[0];
		Object.Instantiate(boss.GetComponent<BossAI3d>().fireRainPrefab);
		Run(0.9f);
		Assert.Equal(Castle.totalLife - 11, Castle.life);
	}
}

/*
 * Loads stages through the menu door or Battle(n). It checks the prefab, music, enemy total and
 * kill bonus each stage number selects. It then checks how waves and boss markers release enemies
 * over time. Enemies start disabled, hidden and without collision until their wave reaches the
 * spawn point after StageStart.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Jobs 3 and 4: loading a stage and its enemy waves.</summary>
public class StageTests : GameTest
{
	[Fact]
	public void A_stage_loaded_through_the_menu_door_loads_its_prefab_music_and_totals_and_starts_once_its_door_opens()
	{
		Seed();
		GameConstants.Stage = 2;
		EngineHost.LoadScene("MainMenuUI");
		Run(1.1f);
		Find<LoadingDoorCtr>().DoClose();
		EngineHost.Step(Frame);
		EngineHost.Step(Frame);
		Assert.NotNull(GameObject.Find("stage2(Clone)"));
		Assert.Equal("MusicManagerGame(Clone)", GameObject.FindGameObjectWithTag("MM").name);
		Assert.Contains("GAME_BG", Played);
		Assert.Null(GameObject.FindGameObjectWithTag("StoryLevelManager"));
		Assert.Equal(8, GameConstants.TotalEnemyNum);
		// Integer division: stage 2 gives (205 + 50) / 8 = 255 / 8 = 31.
		Assert.Equal((205 + 25 * 2) / 8, GameConstants.KillBonus);
		Transform thumb = GameObject.Find("ProgressThumb").transform;
		Run(0.9f);
		Assert.False(StageList.StageStart);
		// Before StageStart the progress thumb rests at -270. It moves right only once enemies are
		// active.
		Assert.Equal(-270, thumb.localPosition.x);
		Assert.True(RunUntil(() => FindAll<EnemyAI2d>().Any(e => e.enabled) && thumb.localPosition.x > -270, 3));
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void The_stage_choice_gives_the_final_boss_every_thirty_from_25_a_random_late_stage_the_bonuses_and_the_story()
	{
		Battle(25);
		Assert.NotNull(GameObject.Find("HZFinalBoss(Clone)"));
		Assert.Contains("BOSS_BG", Played);
		Battle(55);
		Assert.NotNull(GameObject.Find("HZFinalBoss(Clone)"));
		Battle(260);
		// The stage number is read back from the clone's name. Stage 260 must pick one from 251 to
		// 300.
		int late = int.Parse(Find<StageLogic>().name.Replace("stage", "").Replace("(Clone)", ""));
		Assert.InRange(late, 251, 300);
		Battle(200);
		// Stage 200 gives (4000 + 1000) / 24 = 208 by integer division.
		Assert.Equal((4000 + 5 * 200) / 24, GameConstants.KillBonus);
		Battle(15);
		Assert.NotNull(GameObject.Find("GJ_15_Bonus(Clone)"));
		Battle(20);
		Assert.NotNull(GameObject.Find("QB_20_Bonus(Clone)"));
		Battle(0);
		Assert.NotNull(GameObject.FindGameObjectWithTag("StoryLevelManager"));
		Assert.Single(FindAll<MusicManager>());
	}

	[Fact]
	public void Waves_hold_hidden_enemies_until_they_scroll_to_the_spawn_point_after_StageStart()
	{
		Battle(4);
		EnemyAI2d[] enemies = FindAll<EnemyAI2d>();
		Assert.Equal(8, enemies.Length);
		Assert.Equal(8, GameConstants.CurrtEnemyNum);
		Assert.All(enemies, e => Assert.False(e.enabled || e.renderer.enabled || e.collider.enabled));
		// Every enemy placed at or above the sky line must be tagged Dragon.
		Assert.All(enemies.Where(e => e.transform.position.y >= GameConstants.SkyLine), e => Assert.Equal("Dragon", e.tag));
		Assert.Contains(enemies, e => e.name == "Enemy2_3(Clone)");
		GameObject wave = GameObject.Find("Wave0");
		Run(0.9f);
		// After 0.9 seconds, before StageStart, Wave0 is still at x 2.4.
		Assert.Equal(2.4f, wave.transform.position.x);
		WaitForStart();
		Assert.True(RunUntil(() => wave == null, 1.5f));
		EnemyAI2d[] released = enemies.Where(e => e.enabled).ToArray();
		// Four of the eight enemies come free once Wave0 is gone. Each one is unparented, visible
		// and collidable.
		Assert.Equal(4, released.Length);
		Assert.All(released, e => Assert.True(e.renderer.enabled && e.collider.enabled && e.transform.parent == null));
		Assert.Contains("sound33", Played);
	}

	[Fact]
	public void A_boss_marker_warns_at_2_6_and_spawns_its_boss_at_the_spawn_point()
	{
		Battle(10);
		WaitForStart();
		BossWave marker = Find<BossWave>();
		Assert.True(RunUntil(() => GameObject.Find("Warning(Clone)") != null, 30));
		// The warning appears while the marker is between x 2.2 and 2.6, and sound24 plays.
		Assert.InRange(marker.transform.position.x, 2.2f, 2.6f);
		Assert.Contains("sound24", Played);
		int count = GameConstants.CurrtEnemyNum;
		Assert.True(RunUntil(() => Find<BossAI3d>() != null, 3));
		// The boss adds one to the current enemy count and appears at x 2.1 to 2.2.
		Assert.Equal(count + 1, GameConstants.CurrtEnemyNum);
		Assert.InRange(Find<BossAI3d>().transform.position.x, 2.1f, 2.2f);
		Assert.Empty(EngineHost.Errors);
	}
}

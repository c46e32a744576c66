/*
 * Plays stage 25, which holds a BossAI3d, and checks how the boss moves, attacks, answers spells
 * and dies. Progress is read from the boss's x against 0.6, played sound names, tagged effects and
 * spawned clones. RunUntil bounds each wait in seconds.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>Job 10: the bosses.</summary>
public class BossTests : GameTest
{
	static Castle Castle => Camera.main.GetComponent<Castle>();

	[Fact]
	public void The_final_boss_falls_to_arrows_every_enemy_dies_with_it_and_the_win_is_recorded()
	{
		Seed();
		GameConstants.SkillItems[0] = 20;
		Battle(25);
		BossAI3d boss = Find<BossAI3d>();
		Assert.Null(boss.transform.parent);
		WaitForStart();
		EnemyAI2d minion = Spawn(1.5f, 0.3f);
		Vector3 bow = Camera.main.WorldToScreenPoint(Find<ArrowCtr>().currWp.transform.position);
		// A one-frame press on the boss aims at it. The mouse is then released over the bow, and
		// auto-shoot keeps firing.
		EngineHost.SetMouse(Camera.main.WorldToScreenPoint(boss.transform.position), true);
		Run(Frame);
		EngineHost.SetMouse(bow, false);
		Assert.True(RunUntil(() => boss.GetComponent<EnemyAI2d>().IsDied(), 20));
		Assert.Contains("sound26", Played);
		// Once the boss dies, the other enemy dies with it within 0.2 s.
		Run(0.2f);
		Assert.True(minion.IsDied());
		Assert.True(RunUntil(() => LastScene == "GameOverUI", 5));
		Assert.True(EndPageCtr.isWin);
		Assert.True(GameConstants.KillEnemyNum >= 1);
		Assert.True(Find<UICtr>() == null);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void The_boss_walks_to_its_line_attacks_the_castle_is_stunned_by_a_spell_and_roars_back()
	{
		Battle(25);
		WaitForStart();
		BossAI3d boss = Find<BossAI3d>();
		EnemyAI2d life = boss.GetComponent<EnemyAI2d>();
		Assert.True(RunUntil(() => boss.transform.position.x <= 0.6f, 15));
		Assert.True(Played.Count(s => s == "sound30") > 5);
		Assert.True(RunUntil(() => Castle.life < Castle.totalLife, 5));
		Assert.Contains("sound28", Played);
		float x = boss.transform.position.x;
		// A fire spell pushes the boss 0.35 back over 1.2 s and leaves it dizzy until it roars.
		life.HitByMagic_Fire(1, 1);
		Run(1.2f);
		Assert.Equal(x + 0.35f, boss.transform.position.x, 2);
		Assert.NotNull(GameObject.FindWithTag("DizzyEffect"));
		Assert.True(RunUntil(() => Played.Contains("sound29"), 3));
		// The following ice spell shows the Immune effect instead, and the boss walks back to x
		// 0.6.
		life.HitByMagic_Ice(1, 1);
		Run(Frame);
		Assert.NotNull(GameObject.FindWithTag("Immune"));
		Assert.True(RunUntil(() => boss.transform.position.x <= 0.6f, 5));
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void The_boss_strikes_the_soldiers_in_its_reach_and_away_from_its_line_casts_its_magic_when_ready()
	{
		UICtr ui = Battle(25);
		WaitForStart();
		BossAI3d boss = Find<BossAI3d>();
		ui.SendMessage("ClickQB");
		// The soldiers need about a second to appear before they can be collected.
		Run(1.1f);
		SoldiersAI2d[] soldiers = FindAll<SoldiersAI2d>();
		Assert.True(RunUntil(() => soldiers.All(s => s.life < 100), 20));
		Assert.True(Played.Contains("sound25") || Played.Contains("sound27"));
		// Both soldiers are removed so that nothing keeps the boss from its line.
		Object.Destroy(soldiers[0].gameObject);
		soldiers[1].BeInjured(10000);
		Assert.True(RunUntil(() => boss.transform.position.x <= 0.6f, 5));
		Run(18);
		// Standing at its line for 18 s, the boss casts no call wave. The fire spell below pushes
		// it back off the line, and then a wave appears.
		Assert.Null(GameObject.Find("BossCallWave0(Clone)") ?? GameObject.Find("BossCallWave1(Clone)"));
		boss.GetComponent<EnemyAI2d>().HitByMagic_Fire(1, 1);
		Assert.True(RunUntil(() => (GameObject.Find("BossCallWave0(Clone)") ?? GameObject.Find("BossCallWave1(Clone)")) != null, 8));
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void Away_from_its_line_the_boss_walks_on_once_its_fire_rain_is_cast()
	{
		Battle(25);
		WaitForStart();
		BossAI3d boss = Find<BossAI3d>();
		boss.isHZBoss = false;
		FieldInfo speed = typeof(BossAI3d).GetField("moveSpeed", BindingFlags.NonPublic | BindingFlags.Instance);
		// Zeroing the private moveSpeed holds the boss in place while the test waits up to 80 s
		// for its fire rain.
		speed.SetValue(boss, 0f);
		Assert.True(RunUntil(() => GameObject.Find("FireRain(Clone)") != null, 80));
		// A negative speed then moves it toward smaller x.
		speed.SetValue(boss, -0.15f);
		float x = boss.transform.position.x;
		Run(4);
		Assert.True(boss.transform.position.x < x);
	}
}

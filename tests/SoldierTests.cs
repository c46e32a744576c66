/*
 * Checks the battle's soldiers: training with food, the per-type cost marks, food regrowth,
 * fighting land enemies, dying, and refilling food for coins. Soldiers are ordered by sending
 * UICtr messages such as ClickBB, ClickQB, ClickFT and ClickGJ. The food state is read through
 * SoldiersManager on the main camera, via its food bar label, hungry marks and IsFoodFull. Timing
 * checks step past the one-second door delay, the two-second regrowth and the death removal.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Job 8: training soldiers with food, and their fights.</summary>
public class SoldierTests : GameTest
{
	/// <summary>
	/// Read anew each time, because each Battle call loads a new scene.
	/// </summary>
	static SoldiersManager Manager => Camera.main.GetComponent<SoldiersManager>();

	[Fact]
	public void Training_spends_food_opens_the_door_sends_two_soldiers_after_a_second_and_cools_the_button()
	{
		UICtr ui = Battle(1);
		ui.SendMessage("ClickBB");
		SoldiersAI2d[] soldiers = FindAll<SoldiersAI2d>();
		Assert.Equal(2, soldiers.Length);
		Assert.All(soldiers, s => Assert.False(s.gameObject.activeSelf));
		Assert.NotNull(GameObject.Find("SoldierDoor(Clone)"));
		Assert.False(ui.CD_BB.isCoolDown);
		// A second click while the first pair is still behind the door adds no soldiers and spends
		// no more food.
		ui.SendMessage("ClickBB");
		Assert.Equal(2, FindAll<SoldiersAI2d>().Length);
		// The pair steps out after about a second, and the food bar then shows 80.
		Run(1.05f);
		Assert.All(soldiers, s => Assert.True(s.gameObject.activeSelf));
		Assert.Equal("80", Manager.foodBar.label.text);
		Run(1);
		Assert.All(soldiers, s => Assert.True(s.transform.position.x > -0.7f));
		Assert.True(RunUntil(() => ui.CD_BB.isCoolDown, 3.5f));
		Assert.Contains("sound31", Played);
	}

	[Fact]
	public void Costs_rise_with_BloodLv_hungry_marks_follow_the_food_and_food_regrows_a_point_every_two_seconds()
	{
		Seed();
		// SkillItems[10] is the BloodLv level here, and a level of 3 raises each soldier's cost.
		GameConstants.SkillItems[10] = 3;
		UICtr ui = Battle(2);
		Assert.False(Manager.QbHungry.isShow);
		ui.SendMessage("ClickQB");
		Run(Frame);
		Assert.True(Manager.QbHungry.isShow);
		Assert.False(Manager.FtHungry.isShow);
		ui.SendMessage("ClickFT");
		ui.SendMessage("ClickGJ");
		Run(Frame);
		Assert.True(Manager.BbHungry.isShow && Manager.GjHungry.isShow);
		Assert.Equal(4, FindAll<SoldiersAI2d>().Length);
		Run(2.5f);
		Assert.Equal("11", Manager.foodBar.label.text);
		// Food regrows a point every 2 s. From 11 it reaches 23 after 12 points, or 24 s, and at
		// that point the BB mark clears.
		Assert.True(RunUntil(() => !Manager.BbHungry.isShow, 25));
		Assert.Equal("23", Manager.foodBar.label.text);
	}

	[Fact]
	public void Soldiers_strike_or_shoot_the_land_enemy_before_them_and_die_and_leave()
	{
		UICtr ui = Battle(1);
		ui.SendMessage("ClickFT");
		Run(2);
		ui.SendMessage("ClickGJ");
		EnemyAI2d enemy = Spawn(0.4f);
		Run(Frame);
		// The enemy's life is raised so it survives long enough for both soldier types to attack
		// it.
		enemy.life = 1000;
		Assert.True(RunUntil(() => enemy.life < 1000, 3));
		Assert.True(Played.Contains("sound7") || Played.Contains("sound8"));
		// The soldier of type 2 is the one that takes damage from the enemy and is killed below.
		SoldiersAI2d axeman = FindAll<SoldiersAI2d>().First(s => s.type == 2);
		Assert.True(RunUntil(() => axeman.life < 100, 5));
		Assert.True(RunUntil(() => FindAll<ArrowMan_Arrow>().Length > 0, 5));
		Assert.Contains("sound6", Played);
		axeman.BeInjured(1000);
		Assert.True(axeman.IsDied());
		Assert.Contains("sound11", Played);
		// The dead soldier is removed between 0.9 and 1.1 s after its death.
		Run(0.9f);
		Assert.False(axeman == null);
		Run(0.2f);
		Assert.True(axeman == null);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void Food_refills_for_2000_coins_free_on_stage_1_and_without_coins_the_no_coin_dialog_opens()
	{
		UICtr ui = Battle(2);
		// With food already full at the start, the refill takes no coins.
		ui.SendMessage("ClickAddFood");
		Assert.Equal(1500, GameConstants.GetCoin());
		ui.SendMessage("ClickBB");
		ui.SendMessage("ClickAddFood");
		Run(Frame);
		Assert.Equal("DialogUI", LastScene);
		// 1500 coins are below the 2000 price, so the no-coin dialog opens and nothing is spent.
		Assert.True(DialogCtr.isNoCoin);
		Assert.Equal(1500, GameConstants.GetCoin());

		GameConstants.AddCoin(1000);
		ui.SendMessage("ClickAddFood");
		// 2500 coins minus the 2000 price leaves 500.
		Assert.Equal(500, GameConstants.GetCoin());
		Assert.True(Manager.IsFoodFull());
		Assert.Contains("sound40", Played);

		ui = Battle(1);
		ui.SendMessage("ClickBB");
		ui.SendMessage("ClickAddFood");
		// On stage 1 the refill is free, so the 500 coins stay.
		Assert.True(Manager.IsFoodFull());
		Assert.Equal(500, GameConstants.GetCoin());
	}
}

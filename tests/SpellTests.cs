/*
 * Casts fire, ice and lightning through UI messages or their controllers' StartMagic, then checks
 * mana, cooldown, damage and sound counts. Here isCoolDown reads true once a spell is ready: false
 * at battle start, true after about 8 seconds, and false again right after a cast. StartMagic
 * returns whether the cast went ahead, so false marks a spell that is still cooling down or short
 * of mana.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Job 9: aiming and casting the three spells, their cost, cooldown and mana.</summary>
public class SpellTests : GameTest
{
	static Vector2 Screen(float x, float y) => Camera.main.WorldToScreenPoint(new Vector3(x, y, 0));

	[Fact]
	public void The_fire_circle_follows_the_finger_and_the_release_casts_there_for_its_mana_burning_enemies_and_cooling_down()
	{
		UICtr ui = Battle(1);
		Assert.False(ui.CD1.isCoolDown);
		Run(8.1f);
		Assert.True(ui.CD1.isCoolDown);
		EnemyAI2d enemy = Spawn(0.6f, -0.4f);
		Run(Frame);
		// The enemy is stopped so its x stays fixed while the circle is aimed at it and the
		// fireball lands.
		enemy.enabled = false;
		GameObject circle = GameObject.Find("MagicCircle");
		UICamera.lastTouchPosition = Screen(0.2f, 0.2f);
		ui.SendMessage("PressMagicFire");
		Assert.True(circle.renderer.enabled);
		UICamera.lastTouchPosition = Screen(enemy.transform.position.x, -0.4f);
		Run(Frame);
		Assert.Equal(enemy.transform.position.x, circle.transform.position.x, 3);
		ui.SendMessage("ReleaseMagicFire");
		Assert.False(circle.renderer.enabled);
		// One fire cast takes mana from 100 to 70. Three casts in the third test likewise end at
		// 10.
		Assert.Equal(70, ui.magicBar.magic);
		Assert.False(ui.CD1.isCoolDown);
		Assert.Single(FindAll<FireLogic>());
		Run(0.7f);
		Assert.Empty(FindAll<FireLogic>());
		Assert.Equal(30 - 60, enemy.life, 1);
		Assert.NotNull(GameObject.Find("FireBallExplosion(Clone)"));
		Assert.True(RunUntil(() => ui.CD1.isCoolDown, 8.5f));
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void Each_spell_casts_level_plus_one_volleys_and_its_strikes_freeze_and_paralyse()
	{
		Seed();
		GameConstants.SkillItems[21] = 2;
		GameConstants.SkillItems[22] = 1;
		GameConstants.SkillItems[23] = 2;
		GameConstants.SkillItems[16] = 1;
		GameConstants.SkillItems[17] = 1;
		GameConstants.SkillItems[14] = 10;
		Battle(2);
		IceMagicCtr ice = GameObject.Find("CD2").GetComponent<IceMagicCtr>();
		LightMagicCtr lightning = GameObject.Find("CD3").GetComponent<LightMagicCtr>();
		FireMagicCtr fire = GameObject.Find("CD1").GetComponent<FireMagicCtr>();
		Assert.True(fire.StartMagic(new Vector3(0.5f, -0.4f, 0)));
		Assert.False(fire.StartMagic(new Vector3(0.5f, -0.4f, 0)));
		Run(0.5f);
		// One fire cast gives three sound1 plays, which is 2 + 1 for the level of 2 stored at
		// index 21.
		Assert.Equal(3, Played.Count(s => s == "sound1"));

		EnemyAI2d enemy = Spawn(1.15f, -0.3f);
		Run(Frame);
		float life = enemy.life;
		Assert.True(ice.StartMagic(new Vector3(1.0f, -0.26f, 0)));
		Run(0.7f);
		Assert.Equal(15, life - enemy.life, 1);
		float x = enemy.transform.position.x;
		Run(1);
		// An unchanged x one second after the ice hit shows the enemy is held in place.
		Assert.Equal(x, enemy.transform.position.x);
		Run(3);
		Assert.Equal(8, Played.Count(s => s == "sound1") - 3);

		enemy = Spawn(0.5f, -0.3f);
		Run(Frame);
		life = enemy.life;
		Assert.True(lightning.StartMagic(new Vector3(enemy.transform.position.x, -0.3f, 0)));
		Run(0.5f);
		Assert.Equal(3, Played.Count(s => s == "sound4"));
		Assert.True(life - enemy.life >= 45);
		// Polls for up to 10 seconds until the ice spell is ready again, because StartMagic
		// returns false while it cools down.
		Assert.True(RunUntil(() => ice.StartMagic(new Vector3(1.0f, -0.26f, 0)), 10));
		// The tail being looked for sits at x -1, the mirror of the cast x of 1.0, at the cast's
		// own y of -0.26.
		Assert.Contains(FindAll<IceTail>(), t => Mathf.Abs(t.transform.position.x + 1f) < 0.01f && t.transform.position.y == -0.26f);
	}

	[Fact]
	public void A_release_over_its_button_cancels_locked_spells_stay_shut_low_mana_is_marked_and_mana_regrows()
	{
		UICtr ui = Battle(2);
		Run(8.1f);
		UICamera.lastTouchPosition = Screen(0.5f, -0.4f);
		ui.SendMessage("PressMagicFire");
		var button = new GameObject("Fire_Bg");
		// A fake raycast hit on an object named Fire_Bg makes the release count as over the fire
		// button. That cancels the cast: mana stays 100 and the spell stays ready.
		UICamera.lastHit = new RaycastHit { collider = button.AddComponent<Collider>() };
		ui.SendMessage("ReleaseMagicFire");
		Assert.Equal(100, ui.magicBar.magic);
		Assert.True(ui.CD1.isCoolDown);
		Assert.False(GameObject.Find("MagicCircle") == null);
		Assert.False(ui.IsHandleByUI());

		Assert.True(ui.CD2.locked.activeSelf && ui.CD3.locked.activeSelf);
		Assert.False(ui.CD2.isCoolDown);
		ui.SendMessage("PressMagicIce");
		Assert.False(ui.IsHandleByUI());

		FireMagicCtr fire = ui.CD1.GetComponent<FireMagicCtr>();
		Assert.True(fire.StartMagic(Vector3.zero));
		Run(0.1f);
		Assert.True(fire.StartMagic(Vector3.zero));
		Run(0.1f);
		Assert.True(fire.StartMagic(Vector3.zero));
		Run(Frame);
		Assert.Equal(10, ui.magicBar.magic);
		Assert.True(fire.lowManaAnim.isShow);
		Assert.False(fire.StartMagic(Vector3.zero));
		// Clears the fake hit so the later press is not read as being over a button.
		UICamera.lastHit = new RaycastHit();
		ui.SendMessage("PressMagicFire");
		Assert.False(ui.IsHandleByUI());
		Run(3.1f);
		// Mana regrows from 10 to 12 over 3.1 seconds.
		Assert.Equal(12, ui.magicBar.magic);
	}

	[Fact]
	public void Mana_refills_for_a_gem_free_on_stage_1_and_without_gems_the_no_gem_dialog_opens()
	{
		UICtr ui = Battle(2);
		ui.CD1.GetComponent<FireMagicCtr>().StartMagic(Vector3.zero);
		ui.SendMessage("ClickAddMana");
		// The refill leaves 7 gems and full mana. Spending those 7 makes the next click open
		// DialogUI with only the no-gem flag set.
		Assert.Equal(7, GameConstants.GetGem());
		Assert.Equal(100, ui.magicBar.magic);
		Run(Frame);
		ui.CD1.GetComponent<FireMagicCtr>().StartMagic(Vector3.zero);
		GameConstants.AddGem(-7);
		ui.SendMessage("ClickAddMana");
		Run(Frame);
		Assert.Equal("DialogUI", LastScene);
		Assert.True(DialogCtr.isNoGem && !DialogCtr.isNoCoin);

		// On stage 1 the refill fills mana even with no gems, and the gem count stays 0.
		ui = Battle(1);
		ui.CD1.GetComponent<FireMagicCtr>().StartMagic(Vector3.zero);
		ui.SendMessage("ClickAddMana");
		Assert.Equal(100, ui.magicBar.magic);
		Assert.Equal(0, GameConstants.GetGem());
	}
}

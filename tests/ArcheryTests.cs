/*
 * Plays stage 1 battles to check the bow: aiming from mouse or touch, auto-shooting, side arrows,
 * shot timing and what one arrow does on contact. Input is given as a press at a screen offset
 * from the weapon's projected position. Frames are then run, and weapon angles, arrow damage,
 * enemy life and played sound names are read.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Job 5: the bow, its weapon and the arrows.</summary>
public class ArcheryTests : GameTest
{
	static Vector3 BowOnScreen => Camera.main.WorldToScreenPoint(Find<ArrowCtr>().currWp.transform.position);

	/// <summary>
	/// Presses for exactly one frame and releases at the same point. With auto-shoot on, the bow
	/// keeps firing after the release.
	/// </summary>
	static void Touch(Vector3 offset)
	{
		EngineHost.SetMouse(BowOnScreen + offset, true);
		Run(Frame);
		EngineHost.SetMouse(BowOnScreen + offset, false);
	}

	[Fact]
	public void Auto_shoot_starts_on_a_touch_after_StageStart_and_arrows_kill_an_enemy_in_their_path()
	{
		Battle(1);
		ArrowCtr bow = Find<ArrowCtr>();
		Assert.Equal("Wp1_1(Clone)", bow.currWp.name);
		Assert.Equal(bow.transform, bow.currWp.transform.parent);
		Assert.Equal(2, GameConstants.StrengthLv);
		EnemyAI2d enemy = Spawn(0.5f, 0.05f);
		Touch(new Vector3(300, 0, 0));
		Run(1);
		// Before WaitForStart a touch fires nothing: no arrow sound plays in a whole second.
		Assert.Equal(0, Played.Count(s => s == "sound0"));
		WaitForStart();
		Touch(new Vector3(300, 0, 0));
		// A point 300 px straight right of the weapon aims it level.
		Assert.Equal(0, bow.currWp.transform.eulerAngles.z, 2);
		Assert.True(RunUntil(() => enemy.IsDied(), 5));
		Assert.True(Played.Count(s => s == "sound0") >= 3);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void Aim_follows_the_mouse_or_a_touch_and_snaps_the_left_half_straight_up_or_down()
	{
		EngineHost.Platform = RuntimePlatform.Android;
		Battle(1);
		Transform weapon = Find<ArrowCtr>().currWp.transform;
		EngineHost.SetTouches(new Touch(TouchPhase.Began, BowOnScreen + new Vector3(100, 100, 0)));
		Run(Frame);
		Assert.Equal(45, weapon.eulerAngles.z, 2);
		// Left of the weapon the angle snaps instead of following the point: above gives 90 and
		// below gives 270.
		EngineHost.SetTouches(new Touch(TouchPhase.Moved, BowOnScreen + new Vector3(-50, 100, 0)));
		Run(Frame);
		Assert.Equal(90, weapon.eulerAngles.z, 2);
		EngineHost.SetTouches(new Touch(TouchPhase.Moved, BowOnScreen + new Vector3(-50, -100, 0)));
		Run(Frame);
		Assert.Equal(270, weapon.eulerAngles.z, 2);
		EngineHost.SetTouches();

		EngineHost.Platform = RuntimePlatform.LinuxPlayer;
		Battle(1);
		weapon = Find<ArrowCtr>().currWp.transform;
		Touch(new Vector3(100, -100, 0));
		// A point 100 right and 100 down gives -45 degrees, which the transform reports as 315.
		Assert.Equal(315, weapon.eulerAngles.z, 2);
	}

	[Fact]
	public void Side_arrows_follow_MultiLv_with_their_damage_share_and_the_shot_interval_follows_agility()
	{
		Seed();
		Battle(1);
		Assert.False(FindAll<Arrow>().First(a => a.name == "ArrowUp").gameObject.activeSelf);
		Assert.False(FindAll<Arrow>().First(a => a.name == "ArrowDown").gameObject.activeSelf);
		Assert.Equal(10, FindAll<Arrow>().First(a => a.name == "ArrowMid").damage);

		GameConstants.SkillItems[5] = 3;
		Battle(1);
		// With SkillItems[5] at 3 only the lower side arrow is active. It deals 6 damage against
		// the middle arrow's 10.
		Assert.False(FindAll<Arrow>().First(a => a.name == "ArrowUp").gameObject.activeSelf);
		Assert.Equal(6, FindAll<Arrow>().First(a => a.name == "ArrowDown").damage, 3);

		GameConstants.SkillItems[5] = 8;
		GameConstants.SkillItems[1] = 4;
		Battle(1);
		Assert.Equal(6, FindAll<Arrow>().First(a => a.name == "ArrowUp").damage, 3);
		Assert.Equal(6, FindAll<Arrow>().First(a => a.name == "ArrowDown").damage, 3);
		WaitForStart();
		Touch(new Vector3(300, 0, 0));
		// One touch fires the three active arrows together as clones.
		Assert.Equal(3, FindAll<Arrow>().Count(a => a.name.EndsWith("(Clone)")));
		Run(2.2f);
		// 0.45 s apart at AgilityLv 4: shots at 0, 0.45, 0.9, 1.35, 1.8 and 2.25 s.
		Assert.Equal(5, Played.Count(s => s == "sound0"));
	}

	static Arrow Fire(float damage, float x = -1f, float y = 0.05f)
	{
		Arrow template = FindAll<Arrow>().First(a => a.name == "ArrowMid");
		// Clones the middle arrow template at the given point, so a test sets its own damage and
		// position.
		var arrow = (Arrow)Object.Instantiate(template, new Vector3(x, y, 0), Quaternion.identity);
		arrow.damage = damage;
		arrow.Shoot();
		return arrow;
	}

	[Fact]
	public void An_arrow_hits_fatal_by_FatalLv_pushes_back_by_RepelLv_passes_PunctureLv_enemies_and_leaves_the_field()
	{
		Battle(1);
		GameConstants.FatalLv = 100;
		GameConstants.RepelLv = 5;
		EnemyAI2d first = Spawn(0f, 0.05f);
		Run(Frame);
		// The enemy gets one frame to start. Its AI is then switched off, so only the arrow moves
		// it.
		first.enabled = false;
		float x = first.transform.position.x;
		Fire(10);
		Assert.True(RunUntil(() => first.life < 30, 2));
		// Life falls from 30 to 10, twice the arrow's 10 damage, because FatalLv makes the hit
		// fatal.
		Assert.Equal(10, first.life);
		Assert.NotNull(GameObject.Find("Critical(Clone)"));
		Assert.Equal(x + 0.022f, first.transform.position.x, 4);

		GameConstants.FatalLv = 0;
		GameConstants.PunctureLv = 1;
		EnemyAI2d a = Spawn(0.3f, 0.05f), b = Spawn(0.6f, 0.05f), c = Spawn(0.9f, 0.05f);
		Run(Frame);
		a.enabled = b.enabled = c.enabled = false;
		Arrow arrow = Fire(5, 0.2f);
		Run(1);
		// With PunctureLv 1 the arrow hits two enemies, taking each from 30 to 25, and is
		// destroyed before the third.
		Assert.Equal(new[] { 25f, 25f, 30f }, new[] { a.life, b.life, c.life });
		Assert.True(arrow == null);

		// Fired above the enemies, this arrow still exists after 0.2 s and is gone by 0.4 s, once
		// it has left the field.
		Arrow miss = Fire(5, 1.2f, 0.5f);
		Run(0.2f);
		Assert.False(miss == null);
		Run(0.2f);
		Assert.True(miss == null);
	}
}

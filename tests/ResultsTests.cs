/*
 * Checks the results screen that follows a stage: the labels, the coin and gem bonus, the letter
 * grade, the failure count and how taps leave the screen. Results hands the stage, kills, life
 * fraction, time and boss flag to EndPageCtr.SetData before loading GameOverUI, so the page
 * computes everything from that data when it starts. Grade waits for the stamped grade and
 * requires exactly one to show. The last test reaches the screen the long way, from a fallen
 * castle through EndAnimUI.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Job 11: the end of a stage and its results screen.</summary>
public class ResultsTests : GameTest
{
	static EndPageCtr Results(int stage, float life, bool boss = false, int kills = 12, float time = 125.37f)
	{
		// Seeds only when the skill list is empty, so several Results calls in one test keep the
		// same game state.
		if (GameConstants.SkillItems.Count == 0) Seed();
		GameConstants.Stage = stage;
		EndPageCtr.SetData(stage, kills, life, time, boss);
		EngineHost.LoadScene("GameOverUI");
		EngineHost.Step(Frame);
		return Find<EndPageCtr>();
	}

	/// <summary>The grade stamped once the bars have slid in.</summary>
	static string Grade(EndPageCtr page)
	{
		GameObject[] grades = { page.ScoreS, page.ScoreA, page.ScoreB, page.ScoreC, page.ScoreD };
		// Single throws if more than one grade is active, so this also proves the grades exclude
		// each other.
		Assert.True(RunUntil(() => grades.Any(g => g.activeSelf), 3));
		return grades.Single(g => g.activeSelf).name;
	}

	[Fact]
	public void A_won_stage_counts_out_step_by_step_grades_pays_its_bonus_and_the_tap_closes_the_door()
	{
		EndPageCtr page = Results(10, 0.85f);
		Assert.Equal(11, GameConstants.Stage);
		// A won stage advances Stage from 10 to 11 and adds its 304 bonus to the seeded 1500
		// coins.
		Assert.Equal(1500 + 304, GameConstants.GetCoin());
		Assert.Equal(11, PlayerPrefs.GetInt("Stage"));
		// A time of 125.37 s is shown as 2'5''37, that is 2 minutes, 5 seconds and 37 hundredths.
		Assert.Equal(new[] { "10", "85%", "12", "2'5''37", "304" }, new[] { page.stageLabel.text, page.lifeLabel.text, page.killLabel.text, page.timeLabel.text, page.coinLabel.text });
		Assert.InRange(int.Parse(page.gemLabel.text), 3, 5);
		Assert.True(page.TitleWin.activeSelf && !page.TitleLose.activeSelf);
		// The first tap does not leave the page; the bars are still sliding in and the grade comes
		// later.
		page.SendMessage("TapToContinue");
		Assert.False(page.stageBar.activeSelf);
		Assert.Equal("ScoreA", Grade(page));
		Assert.True(page.stageBar.activeSelf);
		Assert.False(page.tapToContinue.activeSelf);
		Assert.True(RunUntil(() => page.tapToContinue.activeSelf, 3));
		// The count sound plays once even though the totals count out step by step.
		Assert.Equal(1, Played.Count(s => s == "sound35"));
		page.SendMessage("TapToContinue");
		Assert.Contains("doorClose", Played);
		Run(Frame);
		Assert.Equal("MainMenuUI", LastScene);
	}

	[Fact]
	public void Grades_and_bonuses_follow_life_boss_stages_defeats_and_late_stages()
	{
		Assert.Equal("ScoreS", Grade(Results(2, 1f)));
		Assert.Equal("354", Find<EndPageCtr>().coinLabel.text);
		Assert.Equal("2", Find<EndPageCtr>().gemLabel.text);
		Assert.Equal("ScoreB", Grade(Results(2, 0.5f)));
		Assert.Equal("141", Find<EndPageCtr>().coinLabel.text);
		Assert.Equal("ScoreC", Grade(Results(2, 0.49f, boss: true)));
		Assert.Equal("376", Find<EndPageCtr>().coinLabel.text);
		Assert.Equal("4", Find<EndPageCtr>().gemLabel.text);
		Assert.Equal(0, EndPageCtr.FailCount);
		// A late stage scales the bonus: at stage 200 with 80 % life it pays 3040 coins.
		Assert.Equal("ScoreA", Grade(Results(200, 0.8f)));
		Assert.Equal("3040", Find<EndPageCtr>().coinLabel.text);

		Assert.Equal("ScoreD", Grade(Results(7, 0f, boss: true, kills: 10)));
		Assert.Equal("80", Find<EndPageCtr>().coinLabel.text);
		Assert.Equal("0", Find<EndPageCtr>().gemLabel.text);
		// A defeat pays 80 coins and no gems, and keeps the stage at 7.
		Assert.Equal(7, GameConstants.Stage);
		Assert.False(Find<FTSlideAd>().gameObject.activeSelf);
		Results(7, 0f);
		Assert.Equal(2, EndPageCtr.FailCount);
		Results(7, 0.3f);
		// A win, even at 30 % life, resets FailCount to 0 and shows the slide ad.
		Assert.Equal(0, EndPageCtr.FailCount);
		Assert.True(Find<FTSlideAd>().gameObject.activeSelf);
		EndPageCtr.SetData(1, 1, 0.5f, 59.996f, false);
		Assert.Equal("0'59''100", Results(1, 0.5f, time: 59.996f).timeLabel.text);
	}

	[Fact]
	public void An_unlock_stage_shows_the_new_weapon_and_holds_taps_for_two_seconds()
	{
		EndPageCtr page = Results(5, 1f);
		Assert.True(RunUntil(() => page.tapToContinue.activeSelf, 4));
		page.SendMessage("TapToContinue");
		Assert.NotNull(GameObject.Find("UnlockArrow(Clone)"));
		Assert.True(SkillUICtr.JumpToWeapon);
		page.SendMessage("TapToContinue");
		// Taps are held for two seconds after the unlock, so a tap at 1.9 s stays on GameOverUI
		// and one at 2.1 s loads the menu.
		Run(1.9f);
		page.SendMessage("TapToContinue");
		Run(Frame);
		Assert.Equal("GameOverUI", LastScene);
		Run(0.2f);
		page.SendMessage("TapToContinue");
		Run(Frame);
		Assert.Equal("MainMenuUI", LastScene);
	}

	[Fact]
	public void A_defeat_plays_the_fail_screen_whose_tap_waits_for_its_banner_then_opens_the_results()
	{
		Seed();
		GameConstants.Stage = 3;
		// The battle is loaded directly, without Battle's level caching, as the path into a
		// defeat.
		EngineHost.LoadScene(Scenes.Battle);
		Run(Frame);
		Camera.main.GetComponent<Castle>().BeInjured(1000);
		Run(2 * Frame);
		EndAnim end = Find<EndAnim>();
		Assert.Contains("sound32", Played);
		end.SendMessage("ClickScreen");
		// A click in the first second is ignored while the fail banner plays, and tapToContinue
		// appears within 1.5 s more.
		Run(1);
		Assert.Equal("EndAnimUI", LastScene);
		Assert.True(RunUntil(() => end.tapToContinue.activeSelf, 1.5f));
		end.SendMessage("ClickScreen");
		Run(Frame);
		Assert.Equal("GameOverUI", LastScene);
		Assert.Equal("ScoreD", Grade(Find<EndPageCtr>()));
		Assert.Equal(3, GameConstants.Stage);
	}
}

/*
 * Checks when a battle can be paused, and the scripted story of stage 0. Pause requests arrive
 * either from the Escape key or from OnApplicationPause sent to UICtr. The tests confirm a pause
 * stops time, loads PauseUI and saves coins along with their Bak1 backup, and that no pause
 * happens while the battle is over or during the story. The story tests advance time past each
 * scripted step, then check which objects show, when the stage starts, and where skipping or the
 * castle falling leads.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Jobs 12 and 13: pausing a battle, and the story of stage 0.</summary>
public class PauseAndStoryTests : GameTest
{
	[Fact]
	public void Escape_pauses_a_running_battle_once_and_saves_the_coins_and_tasks()
	{
		UICtr ui = Battle(2);
		GameConstants.AddCoin(5);
		EngineHost.PressKey(KeyCode.Escape);
		// Escape in the first frame is ignored because the battle has not started yet; after one
		// more second it pauses.
		Run(Frame);
		Assert.Equal(1, Time.timeScale);
		Run(1);
		EngineHost.PressKey(KeyCode.Escape);
		Run(Frame);
		Assert.Equal(0, Time.timeScale);
		Assert.Equal("PauseUI", LastScene);
		EngineHost.ReloadPrefs();
		// The seeded 1500 coins plus the 5 added are saved as 1505, and Bak1 is saved as 1505 × 2
		// + 3 = 3013.
		Assert.Equal(1505, PlayerPrefs.GetInt("Coin"));
		Assert.Equal(3013, PlayerPrefs.GetInt("Bak1"));
		Time.timeScale = 1;
		ui.SendMessage("OnApplicationPause", true);
		// Two pause messages in a row load PauseUI only once more, giving 2 loads in total.
		ui.SendMessage("OnApplicationPause", true);
		Run(Frame);
		Assert.Equal(2, EngineHost.LoadedScenes.Count(s => s == "PauseUI"));
	}

	[Fact]
	public void There_is_no_pause_once_the_battle_is_over_or_in_the_story()
	{
		UICtr ui = Battle(2);
		Run(1.1f);
		// Setting isOver directly stands in for a finished battle, and neither Escape nor an app
		// pause may then stop time.
		ui.isOver = true;
		EngineHost.PressKey(KeyCode.Escape);
		Run(Frame);
		ui.SendMessage("OnApplicationPause", true);
		Run(Frame);
		Assert.Equal(1, Time.timeScale);

		ui = Battle(0);
		Run(1.1f);
		EngineHost.PressKey(KeyCode.Escape);
		ui.SendMessage("OnApplicationPause", true);
		Run(Frame);
		Assert.Equal(1, Time.timeScale);
		Assert.DoesNotContain("PauseUI", EngineHost.LoadedScenes);
	}

	[Fact]
	public void The_story_plays_its_timed_steps_and_a_skip_saves_stage_1_and_closes_the_door()
	{
		Battle(0);
		StoryLevelManager story = Find<StoryLevelManager>();
		Assert.Equal("UICamera", story.transform.parent.name);
		// Story steps are checked cumulatively: black bars by 1.1 s, hero1 by 6.3 s, the first
		// speech by 8.7 s, and the stage start by 14.2 s.
		Run(1.1f);
		Assert.True(story.blackBarTop.activeSelf && story.blackBarBottom.activeSelf);
		Run(5.2f);
		Assert.True(story.hero1.activeSelf);
		Run(2.4f);
		Assert.True(story.hero1Speek1.activeSelf);
		Assert.False(StageList.StageStart);
		Assert.Equal(2, FindAll<SoldiersAI2d>().Length);
		Assert.NotEqual(0, Find<ArrowCtr>().currWp.transform.eulerAngles.z);
		Run(5.5f);
		Assert.True(StageList.StageStart);
		Assert.True(Find<ArrowCtr>().isAutoShoot && Find<ArrowCtr>().autoShootStart);
		Assert.True(story.skipBtn.activeSelf);
		Assert.False(story.hero1Speek1.activeSelf);
		story.SendMessage("ClickSkipBtn");
		// A skip moves the stage to 1 at once; the saved Stage and the menu load follow one frame
		// later.
		Assert.Equal(1, GameConstants.Stage);
		Assert.Contains("GoogleAnalyticsEvent UI Click UI Skip Story 0", ThirdPartUtil.Calls);
		Run(Frame);
		Assert.Equal(1, PlayerPrefs.GetInt("Stage"));
		Assert.Equal("MainMenuUI", LastScene);
		Assert.Equal(1, Time.timeScale);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void When_the_castle_falls_in_the_story_its_ending_plays_on_real_time_and_exits_to_stage_1()
	{
		Battle(0);
		StoryLevelManager story = Find<StoryLevelManager>();
		Run(6.3f);
		Camera.main.GetComponent<Castle>().BeInjured(1000);
		Run(Frame);
		Assert.Equal(0, Time.timeScale);
		Assert.True(story.hero2_3.activeSelf);
		Assert.Contains("sound32", Played);
		story.SendMessage("ClickSkipBtn");
		// Once the castle has fallen a skip is ignored, and the stage stays 0 while the ending
		// runs on real time with Time.timeScale at 0.
		Assert.Equal(0, GameConstants.Stage);
		Run(0.9f);
		Assert.True(story.hero2Speek3.GetComponent<UILabel>().enabled);
		Assert.True(RunUntil(() => LastScene == "MainMenuUI", 7));
		Assert.Equal(1, PlayerPrefs.GetInt("Stage"));
		// The story's ending replaces the normal defeat screen, so EndAnimUI is never loaded.
		Assert.DoesNotContain("EndAnimUI", EngineHost.LoadedScenes);
	}
}

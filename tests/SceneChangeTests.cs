/*
 * Checks LoadingDoorCtr, the door that opens when a scene starts and closes before loading its
 * levelName. On the menu the door opens with its sound and turns inactive once levelLoadEnd is
 * set, between 0.9 and 1.1 s. DoClose reactivates it, plays doorClose, resets Time.timeScale to 1
 * and loads the level on the next frame.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Job 22: the loading door that opens on a scene and closes into the next.</summary>
public class SceneChangeTests : GameTest
{
	[Fact]
	public void The_menu_door_opens_then_closing_it_caches_the_levels_and_loads_its_level()
	{
		Seed();
		GameConstants.Stage = 3;
		GameConstants.SkillItems[1] = 7;
		EngineHost.LoadScene("MainMenuUI");
		LoadingDoorCtr door = Find<LoadingDoorCtr>();
		Run(0.9f);
		Assert.Contains("doorOpen", Played);
		Assert.False(door.levelLoadEnd);
		Assert.True(door.gameObject.activeSelf);
		Run(0.2f);
		Assert.True(door.levelLoadEnd);
		Assert.False(door.gameObject.activeSelf);
		door.SendMessage("DoClose");
		// DoClose caches the levels at once: AgilityLv already reads the 7 stored in
		// SkillItems[1], before the next frame loads the battle.
		Assert.Equal(7, GameConstants.AgilityLv);
		EngineHost.Step(Frame);
		Assert.Equal(Scenes.Battle, Application.loadedLevelName);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void Closing_from_a_stopped_game_shows_the_door_plays_its_sound_and_restores_time()
	{
		Seed();
		EngineHost.LoadScene("MainMenuUI");
		LoadingDoorCtr door = Find<LoadingDoorCtr>();
		Run(1.1f);
		door.levelName = "GameOverUI";
		// Time is stopped before closing to prove DoClose restores it to 1.
		Time.timeScale = 0;
		door.DoClose();
		Assert.True(door.gameObject.activeSelf);
		Assert.Equal("doorClose", Played.Last());
		Assert.Equal(1, Time.timeScale);
		EngineHost.Step(Frame);
		Assert.Equal("GameOverUI", Application.loadedLevelName);
		Assert.Empty(EngineHost.Errors);
	}
}

/*
 * Loads the main menu with chosen prefs and static counters and checks how DailyTaskManager picks
 * the day's tasks, shows progress and pays rewards. It also checks how that state survives scene
 * loads and restarts. Tasks and counters live both in static fields and in the TASK1 to TASK3
 * prefs. A saved TaskDate equal to today keeps them.
 */
using System;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>Job 14: the daily task panel of the main menu.</summary>
public class DailyTaskTests : GameTest
{
	/// <summary>
	/// This matches the stored TaskDate format, so a value saved today compares equal.
	/// </summary>
	static string Today => DateTime.Now.ToString("yyyy-MM-dd");

	static DailyTaskManager Menu()
	{
		EngineHost.LoadScene("MainMenuUI");
		// Two frames let the manager read its state and refresh its labels and buttons.
		Run(2 * Frame);
		return Find<DailyTaskManager>();
	}

	static void Saved(int task1, int counter1, int task2, int counter2, int counter3)
	{
		PlayerPrefs.SetString("TaskDate", Today);
		PlayerPrefs.SetInt("TASK1", task1);
		PlayerPrefs.SetInt("TASK1_COUNTER", counter1);
		PlayerPrefs.SetInt("TASK2", task2);
		PlayerPrefs.SetInt("TASK2_COUNTER", counter2);
		// The third task is 31 in every case here, the same one a new day picks.
		PlayerPrefs.SetInt("TASK3", 31);
		PlayerPrefs.SetInt("TASK3_COUNTER", counter3);
	}

	/// <summary>The app quits and starts again: the class's state is gone, the prefs come back from the file.</summary>
	static DailyTaskManager Restart()
	{
		EngineHost.LoadScene("MainMenuUI");
		// Each non-constant static field gets a fresh instance of its type, so no in-memory state
		// from before the restart remains.
		foreach (FieldInfo f in typeof(DailyTaskManager).GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
			if (!f.IsLiteral) f.SetValue(null, Activator.CreateInstance(f.FieldType));
		EngineHost.ReloadPrefs();
		Run(2 * Frame);
		return Find<DailyTaskManager>();
	}

	[Fact]
	public void A_new_day_picks_tasks_resets_the_counters_and_pays_the_offer_wall_task_once()
	{
		Seed();
		// A long-past date starts a new day, so the stale counters and the task 3 reward flag set
		// here must all come back as 0.
		PlayerPrefs.SetString("TaskDate", "2000-01-01");
		PlayerPrefs.SetInt("TASK3_GOT_REWARD", 1);
		DailyTaskManager.task1Counter = 40;
		DailyTaskManager.task3Counter = 1;
		DailyTaskManager tasks = Menu();
		Assert.Equal(Today, PlayerPrefs.GetString("TaskDate"));
		Assert.InRange(PlayerPrefs.GetInt("TASK1"), 11, 14);
		Assert.InRange(PlayerPrefs.GetInt("TASK2"), 21, 25);
		Assert.Equal(31, PlayerPrefs.GetInt("TASK3"));
		Assert.Equal(0, DailyTaskManager.task1Counter + DailyTaskManager.task3Counter + PlayerPrefs.GetInt("TASK3_GOT_REWARD"));
		Assert.Equal("0%", tasks.progressLabel1.text);
		Assert.False(tasks.tips.activeSelf);

		DailyTaskManager.task3Counter = 1;
		// Task 3 needs one completion, and two frames later its reward button and the tips marker
		// show.
		Run(2 * Frame);
		Assert.True(tasks.buttonTask3.activeSelf);
		Assert.True(tasks.tips.activeSelf);
		int gems = GameConstants.GetGem();
		tasks.SendMessage("GetRewardTask3");
		Run(Frame);
		Assert.Equal(gems + 6, GameConstants.GetGem());
		Assert.False(tasks.buttonTask3.activeSelf);
		Assert.True(tasks.task3_Compelted.activeSelf);
		Assert.False(tasks.tips.activeSelf);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void A_restart_the_same_day_keeps_the_saved_tasks_and_shows_their_progress_until_the_target()
	{
		Seed();
		Saved(11, 37, 23, 59, 0);
		DailyTaskManager tasks = Menu();
		Assert.Equal(11, PlayerPrefs.GetInt("TASK1"));
		Assert.Equal(37, DailyTaskManager.task1Counter);
		Assert.Equal("1.Kill 50 zombies.", tasks.task1Title.text);
		Assert.Equal("500", tasks.rewardNum1.text);
		Assert.True(tasks.gold1.activeSelf);
		Assert.False(tasks.gem1.activeSelf);
		// 37 of 50 zombies gives 74%, and the second task's 59 of its 60 gives 98%.
		Assert.Equal("74%", tasks.progressLabel1.text);
		Assert.Equal("98%", tasks.progressLabel2.text);
		Assert.False(tasks.buttonTask2.activeSelf);
		Assert.True(DailyTaskManager.isTask2_TrainSoldiers());

		// Reaching 60 completes task 2: its button replaces the progress label, and
		// isTask2_TrainSoldiers turns false.
		DailyTaskManager.task2Counter = 60;
		Run(Frame);
		Assert.True(tasks.buttonTask2.activeSelf);
		Assert.False(tasks.progressLabel2.gameObject.activeSelf);
		Assert.False(DailyTaskManager.isTask2_TrainSoldiers());
		// Leaving the menu saves the counters to prefs.
		EngineHost.LoadScene("BuyUI");
		Assert.Equal(60, PlayerPrefs.GetInt("TASK2_COUNTER"));
		DailyTaskManager.task1Counter++;
		Menu();
		// Reloading the menu in the same session keeps the in-memory 38 rather than rereading the
		// saved 37.
		Assert.Equal(38, DailyTaskManager.task1Counter);
	}

	[Fact]
	public void Rewards_pay_in_their_tasks_currency_the_all_done_bonus_follows_and_none_is_offered_after_a_restart()
	{
		Seed();
		Saved(12, 1, 23, 60, 1);
		DailyTaskManager tasks = Menu();
		Assert.True(tasks.gem1.activeSelf);
		Assert.True(tasks.gold2.activeSelf);
		int coins = GameConstants.GetCoin(), gems = GameConstants.GetGem();
		// Task 12 pays 4 gems, task 23 pays 650 coins and task 3 pays 6 gems. The all-done bonus
		// then adds 2500 coins and 4 gems.
		tasks.SendMessage("GetRewardTask1");
		Assert.Equal(gems + 4, GameConstants.GetGem());
		tasks.SendMessage("GetRewardTask2");
		Assert.Equal(coins + 650, GameConstants.GetCoin());
		tasks.SendMessage("GetRewardTask3");
		Run(Frame);
		Assert.True(tasks.buttonTaskAll.activeSelf);
		Assert.True(tasks.tips.activeSelf);
		tasks.SendMessage("GetRewardTaskAll");
		Run(Frame);
		Assert.Equal(coins + 650 + 2500, GameConstants.GetCoin());
		Assert.Equal(gems + 4 + 6 + 4, GameConstants.GetGem());
		Assert.False(tasks.buttonTaskAll.activeSelf);
		Assert.False(tasks.tips.activeSelf);

		// After a restart every reward is already marked taken, so only the completed markers show
		// and no button is offered.
		tasks = Restart();
		Assert.False(tasks.tips.activeSelf);
		Assert.False(tasks.buttonTask1.activeSelf || tasks.buttonTask2.activeSelf || tasks.buttonTask3.activeSelf || tasks.buttonTaskAll.activeSelf);
		Assert.True(tasks.task1_Completed.activeSelf && tasks.task2_Compelted.activeSelf && tasks.task3_Compelted.activeSelf && tasks.taskAll_Completed.activeSelf);
		Assert.Empty(EngineHost.Errors);
	}
}

/*
 * Checks the main menu's online reward countdown through its chain of timed steps. Menu seeds
 * GameConstants, loads MainMenuUI and steps one frame so OnlineRewardsManager is live. The tests
 * advance time in whole seconds with EngineHost.Run(n, 1) and then take one more 1-second Step,
 * which pins the moment a step completes to its exact length. Rewards are claimed through
 * SendMessage("ClickReward"), and the next step's timer, label and buttons are then checked. The
 * countdown lives in CountdownTimer, so it survives the menu being reloaded.
 */
using UnityEngine;
using Xunit;

/// <summary>Job 15: the online reward countdown of the main menu and its five steps.</summary>
public class OnlineRewardTests : GameTest
{
	static OnlineRewardsManager Menu()
	{
		Seed();
		EngineHost.LoadScene("MainMenuUI");
		EngineHost.Step(Frame);
		return Find<OnlineRewardsManager>();
	}

	[Fact]
	public void The_first_step_ends_after_90_seconds_and_its_reward_pays_200_coins_and_starts_the_210_second_step()
	{
		OnlineRewardsManager online = Menu();
		online.SendMessage("ClickShow");
		EngineHost.Step(Frame);
		Assert.Equal("00:01:30", online.timeLeft.text);
		Assert.True(online.step1Obj.activeSelf);
		// 89 one-second steps leave 1 second on the 90-second clock, so the reward is not ready
		// yet; the next 1-second Step completes it.
		EngineHost.Run(89, 1);
		Assert.False(online.rewardBtnComplete.activeSelf);
		EngineHost.Step(1);
		Assert.True(online.rewardBtnComplete.activeSelf);
		Assert.False(online.rewardBtnUncomplete.activeSelf);
		Assert.True(online.enterBtnAnim.enabled);

		int coins = GameConstants.GetCoin();
		online.SendMessage("ClickReward");
		EngineHost.Step(Frame);
		Assert.Equal(coins + 200, GameConstants.GetCoin());
		Assert.True(online.step2Obj.activeSelf);
		Assert.False(online.step1Obj.activeSelf);
		// The second step lasts 210 s, shown as 00:03:30.
		Assert.Equal("00:03:30", online.timeLeft.text);
		Assert.True(online.rewardBtnUncomplete.activeSelf);
		Assert.False(online.rewardBtnComplete.activeSelf);
		Assert.False(online.enterBtnAnim.enabled);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void Each_later_step_lasts_its_own_time_and_pays_its_own_reward_and_the_fifth_leads_back_to_the_first()
	{
		Menu();
		// 45 s pass before the reload and 20 after it, so about 90 - 45 - 20 = 25 s remain; the
		// range allows 24 because of the extra frame.
		EngineHost.Run(45, 1);
		EngineHost.LoadScene("MainMenuUI");
		EngineHost.Run(20, 1);
		// The copy the second load made is destroyed after its first frame.
		Assert.InRange(CountdownTimer.GetTime(), 24, 25);
		// The remaining 25 s finish the first step before its reward is claimed.
		EngineHost.Run(25, 1);
		OnlineRewardsManager online = Find<OnlineRewardsManager>();
		online.SendMessage("ClickReward");
		// Each row is a step object, its length in seconds and the coins and gems its reward adds.
		foreach (var (step, seconds, coins, gems) in new[] { (online.step2Obj, 210, 100, 1), (online.step3Obj, 450, 400, 1), (online.step4Obj, 810, 500, 2), (online.step5Obj, 1200, 1000, 5) })
		{
			Assert.True(step.activeSelf);
			EngineHost.Run(seconds - 1, 1);
			Assert.False(online.rewardBtnComplete.activeSelf);
			EngineHost.Step(1);
			Assert.True(online.rewardBtnComplete.activeSelf);
			int c = GameConstants.GetCoin(), g = GameConstants.GetGem();
			online.SendMessage("ClickReward");
			// seconds sits on both sides so that a failed assert shows which step's row broke.
			Assert.Equal((seconds, c + coins, g + gems), (seconds, GameConstants.GetCoin(), GameConstants.GetGem()));
		}
		Assert.True(online.step1Obj.activeSelf);
		Assert.False(online.step5Obj.activeSelf);
		// After the fifth reward the chain restarts at the first 90-second step.
		Assert.Equal(90, CountdownTimer.GetTime());
	}
}

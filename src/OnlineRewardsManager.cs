/*
 * Runs the online reward panel from the static CountdownTimer. Each frame it checks whether the
 * timer has ended, then switches the reward button to its ready state and starts the button
 * animation. Claiming pays the amount for the current step, restarts the timer and puts the button
 * back to waiting. SetUI shows the object for the step the timer reports.
 */
using UnityEngine;
using System;


public class OnlineRewardsManager : MonoBehaviour {

	public GameObject root;

	public TweenColor tween;

	public GameObject step1Obj;
	public GameObject step2Obj;
	public GameObject step3Obj;
	public GameObject step4Obj;
	public GameObject step5Obj;
	public GameObject rewardBtnUncomplete;
	public GameObject rewardBtnComplete;
	public UILabel timeLeft;

	public TweenRotation enterBtnAnim;
	/// <summary>
	/// Stops Update from repeating the ready switch on every frame after the timer ends.
	/// ClickReward clears it again.
	/// </summary>
	bool canReward = false;

	MusicManager musicManager;
	void Start(){
		musicManager = GameObject.Find("MusicManager").GetComponent<MusicManager>();
		SetUI ();
	}

	void Update(){
		if (!canReward && CountdownTimer.IsEnd ()) {
			canReward = true;

			rewardBtnUncomplete.SetActive(false);
			rewardBtnComplete.SetActive(true);
			enterBtnAnim.enabled = true;
		}

		if(root.activeSelf){
			// Shows the remaining seconds as a TimeSpan; for example, 125 seconds reads 00:02:05.
			// The label is updated only while the panel is visible.
			timeLeft.text = TimeSpan.FromSeconds(CountdownTimer.GetTime()).ToString();
		}
	}

	/// <summary>
	/// Amounts by step: 1 pays 200 coins, 2 pays 100 coins and 1 gem, 3 pays 400 coins and 1 gem, 4
	/// pays 500 coins and 2 gems, and 5 pays 1000 coins and 5 gems. Any other step pays nothing but
	/// still restarts the timer.
	/// </summary>
	void ClickReward(){
		musicManager.PlaySound (MusicManager.SOUND_SKILL_REWARD,1);
		
		if (CountdownTimer.StepNum () == 1) {
			GameConstants.AddCoin(200);
			GameConstants.SaveCoin();
			ThirdPartUtil.GoogleAnalyticsEvent("IAP", "Online Reward", "Get Gold",200);
		} else if (CountdownTimer.StepNum () == 2) {
			GameConstants.AddCoin(100);
			GameConstants.AddGem(1);
			GameConstants.SaveCoin();
			GameConstants.SaveGem();
			ThirdPartUtil.GoogleAnalyticsEvent("IAP", "Online Reward", "Get Gold",100);
			ThirdPartUtil.GoogleAnalyticsEvent("IAP", "Online Reward", "Get Gem",1);
		} else if (CountdownTimer.StepNum () == 3) {
			GameConstants.AddCoin(400);
			GameConstants.AddGem(1);
			GameConstants.SaveCoin();
			GameConstants.SaveGem();
			ThirdPartUtil.GoogleAnalyticsEvent("IAP", "Online Reward", "Get Gold",400);
			ThirdPartUtil.GoogleAnalyticsEvent("IAP", "Online Reward", "Get Gem",1);
		} else if (CountdownTimer.StepNum () == 4) {
			GameConstants.AddCoin(500);
			GameConstants.AddGem(2);
			GameConstants.SaveCoin();
			GameConstants.SaveGem();
			ThirdPartUtil.GoogleAnalyticsEvent("IAP", "Online Reward", "Get Gold",500);
			ThirdPartUtil.GoogleAnalyticsEvent("IAP", "Online Reward", "Get Gem",2);
		} else if (CountdownTimer.StepNum () == 5) {
			GameConstants.AddCoin(1000);
			GameConstants.AddGem(5);
			GameConstants.SaveCoin();
			GameConstants.SaveGem();
			ThirdPartUtil.GoogleAnalyticsEvent("IAP", "Online Reward", "Get Gold",1000);
			ThirdPartUtil.GoogleAnalyticsEvent("IAP", "Online Reward", "Get Gem",5);
		}


		// SetUI runs after DoStart so that the step objects follow the step the timer reports
		// after the restart.
		CountdownTimer.DoStart();
		SetUI();
		canReward = false;

		rewardBtnUncomplete.SetActive(true);
		rewardBtnComplete.SetActive(false);
		enterBtnAnim.enabled = false;
		// The rotation tween can be stopped mid-turn, so the rotation is set back to identity to
		// leave the button upright.
		enterBtnAnim.gameObject.transform.rotation = Quaternion.identity;
	}

	void ClickClose(){
		root.SetActive (false);
		tween.enabled = true;
		tween.Reset ();
	}

	void ClickShow(){
		root.SetActive (true);
	}

	/// <summary>
	/// Shows only the step object that matches StepNum. A value outside 1 to 5 leaves all five
	/// objects as they were.
	/// </summary>
	void SetUI(){
		if (CountdownTimer.StepNum () == 1) {
			step1Obj.SetActive(true);
			step2Obj.SetActive(false);
			step3Obj.SetActive(false);
			step4Obj.SetActive(false);
			step5Obj.SetActive(false);
		} else if (CountdownTimer.StepNum () == 2) {
			step1Obj.SetActive(false);
			step2Obj.SetActive(true);
			step3Obj.SetActive(false);
			step4Obj.SetActive(false);
			step5Obj.SetActive(false);
		} else if (CountdownTimer.StepNum () == 3) {
			step1Obj.SetActive(false);
			step2Obj.SetActive(false);
			step3Obj.SetActive(true);
			step4Obj.SetActive(false);
			step5Obj.SetActive(false);
		} else if (CountdownTimer.StepNum () == 4) {
			step1Obj.SetActive(false);
			step2Obj.SetActive(false);
			step3Obj.SetActive(false);
			step4Obj.SetActive(true);
			step5Obj.SetActive(false);
		} else if (CountdownTimer.StepNum () == 5) {
			step1Obj.SetActive(false);
			step2Obj.SetActive(false);
			step3Obj.SetActive(false);
			step4Obj.SetActive(false);
			step5Obj.SetActive(true);
		}
	}
}

/*
 * Shows a daily special offer with a countdown to local midnight. On the first start of each
 * calendar day it clears the stored purchase flag and opens the panel unless the stage is 1 or 6;
 * later starts on the same day reload the flag. Once isBuyOffer is 1 the offer button is hidden.
 * While the button is visible, its countdown is recalculated about once a second.
 */
using UnityEngine;
using System;

public class SpecialOfferManager : MonoBehaviour {

	/// <summary>
	/// Set to 1 once the offer has been bought. It is public and static, so Update hides the button
	/// as soon as any code sets it.
	/// </summary>
	public static int isBuyOffer = 0;

	public GameObject btnSpecialOffer;
	public GameObject root;

	public TweenColor tween;
	private const int OFFER_7W_GOLD = 11;
	private const int OFFER_320_GEMS = 12;
	private const int OFFER_720_GEMS = 13;
	private const int OFFER_VIP = 14;

	/// <summary>
	/// Only OFFER_VIP is ever assigned, so it is the only case the switches in Start and
	/// ClickPurchase handle.
	/// </summary>
	private int offerType = OFFER_VIP;

	public UILabel countdownOut;
	public UILabel countdown;
	public GameObject goldObj;
	public GameObject gemObj1;
	public GameObject gemObj2;
	public GameObject gemObj3;

	private float timer = 0;

	TimeSpan timeOfDay;
	TimeSpan oneDay = new TimeSpan(24, 0, 0);
	TimeSpan timeLeft;

	void Start(){
		string dateTime = PlayerPrefs.GetString ("OfferDate");
		string today = System.DateTime.Now.ToString ("yyyy-MM-dd");

		if (today != dateTime) {  //new day
			PlayerPrefs.SetString("OfferDate",today);

			countdown.text = "24:00:00";

			offerType = OFFER_VIP;

			PlayerPrefs.SetInt("offerType", offerType);

			isBuyOffer = 0;
			PlayerPrefs.SetInt("isBuyOffer",isBuyOffer);
			if(GameConstants.Stage != 1 && GameConstants.Stage != 6){
				root.SetActive(true);
			}

		} else {
			offerType = OFFER_VIP;

			isBuyOffer = PlayerPrefs.GetInt("isBuyOffer");

			timeOfDay = new TimeSpan(DateTime.Now.Hour,DateTime.Now.Minute,DateTime.Now.Second);
			// Time left until midnight; for example, at 15:20:10 it is 8:39:50. The parts are not
			// zero-padded, so 8 hours, 5 minutes and 3 seconds reads 8:5:3.
			timeLeft = oneDay.Subtract(timeOfDay).Duration();

			countdown.text = timeLeft.Hours.ToString()
				+ ":" + timeLeft.Minutes.ToString() + ":" + timeLeft.Seconds.ToString();

		}

		switch (offerType) {
		case OFFER_VIP:
			goldObj.SetActive(false);
			gemObj1.SetActive(false);
			gemObj2.SetActive(false);
			gemObj3.SetActive(true);
			break;
		}
		
		countdownOut.text = countdown.text;

		if(isBuyOffer == 1){
			HideOffer();
		}
	}
	void Update(){
		if(isBuyOffer == 1 && btnSpecialOffer.activeSelf){
			HideOffer();
		}
		if(btnSpecialOffer.activeSelf){
			timer += Time.deltaTime;
			// Setting the timer back to 0 drops the extra fraction of a second, so the label
			// refreshes in roughly one-second steps.
			if(timer >= 1){
				timer = 0;
				timeOfDay = new TimeSpan(DateTime.Now.Hour,DateTime.Now.Minute,DateTime.Now.Second);
				timeLeft = oneDay.Subtract(timeOfDay).Duration();
				
				countdown.text = timeLeft.Hours.ToString()
					+ ":" + timeLeft.Minutes.ToString() + ":" + timeLeft.Seconds.ToString();
				countdownOut.text = countdown.text;
			}
		}
	}

	void ShowOffer(){
		root.SetActive (true);
	}
	void ClickClose()
	{
		root.SetActive (false);
		tween.enabled = true;
		tween.Reset ();
	}

	void HideOffer(){
		btnSpecialOffer.SetActive(false);
	}
	//0 false delete
	//1 true delete
	void ClickPurchase(){
		if (GameConstants.isInstallFreedom) {
			return;
		}
		switch(offerType){
		case OFFER_VIP:
			ThirdPartUtil.PurchasePay("ft_hz_s_1");
			ClickClose();
			break;
		}
	}




}

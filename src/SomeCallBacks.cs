/*
 * Turns purchase and reward messages into coins, gems and flags in GameConstants, saving each
 * change at once and reporting purchases through ThirdPartUtil. Awake and each regain of focus
 * poll AndroidUtil for virtual cash, and its callback adds coins and advances
 * DailyTaskManager.task3Counter. The handlers are private and most have no caller in this class,
 * so they are reached by name, as Unity messages are.
 */
using System;
using UnityEngine;

public class SomeCallBacks : MonoBehaviour
{
		
	void Awake ()
	{
		AddVirtualCash();
	}
	
	void PaidSuccess() // called from Android Purchase completed successfully.
	{
		CheckPayItems ();
	}
	
	void AddVirtualCash()
	{
		CheckVirualCash ();
	}
	
	void AddAarkiCash ()
	{
		CheckAarkiCash ();
	}
	
	/// <summary>
	/// int.Parse throws on null, non-numeric or out-of-range text, so a bad gold string adds and
	/// saves nothing.
	/// </summary>
	void AddGiftGold(string gold)
	{
		GameConstants.AddCoin (int.Parse (gold));
		GameConstants.SaveCoin ();
	}
	
	void AddGiftGem(string gem)
	{
		GameConstants.AddGem (int.Parse (gem));
		GameConstants.SaveGem ();
	}
	
	void OnApplicationFocus(bool focus)
	{
		if(focus == true) 
		{
			CheckPayItems ();
			AddVirtualCash();
		}
	}
	
	void PaySuccess(string sku)
	{
		// An unknown sku matches no case and grants nothing, and every case saves what it added at
		// once. ft_hz_gold_3, ft_hz_gem_3, ft_hz_gem_6 and ft_hz_s_1 also set isAdFree to 1 and
		// store it. For example, ft_hz_gem_2 adds 160 gems and reports 9.99.
		switch(sku)
		{
		case "ft_hz_gold_1":
			GameConstants.AddCoin(12000);
			GameConstants.SaveCoin();
			ThirdPartUtil.CountlyEvent ("IAP", 1.99f);
			ThirdPartUtil.AdxEvent ("1.99");
			break;
		case "ft_hz_gold_2":
			GameConstants.AddCoin(35000);
			GameConstants.SaveCoin();
			ThirdPartUtil.CountlyEvent ("IAP", 4.99f);
			ThirdPartUtil.AdxEvent ("4.99");
			break;
		case "ft_hz_gold_3":
			GameConstants.AddCoin(150000);
			GameConstants.SaveCoin();
			GameConstants.isAdFree = 1;
			PlayerPrefs.SetInt("isAdFree", GameConstants.isAdFree);
			ThirdPartUtil.CountlyEvent ("IAP", 19.99f);
			ThirdPartUtil.AdxEvent ("19.99");
			break;
		case "ft_hz_gem_1":
			GameConstants.AddGem(70);
			GameConstants.SaveGem();
			ThirdPartUtil.CountlyEvent ("IAP", 4.99f);
			ThirdPartUtil.AdxEvent ("4.99");
			break;
		case "ft_hz_gem_2":
			GameConstants.AddGem(160);
			GameConstants.SaveGem();
			ThirdPartUtil.CountlyEvent ("IAP", 9.99f);
			ThirdPartUtil.AdxEvent ("9.99");
			break;
		case "ft_hz_gem_3":
			GameConstants.AddGem(360);
			GameConstants.SaveGem();
			GameConstants.isAdFree = 1;
			PlayerPrefs.SetInt("isAdFree", GameConstants.isAdFree);
			ThirdPartUtil.CountlyEvent ("IAP", 19.99f);
			ThirdPartUtil.AdxEvent ("19.99");
			break;
		case "ft_hz_gem_4":
			GameConstants.AddGem(90);
			GameConstants.SaveGem();
			ThirdPartUtil.CountlyEvent ("IAP", 4.99f);
			ThirdPartUtil.AdxEvent ("4.99");
			break;
		case "ft_hz_gem_5":
			GameConstants.AddGem(200);
			GameConstants.SaveGem();
			ThirdPartUtil.CountlyEvent ("IAP", 9.99f);
			ThirdPartUtil.AdxEvent ("9.99");
			break;
		case "ft_hz_gem_6":
			GameConstants.AddGem(420);
			GameConstants.SaveGem();
			GameConstants.isAdFree = 1;
			PlayerPrefs.SetInt("isAdFree", GameConstants.isAdFree);
			ThirdPartUtil.CountlyEvent ("IAP", 19.99f);
			ThirdPartUtil.AdxEvent ("19.99");
			break;
		case "ft_hz_s_1":
			GameConstants.AddCoin(600000);
			GameConstants.SaveCoin();
			GameConstants.AddGem(1500);
			GameConstants.SaveGem();
			GameConstants.isAdFree = 1;
			PlayerPrefs.SetInt("isAdFree", GameConstants.isAdFree);
			// Only this pack also marks the special offer as bought.
			SpecialOfferManager.isBuyOffer = 1;
			PlayerPrefs.SetInt("isBuyOffer", SpecialOfferManager.isBuyOffer);
			ThirdPartUtil.CountlyEvent ("IAP", 79.99f);
			ThirdPartUtil.AdxEvent ("79.99");
			break;
		}
	}
	
	void CheckPayItems ()
	{
	}
	
	void CheckVirualCash ()
	{		
	// The try covers only the call that hands over the callback, so if the callback runs later its
	// exceptions fall outside it. Each run of the callback adds count coins and one task-counter
	// step.
	try{
		AndroidUtil.CheckVirtualCash((int count)=>{
			GameConstants.AddCoin (count);
			GameConstants.SaveCoin ();
			ThirdPartUtil.CountlyEvent ("OFFERWALL_COMPLETE", count);
			DailyTaskManager.task3Counter ++;
			PlayerPrefs.SetInt("TASK3_COUNTER", DailyTaskManager.task3Counter);
		});
		}catch(Exception e){
			Debug.Log(e);
		}
		
	}
	
	void CheckAarkiCash ()
	{
	}
}

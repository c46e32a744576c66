/*
 * Drives the shop page: Start reveals the discount and ad-free groups from GameConstants flags,
 * and the click handlers start purchases, open the offer wall, or close the page through the
 * loading door. Every buy handler returns early when GameConstants.isInstallFreedom is set, and
 * the gem handlers choose between two product IDs depending on GameConstants.isDiscount.
 */
using UnityEngine;
using System;

public class BuyPageCtr : MonoBehaviour {
	
	public LoadingDoorCtr loadingDoor;
	
	public GameObject discountObjs;
	public GameObject adFreeObjs;
	
	void Awake(){
		Input.multiTouchEnabled = false;
	}
	
	void Start ()
	{
		if (GameConstants.isDiscount)
		{
			discountObjs.SetActiveRecursively(true);
		}
		
		if (GameConstants.isAdFree == 0)
		{
			adFreeObjs.SetActiveRecursively(true);
		}
	}
	
	private void ClickBack(){
		// Closing is ignored while a level is still loading or when no door is assigned.
		if(!Application.isLoadingLevel && loadingDoor != null){
			loadingDoor.DoClose();
		}
	}
	
	private void ClickFreeCoins()
	{
		
		try
		{
			// Any exception from the offer wall call is only logged, so the page stays usable.
			ThirdPartUtil.ShowOfferWall();			
		}catch(Exception e)
		{
			Debug.Log(e);
		}
	}
	
	private void ClickBuyCoin1() 
	{
		if (GameConstants.isInstallFreedom) 
		{
			return;
		}
		
		ThirdPartUtil.PurchasePay("ft_hz_gold_1");
	}
	
	private void ClickBuyCoin2() 
	{
		if (GameConstants.isInstallFreedom) 
		{
			return;
		}
		
		ThirdPartUtil.PurchasePay("ft_hz_gold_2");
	}
	
	private void ClickBuyCoin3() 
	{
		if (GameConstants.isInstallFreedom) 
		{
			return;
		}
		
		ThirdPartUtil.PurchasePay("ft_hz_gold_3");
	}
	
	private void ClickBuyGem1() 
	{
		if (GameConstants.isInstallFreedom) 
		{
			return;
		}
				
		// With a discount active a different product ID is requested for the same slot;
		// ClickBuyGem2 and ClickBuyGem3 follow the same pattern.
		if (GameConstants.isDiscount)
		{
			ThirdPartUtil.PurchasePay("ft_hz_gem_4");
		}
		else
		{
			ThirdPartUtil.PurchasePay("ft_hz_gem_1");
		}
	}
	
	private void ClickBuyGem2() 
	{
		if (GameConstants.isInstallFreedom) 
		{
			return;
		}
		
		if (GameConstants.isDiscount)
		{
			ThirdPartUtil.PurchasePay("ft_hz_gem_5");
		}
		else
		{
			ThirdPartUtil.PurchasePay("ft_hz_gem_2");
		}
		
	}
	
	private void ClickBuyGem3() 
	{
		if (GameConstants.isInstallFreedom) 
		{
			return;
		}
		
		if (GameConstants.isDiscount)
		{
			ThirdPartUtil.PurchasePay("ft_hz_gem_6");
		}
		else
		{
			ThirdPartUtil.PurchasePay("ft_hz_gem_3");
		}
		
	}
	
	private void ClickBuyPack() {
		if (GameConstants.isInstallFreedom) 
		{
			return;
		}
	}
	
	void Update(){
		// The Escape key takes the same path as the back button.
		if(Input.GetKeyDown(KeyCode.Escape)){
			ClickBack();
		}
	}
}

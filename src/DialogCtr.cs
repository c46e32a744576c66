/*
 * Shows a modal dialog whose content comes from static flags; Awake reads them at once, so Init
 * must run before the dialog object is instantiated. Show pauses the game with Time.timeScale 0
 * and pops the panel in with a tween that ignores the time scale. Hide restores the time scale and
 * shrinks the panel, and the tween's completion callback CloseDialog destroys the dialog.
 */
using UnityEngine;

public class DialogCtr : MonoBehaviour {
	
	public GameObject panel = null;
	public GameObject label_No_Coin = null;
	public GameObject label_No_Gem = null;
	public GameObject label_Rate = null;	
	public GameObject label_Discount = null;
	
	public GameObject btnOk = null;
	public GameObject btnBuy = null;
	public GameObject btnFreeGold = null;
	public GameObject btnFreeGems = null;
	
	public GameObject btnOfferWallGold = null;
	public GameObject btnOfferWallGem = null;
	
	/// <summary>
	/// Being static, these flags stay set after a dialog closes, so each new dialog needs a fresh
	/// Init call or it repeats the previous choice.
	/// </summary>
	public static bool isNoCoin = false;
	public static bool isNoGem = false;
	public static bool isRate = false;
	public static bool isDiscount = false;
	public static bool isJumpToShop = false;
	public static bool isOfferWall = false;

	public static void Init(bool noCoin, bool noGem, bool rate,
		 bool discount, bool toShop, bool offerWall){

		isNoCoin = noCoin;
		isNoGem = noGem;
		isRate = rate;
		isDiscount = discount;
		isJumpToShop = toShop;
		isOfferWall = offerWall;
	}

	void Awake () {
		ShowLabel();
		Show();
	}
	
	private void ShowLabel()
	{
		if (isNoCoin)
		{
			label_No_Coin.SetActiveRecursively(true);
			
			if (isJumpToShop)
			{
				btnFreeGold.SetActiveRecursively(true);
				btnBuy.SetActiveRecursively(true);
			}
			else
			{
				btnOk.SetActiveRecursively(true);
			}
			
		}
		else if(isNoGem)
		{
			label_No_Gem.SetActiveRecursively(true);
			
			if (isJumpToShop)
			{
				btnBuy.SetActiveRecursively(true);
			}
			else
			{
				btnOk.SetActiveRecursively(true);
			}			
		}
		else if(isRate)
		{
			label_Rate.SetActiveRecursively(true);
			btnOk.SetActiveRecursively(true);
		}
		else if(isDiscount)
		{
			label_Discount.SetActiveRecursively(true);
			btnBuy.SetActiveRecursively(true);
		}
		else if (isOfferWall)
		{
			btnOfferWallGold.SetActive(true);
			btnOfferWallGem.SetActive(true);
		}
	}
	
	private void ClickClose(){
		Hide ();
	}
	
	private void ClickOk(){
		if(isRate){
			Application.OpenURL("market://details?id=com.lantevan.hellzombie");
			ThirdPartUtil.GoogleAnalyticsEvent("UI", "Click UI", "Rate_Dialog", 0);
		}
		Hide();
	}
	
	private void ClickBuy(){
		// Show paused the game, and this path leaves for the shop scene without calling Hide, so
		// the time scale is restored here.
		Time.timeScale = 1;
		Application.LoadLevelAsync("BuyUI");
	}
	
	private void ClickFreeGold()
	{
		ThirdPartUtil.ShowOfferWall();
		ThirdPartUtil.GoogleAnalyticsEvent("IAP", "Click OFFERWALL", "Dialog", 0);
		Hide();
	}
	
	private void ClickFreeGems()
	{
		
	}
	
	private void ClickOfferWallGold() 
	{
		ThirdPartUtil.ShowOfferWall();
		Hide();
	}
	
	private void ClickOfferWallGems()
	{
		ThirdPartUtil.ShowOfferWall();
		Hide();
	}
	
	void Show(){
		Time.timeScale = 0;				
		// The panel grows from zero width and height to its set scale in 0.6 seconds, even while
		// the game is paused.
		iTween.ScaleFrom(panel, iTween.Hash(Tags.ITWEEN_SCALE, new Vector3(0, 0, 1), Tags.ITWEEN_TIME, 0.6f, 
			Tags.ITWEEN_EASETYPE, iTween.EaseType.easeOutElastic, Tags.ITWEEN_IGNORE_TIMESCALE, true));
	}
	
	void Hide(){
		Time.timeScale = 1;
		iTween.ScaleTo(panel, iTween.Hash(Tags.ITWEEN_SCALE, new Vector3(0, 0, 1), Tags.ITWEEN_TIME, 0.4f, 
			Tags.ITWEEN_EASETYPE, iTween.EaseType.easeInBack, Tags.ITWEEN_ONCOMPLETE, "CloseDialog", 
			Tags.ITWEEN_ONCOMPLETE_TARGET, this.gameObject, Tags.ITWEEN_IGNORE_TIMESCALE, true));
	}
	
	void CloseDialog(){
		Destroy(this.gameObject);
	}
}

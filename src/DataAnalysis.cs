/*
 * Static tracking hooks called at offer-wall, shop, upgrade, weapon purchase, mana, food, game
 * start and game end events; every body is empty, so each call has no effect and needs no
 * instance.
 */
using UnityEngine;

public class DataAnalysis : MonoBehaviour {
	
	//offer
	public static void OpenOfferWallFrom(string pageName){
		
	}
	
	public static void ClickOfferWallGems(){
		
	}
	
	public static void CompleteOfferWallGems(){
		
	}
	
	public static void CompleteOfferWall(int getGold){
		
	}
	
	
	//shop
	public static void OpenShopFrom(string pageName){
		
	}
	
	public static void ClickShopItemGold(int buyGold){
		
	}
	
	public static void ClickShopItemGem(int buyGem){
		
	}
	
	public static void CompleteBuyGold(int buyGold){

	}
	
	public static void CompleteBuyGem(int buyGem){
		
	}
	
	
	public static void UpgradeSkillGold(int id,int index){
		
	}
	
	public static void UpgradeSkillGem(int id,int index){
		
	}
	
	public static void BuyWeaponGold(int id){
		
	}
	
	public static void BuyWeaponGem(int id){
		
	}
	
	/// <summary>
	/// The win score arrives as a string, not a number.
	/// </summary>
	public static void GameWin(string score){
		
	}
	
	public static void GameFailed(){
		
	}
	
	public static void AddMana(){
		
	}
	
	public static void AddFood(){
		
	}
	
	public static void StartGame(){
		
	}
	
	
	
}

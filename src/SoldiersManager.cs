/*
 * Keeps the food supply used to send soldiers: food starts full, refills by one unit every two
 * seconds up to the total, and each paid spawn subtracts the cost of one of four soldier types. A
 * spawn creates two copies of the chosen prefab at two fixed positions, hidden until a one-second
 * coroutine enables them. Each frame the food bar eases toward the real amount, and each type's
 * low-food indicator is shown or hidden by comparing food with that type's cost.
 */
using UnityEngine;
using System.Collections;

public class SoldiersManager : MonoBehaviour {
	
	private int food;
	private int totalFood;
	public GameObject BB;
	public GameObject GJ;
	public GameObject FT;
	public GameObject QB;
	
	public LowFoodManaAnim BbHungry;
	public LowFoodManaAnim GjHungry;
	public LowFoodManaAnim FtHungry;
	public LowFoodManaAnim QbHungry;
	
	/// <summary>
	/// Base costs for types 0 to 3; Start raises them by GameConstants.BloodLv, so BloodLv 3 gives
	/// 23, 34, 34 and 56 because the 1.5 products are truncated to int.
	/// </summary>
	private int FOOD_BB = 20;
	private int FOOD_GJ = 30;
	private int FOOD_FT = 30;
	private int FOOD_QB = 50;
	
	private Vector3 InPos = new Vector3(-0.75f, -0.45f, 0.8f);
	private Vector3 OutPos = new Vector3(-0.97f, -0.6f, 0.4f);
	private string STR_SOLDIERS = "Soldiers/";
	
	public GameObject Door;
	public BarClipAnim foodBar;
	
	private MusicManager musicManager;
	private float time = 0;
	/// <summary>
	/// currt is the amount the food bar shows; setting it to food before a change makes the bar
	/// animate from the old amount to the new one.
	/// </summary>
	private float currt;
	private float velocity;

	void Awake(){
		StartGame();
	}
	
	void Start(){
		musicManager = GameObject.FindGameObjectWithTag("MM").GetComponent<MusicManager>();
		foodBar.UpdateLabel("" + totalFood);
		
		FOOD_BB += 1 * GameConstants.BloodLv;
		FOOD_GJ += (int)(1.5f * GameConstants.BloodLv);
		FOOD_FT += (int)(1.5f * GameConstants.BloodLv);
		FOOD_QB += 2 * GameConstants.BloodLv;
	}
	
	public bool InstantiateSolders(int type){
		// Returns false with no food taken when food is below the cost or type is outside 0 to 3.
		currt = food;
		GameObject Soldier1 = null, Soldier2 = null;
		switch(type){
		case 0:
			if (food < FOOD_BB){
				return false;
			} 
			else {
				food -= FOOD_BB;
				Soldier1 = (GameObject)Instantiate(BB);
				Soldier2 = (GameObject)Instantiate(BB);
			}
			break;
		case 1:
			if (food < FOOD_GJ){
				return false;
			}
			else{
				food -= FOOD_GJ;
				Soldier1 = (GameObject)Instantiate(GJ);
				Soldier2 = (GameObject)Instantiate(GJ);
			
			}
			break;
		case 2:
			if (food < FOOD_FT){
				return false;
			}
			else{
				food -= FOOD_FT;
				Soldier1 = (GameObject)Instantiate(FT);
				Soldier2 = (GameObject)Instantiate(FT);
			}
			break;
		case 3:
			if (food < FOOD_QB){
				return false;
			}
			else{
				food -= FOOD_QB;
				Soldier1 = (GameObject)Instantiate(QB);
				Soldier2 = (GameObject)Instantiate(QB);
			}
			break;
		}
		
		if (Soldier1 != null){
			musicManager.PlaySound(MusicManager.GAME_SOD_HORN, 1f);
			// Both soldiers stay inactive for a second while the door plays, and initSoldiers
			// enables them.
			Soldier1.active = false;
			Soldier2.active = false;
			Soldier1.transform.position = InPos;
			Instantiate(Door);
			Soldier2.transform.position = OutPos;
			StartCoroutine(initSoldiers(Soldier1, Soldier2));
		}
		else{
			return false;
		}
		return true;
	}
	
	public bool InstantiateSolders_Story(int type){
		// Same spawn as InstantiateSolders, but with no food check and no cost.
		currt = food;
		GameObject Soldier1 = null, Soldier2 = null;
		switch(type){
		case 0:
			Soldier1 = (GameObject)Instantiate(BB);
			Soldier2 = (GameObject)Instantiate(BB);
			break;
		case 1:
			Soldier1 = (GameObject)Instantiate(GJ);
			Soldier2 = (GameObject)Instantiate(GJ);
			break;
		case 2:
			Soldier1 = (GameObject)Instantiate(FT);
			Soldier2 = (GameObject)Instantiate(FT);
			break;
		case 3:
			Soldier1 = (GameObject)Instantiate(QB);
			Soldier2 = (GameObject)Instantiate(QB);
			break;
		}
		
		if (Soldier1 != null){
			musicManager.PlaySound(MusicManager.GAME_SOD_HORN, 1f);
			Soldier1.active = false;
			Soldier2.active = false;
			Soldier1.transform.position = InPos;
			Instantiate(Door);
			Soldier2.transform.position = OutPos;
			StartCoroutine(initSoldiers(Soldier1, Soldier2));
		}
		else{
			return false;
		}
		return true;
	}
	
	
	
	IEnumerator initSoldiers(GameObject soldier, GameObject soldier2){
		// WaitForSeconds counts scaled time, so the soldiers stay hidden while the game is paused.
		yield return new WaitForSeconds(1f);
		soldier.active = true;
		soldier2.active = true;
	}
	
	void Update(){
		if (food < totalFood){
			time+=Time.deltaTime;
			// Time accumulates only while food is below the total, and each time it passes 2
			// seconds one unit is added, so refilling from 0 to 140 takes about 280 seconds.
			if (time > 2){
				time = 0;
				food++;
			}
		}
		
		if (currt != food){
			currt = Mathf.SmoothDamp(currt, food, ref velocity, 0.3f);
			// When approaching from below, the eased value snaps to food once it is within one
			// unit, so the bar settles exactly on the real amount.
			if (currt > food - 1 && currt < food){
				currt = food;
			}
			foodBar.UpdateClipBar(currt, totalFood);
		}
		
		if (BbHungry.isShow){
			if (food >= FOOD_BB){
				BbHungry.Hide();
			}
		}
		else{
			if (food < FOOD_BB){
				BbHungry.Show();
			}
		}
		
		if (GjHungry.isShow){
			if (food >= FOOD_GJ){
				GjHungry.Hide();
			}
		}
		else{
			if (food < FOOD_GJ){
				GjHungry.Show();
			}
		}
		
		if (FtHungry.isShow){
			if (food >= FOOD_FT){
				FtHungry.Hide();
			}
		}
		else{
			if (food < FOOD_FT){
				FtHungry.Show();
			}
		}
		
		if (QbHungry.isShow){
			if (food >= FOOD_QB){
				QbHungry.Hide();
			}
		}
		else{
			if (food < FOOD_QB){
				QbHungry.Show();
			}
		}
	}
	
	void StartGame(){
		// Total food is 100 plus 20 per FoodLv, so FoodLv 2 gives 140, and food starts full.
		food = totalFood = GameConstants.FoodLv * 20 + 100;
		currt = food;
	}
	
	public void AddFood(){
		// currt keeps the old amount so the bar animates the refill.
		currt = food;
		food = totalFood;
	}
	
	public bool IsFoodFull(){
		return food == totalFood;
	}
}

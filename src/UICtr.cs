/*
 * Runs the battle HUD. Its handlers train four soldier types, cast three spells, or buy food with
 * 2000 coins and mana with 1 gem, with Stage 1 charging nothing. Spells work by press and release:
 * pressing shows a magic circle that Update keeps under the last touch, and releasing casts at
 * that point. Update also starts the stage once the loading door has opened and pauses on Escape.
 * IsHandleByUI reports whether the current touch is taken by the HUD.
 */
using UnityEngine;

public class UICtr : MonoBehaviour {
	public LoadingDoorCtr loadingDoor;
	public CdAnim CD1;
	public CdAnim CD2;
	public CdAnim CD3;
	public BarClipAnim magicBar;
	
	public SoldiersClipAnim CD_BB;
	public SoldiersClipAnim CD_GJ;
	public SoldiersClipAnim CD_FT;
	public SoldiersClipAnim CD_QB;
	
	private FireMagicCtr fire;
	private IceMagicCtr ice;
	private LightMagicCtr lightning;
	private SoldiersManager soldiersManager;
	
	private CoinGemEmitter coinEmitter;
	private CoinGemEmitter gemEmitter;
	
	private GameObject magicCircle;
	private Vector3 touchPosition = Vector3.zero;
	
	/// <summary>
	/// True while a button or spell is held. isPressMagic marks a spell hold, so PressBtn and
	/// ReleaseBtn cannot change isHandleByUI during it.
	/// </summary>
	private bool isHandleByUI = false;
	private bool isPressMagic = false;
	
	/// <summary>
	/// Once set, ClickPause does nothing.
	/// </summary>
	public bool isOver = false;
	
	private MusicManager musicManager;

	private static string TAG_FIRE = "Fire_Bg";
	private static string TAG_ICE = "Ice_Bg";
	private static string TAG_LIGHT = "Light_Bg";

	void Awake(){
		magicCircle = GameObject.Find("MagicCircle");
		// Hidden until a spell press shows it.
		magicCircle.renderer.enabled = false;
		fire = CD1.GetComponent<FireMagicCtr>();
		ice = CD2.GetComponent<IceMagicCtr>();
		lightning = CD3.GetComponent<LightMagicCtr>();
		
		soldiersManager = GetComponent<SoldiersManager>();
		gemEmitter = GameObject.FindGameObjectWithTag("GemEmitter").GetComponent<CoinGemEmitter>();
		coinEmitter = GameObject.FindGameObjectWithTag("CoinEmitter").GetComponent<CoinGemEmitter>();
		Input.multiTouchEnabled = true;
	}
	// Use this for initialization
	void Start () {
		musicManager = GameObject.FindGameObjectWithTag("MM").GetComponent<MusicManager>();
		isOver = false;
	}
	
	void OnApplicationPause(bool paused){
		if(paused){
			// Pauses on going to the background only while the game runs at normal speed, no level
			// is loading, the door has finished and Stage is not 0.
			if(Time.timeScale == 1.0f && !Application.isLoadingLevel && loadingDoor.levelLoadEnd && GameConstants.Stage != 0){
				ClickPause();
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Outside the story the battle starts once its loading door has opened.
		if(!StageList.StageStart && loadingDoor.levelLoadEnd && GameConstants.Stage != 0)
			StageList.StageStart = true;
		// Escape also needs the loading door object to be inactive, so it cannot pause during the
		// door transition.
		if(Input.GetKeyDown(KeyCode.Escape)&& GameConstants.Stage != 0 && Time.timeScale == 1.0f && !loadingDoor.gameObject.active){
			ClickPause();
		}
		if(magicCircle.renderer.enabled){
			// The circle keeps its own z, so only x and y follow the touch converted to world
			// space.
			touchPosition = Camera.main.ScreenToWorldPoint(UICamera.lastTouchPosition);
			magicCircle.transform.position = new Vector3(touchPosition.x,touchPosition.y, magicCircle.transform.position.z);
		}
	}
	
	private void ClickPause(){
		if(isOver){
			return;
		}
		// A timeScale of 0 means the game is already paused, so PauseUI is never loaded twice.
		// Coins and daily task progress are saved at the moment of pausing.
		if(Time.timeScale != 0.0f){
			Time.timeScale = 0.0f;
			Application.LoadLevelAdditiveAsync("PauseUI");
			GameConstants.SaveCoin();
			DailyTaskManager.SaveTaskProgress();
		}
	}
	
	private void ClickBB(){
		// Nothing happens unless isCoolDown is true. The cooldown starts, and the training task
		// counter rises by 2, only when InstantiateSolders reports success; indices 0 to 3 go to
		// BB, GJ, FT and QB in turn.
		if(CD_BB.isCoolDown)
		if(soldiersManager.InstantiateSolders(0)){
			CD_BB.StartCD();
			if(DailyTaskManager.isTask2_TrainSoldiers())
				DailyTaskManager.task2Counter+=2;
		}
	}
	private void ClickGJ(){
		if(CD_GJ.isCoolDown)
		if(soldiersManager.InstantiateSolders(1)){
			CD_GJ.StartCD();
			if(DailyTaskManager.isTask2_TrainSoldiers())
				DailyTaskManager.task2Counter+=2;
		}
	}
	private void ClickFT(){
		if(CD_FT.isCoolDown)
		if(soldiersManager.InstantiateSolders(2)){
			CD_FT.StartCD();
			if(DailyTaskManager.isTask2_TrainSoldiers())
				DailyTaskManager.task2Counter+=2;
		}
	}
	private void ClickQB(){
		if(CD_QB.isCoolDown)
		if( soldiersManager.InstantiateSolders(3)){
			CD_QB.StartCD();
			if(DailyTaskManager.isTask2_TrainSoldiers())
				DailyTaskManager.task2Counter+=2;
		}
	}
	
	private void PressBtn(){
		if(!isPressMagic)
			isHandleByUI=true;
	}
	
	private void ReleaseBtn(){
		if(!isPressMagic)
			isHandleByUI=false;
	}
	
	/// <summary>
	/// Accepted only when the spell's cooldown flag is set and its low-mana animation is not
	/// showing; the circle is placed at once so it does not jump on the next frame.
	/// </summary>
	private void PressMagicFire(){
		if(CD1.isCoolDown && !fire.lowManaAnim.isShow){
			isHandleByUI=true;
			isPressMagic = true;
			touchPosition = Camera.main.ScreenToWorldPoint(UICamera.lastTouchPosition);
			magicCircle.transform.position = new Vector3(touchPosition.x,touchPosition.y, magicCircle.transform.position.z);
			magicCircle.renderer.enabled = true;
		}
	}
	
	private void ReleaseMagicFire(){
		// isPressMagic must be set, so a release without an accepted press does nothing.
		if(CD1.isCoolDown && !fire.lowManaAnim.isShow && isPressMagic){
			isHandleByUI=false;
			isPressMagic = false;
			magicCircle.renderer.enabled = false;
			// Releasing over the fire button's own background cancels the cast; the flags are
			// already cleared and no cooldown starts.
			if(UICamera.lastHit.collider!=null && UICamera.lastHit.collider.name == TAG_FIRE){
				return;
			}
			
			// The cooldown and the spell task count advance only when StartMagic returns true;
			// touchPosition is the last point Update tracked.
			if(fire.StartMagic(touchPosition)){
				CD1.StartCD();
				if(DailyTaskManager.isTask2_ReleaseSpell())
					DailyTaskManager.task2Counter ++;
			}
		}
	}
	/// <summary>
	/// Ice and lightning follow the same press and release rules as fire, each with its own button
	/// name and cooldown.
	/// </summary>
	private void PressMagicIce(){
		if(CD2.isCoolDown && !ice.lowManaAnim.isShow){
			isHandleByUI=true;
			isPressMagic = true;
			touchPosition = Camera.main.ScreenToWorldPoint(UICamera.lastTouchPosition);
			magicCircle.transform.position = new Vector3(touchPosition.x,touchPosition.y, magicCircle.transform.position.z);
			magicCircle.renderer.enabled = true;
		}
	}
	
	private void ReleaseMagicIce(){
		if(CD2.isCoolDown && !ice.lowManaAnim.isShow && isPressMagic){
			isHandleByUI=false;
			isPressMagic = false;
			magicCircle.renderer.enabled = false;
			
			if(UICamera.lastHit.collider!=null && UICamera.lastHit.collider.name == TAG_ICE){
				return;
			}
			
			if(ice.StartMagic(touchPosition)){
				CD2.StartCD();
				if(DailyTaskManager.isTask2_ReleaseSpell())
					DailyTaskManager.task2Counter++;
			}			
		}
	}
	private void PressMagicLight(){
		if(CD3.isCoolDown && !lightning.lowManaAnim.isShow){
			isHandleByUI=true;
			isPressMagic = true;
			touchPosition = Camera.main.ScreenToWorldPoint(UICamera.lastTouchPosition);
			magicCircle.transform.position = new Vector3(touchPosition.x,touchPosition.y, magicCircle.transform.position.z);
			magicCircle.renderer.enabled = true;
		}
	}
	
	private void ReleaseMagicLight(){
		if(CD3.isCoolDown && !lightning.lowManaAnim.isShow && isPressMagic){
			isHandleByUI=false;
			isPressMagic = false;
			magicCircle.renderer.enabled = false;
			
			if(UICamera.lastHit.collider!=null && UICamera.lastHit.collider.name == TAG_LIGHT){
				return;
			}
			
			
			if(lightning.StartMagic(touchPosition)){
				CD3.StartCD();
				if(DailyTaskManager.isTask2_ReleaseSpell())
					DailyTaskManager.task2Counter++;
			}
		}
	}
	
	private void ClickAddFood(){
		if(!soldiersManager.IsFoodFull()){
			// Outside Stage 1, 2500 coins buys food and leaves 500, which is saved; 1500 coins
			// opens DialogUI instead. In Stage 1 the food is free.
			if(GameConstants.GetCoin()>=2000 || GameConstants.Stage == 1){
				coinEmitter.DoEmit();
				soldiersManager.AddFood();
				if(GameConstants.Stage!=1){
					GameConstants.AddCoin(-2000);
					GameConstants.SaveCoin();
					
					DataAnalysis.AddFood();
				}
				musicManager.PlaySound(MusicManager.GAME_MAGIC_COOL,1f);
			}else{
				// The coin case sets the first Init flag; ClickAddMana sets the second for gems.
				DialogCtr.Init(true,false,false,false,false,false);
				Application.LoadLevelAdditiveAsync("DialogUI");
			}
		}
	}
	
	private void ClickAddMana(){
		if(!magicBar.IsManaFull()){
			if(GameConstants.GetGem()>=1 || GameConstants.Stage == 1){
				gemEmitter.DoEmit();
				magicBar.AddMana();
				if(GameConstants.Stage!=1){
					GameConstants.AddGem(-1);
					GameConstants.SaveGem();
					
					DataAnalysis.AddMana();
				}
				musicManager.PlaySound(MusicManager.GAME_MAGIC_COOL,1f);
			}else{
				DialogCtr.Init(false,true,false,false,false,false);
				Application.LoadLevelAdditiveAsync("DialogUI");
			}
		}
	}
	
	/// <summary>
	/// Other code reads this to decide whether a touch belongs to the HUD.
	/// </summary>
	public bool IsHandleByUI(){
		if(isHandleByUI)
			return true;
		else
			return false;
	}
}

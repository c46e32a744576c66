/*
 * Starts the game from its first scene. Awake starts Heyzap ads and fetches an incentivized ad,
 * logging any exception instead of stopping, then sets up the offer wall. Start keeps this object
 * alive, begins the default ad load and the ad-settings download, loads MainMenuUI asynchronously,
 * and then waits for both network loads. Update turns on GameConstants.isDiscount once the
 * downloaded cutoff setting equals "1".
 */
using UnityEngine;
using System.Collections;
using Lantevan.Transport;

public class FirstLoadSceneCtr : MonoBehaviour {
	public FTGameAdLoader adLoader;
	
	private const string admobId="YOUR_ADMOB_ID";
	private const string flurryKey="YOUR_FLURRY_KEY";
	private const string apsalarKey="YOUR_APSALAR_KEY";
	private const string apsalarSecret="YOUR_APSALAR_SECRET";
	private Lantevan.Transport.FTAdSettingTransport adSettingTransport=new Lantevan.Transport.FTAdSettingTransport();
	
	private AsyncOperation async=null;
	
	void Awake(){
		Debug.Log("FirstLoadSceneCtr Awake");
		try
		{
			Heyzap.HeyzapAds.Start("YOUR_HEYZAP_PUBLISHER_ID",0);
			Heyzap.HZIncentivizedAd.Fetch();
			Debug.Log("HeyzapAds end");
		}
		catch (System.Exception err)
		{
			Debug.Log("eee:" + err);
		}
		ThirdPartUtil.InitOfferWall();
	}
	IEnumerator Start () {
		Debug.Log("FirstLoadSceneCtr Start");
		// Kept across scenes so these coroutines and Update go on after MainMenuUI replaces this
		// scene.
		DontDestroyOnLoad(gameObject); 
	
		 adLoader.StartExcuteLoadDefault();
		StartLoadAdSetting();
		float startTime=Time.realtimeSinceStartup;
		async=Application.LoadLevelAsync("MainMenuUI");
		while (!async.isDone) {
			yield return 0;
		}
		Debug.Log("game load finish...");
		// The five seconds count from before the menu load: if that load took 3 seconds, at most 2
		// more are spent waiting for the ads.
		while(Time.realtimeSinceStartup-startTime <5 && (!adLoader.isDone || (adSettingTransport!=null && !adSettingTransport.isDone))){
			yield return 0;
		}
		Debug.Log("network load finish...");
	}
	
	IEnumerator StartLoadAd(){
		yield return adLoader.StartExcuteLoadDefault();
	}
	
	IEnumerator TimeOut(){
		yield return new WaitForSeconds(2);
		if(Application.loadedLevelName == "FirstLoad")
		Application.LoadLevel("MainMenuUI");
	}
	
	void Update(){
		// The flag is only ever set here, never cleared.
		if(!GameConstants.isDiscount && Lantevan.Transport.FTAdSetting.cutoff=="1"){
			GameConstants.isDiscount = true;
		}
	}
	
	void StartLoadAdSetting(){	
		adSettingTransport=new FTAdSettingTransport();
		StartCoroutine(adSettingTransport.LoadCoroutine());
	}
		
	void OnApplicationQuit(){
	}
}

/*
 * Plays the stage-0 opening cutscene as a chain of timed Invoke calls. Start slides in black bars
 * and schedules Step1; each Step then schedules the next Step along with hero entrances, dialogue
 * bubbles, soldier spawns from SoldiersManager and ice, fire and lightning magic. While begin is
 * set, Update turns the arrow controller's current weapon along an AnimationCurve keyed by elapsed
 * seconds. StoryEnd plays the closing beat, and the end of its hero1 tween calls StoryExit, which
 * closes the loading door and saves stage 1. ClickSkipBtn goes straight to StoryExit unless
 * StoryEnd has already disabled skipping.
 */
using UnityEngine;

public class StoryLevelManager : MonoBehaviour {
	
	
	public GameObject hero1;		// 精灵们，故事中的主角
	
	public GameObject hero2;
	
	public GameObject hero1_2;
	
	public GameObject hero2_2;
	
	public GameObject hero2_3;
	
	public GameObject hero1Speek1;	// 精灵们，台词内容
	
	public GameObject hero2Speek1;
	
	public GameObject hero1Speek2;
	
	public GameObject hero2Speek2;
	
	public GameObject hero2Speek3;
	
	public GameObject skipBtn;
	
	public GameObject blackBarTop;	// 最上面的黑色条
	
	public GameObject blackBarBottom;	 // 最下面的黑色条
	
	public GameObject oneYearAgo;	// one year ago, 一年前......
	
	private SoldiersManager soldiersManager;	// 士兵管理器
	
	private FireMagicCtr fire;	// 第一段剧情后会用到
	
	private IceMagicCtr ice;	
	
	private LightMagicCtr lightning;	// 第一段剧情后会用到
	
	private ArrowCtr arrowCtr; // 小飞镖管理器
	
	public AnimationCurve curve;
	
	/// <summary>
	/// Seconds of scaled time since Step1 set begin; it is the input to curve.Evaluate.
	/// </summary>
	private float timer;

	private float index = 1f;
	
	private bool begin;   // 开始执行飞镖角度计算的一个变量
	
	private Vector3 fire1Position = new Vector3(0.9f, -0.5f, -12f);	// 第一个契约师放的魔法位置
	
	private Vector3 ice1Position = new Vector3(0.9f, -0.5f, -12f);  // 第二个契约师放的魔法位置
	
	private Vector3 light1Position = new Vector3(0, 0, 0);	   // 第三个契约师放的魔法位置
	
	private bool skipBtnEnable = true;	// 是否可以点击skipBtn
	
	void Awake () {
		
		// Reparents this object under the scene object named UICamera.
		transform.parent = GameObject.Find("UICamera").transform;
		
		soldiersManager = Camera.main.GetComponent<SoldiersManager>();
		
		arrowCtr = GameObject.Find("ArrowControl").GetComponent<ArrowCtr>();
	}
	
	void Start() {
		
		// Only stage 0 plays the story, so begin, the curve and every step below are set up only
		// then.
		if(GameConstants.Stage == 0) {
		
			Invoke("ShowBlackBar", 1f);
			
			Invoke("Step1", 2f);
			
			// Maps time in seconds to a Z rotation in degrees; for example, at timer 12.6 the
			// weapon is turned to -30.4.
			curve = new AnimationCurve(
				new Keyframe(0, 0),
				new Keyframe(10.3f, 0.3f),
				new Keyframe(12.6f, -30.4f),
				new Keyframe(14.8f, -30.7f),
				new Keyframe(17.7f, 4.4f),
				new Keyframe(17.7f, 4.4f),
				new Keyframe(20.3f, -23.3f),
				new Keyframe(22.5f, -22.1f),
				new Keyframe(26f, 10.1f),
				new Keyframe(27.1f, 10.1f),
				new Keyframe(29.5f, -21.3f),
				new Keyframe(31.5f, -21.3f),
				new Keyframe(34.5f, -0.3f),
				new Keyframe(36.3f, 9.3f),
				new Keyframe(38.4f, 13.5f),
				new Keyframe(40.7f, -22.8f),
				new Keyframe(43.5f, -34.8f),
				new Keyframe(45f, -35f)
				);
		}
	}
	
	public void Update() {

		if(begin) {
			
			// Uses scaled time, so once the skip button sets Time.timeScale to 0 the timer and the
			// rotation stop advancing.
			timer += Time.deltaTime;
			
			arrowCtr.currWp.transform.localRotation = Quaternion.Euler(0, 0, curve.Evaluate(timer));
		}
	}
	
	private void ShowBlackBar() {
		
		blackBarTop.SetActive(true);
		
		blackBarBottom.SetActive(true);
		
		// MoveFrom starts the bars at y 2 and -2 and slides them back to their placed positions
		// over 3 seconds.
		iTween.MoveFrom(blackBarTop, iTween.Hash(Tags.ITWEEN_Y, 2, Tags.ITWEEN_TIME, 3));
		
		iTween.MoveFrom(blackBarBottom, iTween.Hash(Tags.ITWEEN_Y, -2, Tags.ITWEEN_TIME, 3));
	}
	
	/**
	 * one year ago ...
	 */
	private void ShowOneYearAgo() {
		
		oneYearAgo.SetActive(true);
		
		// Slides the caption in from local x -800 over 0.6 seconds.
		iTween.MoveFrom(oneYearAgo, iTween.Hash(Tags.ITWEEN_X, -800,
												Tags.ITWEEN_TIME, 0.6,
												Tags.ITWEEN_EASETYPE, iTween.EaseType.easeInOutQuart,
												Tags.ITWEEN_ISLOCAL, true));
		
		// After a 1.3 second delay, collapses the caption's Y scale to zero in 0.45 seconds, then
		// HideOneYearAgo deactivates it.
		iTween.ScaleTo(oneYearAgo, iTween.Hash(Tags.ITWEEN_SCALE, new Vector3(418, 0, 1),
											   Tags.ITWEEN_TIME, 0.45,
											   Tags.ITWEEN_DELAY, 1.3,
											   Tags.ITWEEN_EASETYPE, iTween.EaseType.easeInBack,
											   Tags.ITWEEN_ONCOMPLETE, "HideOneYearAgo",
											   Tags.ITWEEN_ONCOMPLETE_TARGET, gameObject));
	}
	
	private void HideOneYearAgo() {
		
		oneYearAgo.SetActive(false);
	}
	
	private void ShowHero1() {
		
		hero1.SetActive(true);
		
		// The Show and Hide pairs move a hero between an inner and an outer local x; entry
		// overshoots with easeOutBack and exit pulls back with easeInBack. Hide leaves the object
		// active.
		iTween.MoveTo(hero1, iTween.Hash(Tags.ITWEEN_POSITION, new Vector3(331, -103, -320),
										 Tags.ITWEEN_TIME, 0.5f,
										 Tags.ITWEEN_EASETYPE, iTween.EaseType.easeOutBack,
										 Tags.ITWEEN_ISLOCAL, true));
	}
	
	private void HideHero1() {
		
		iTween.MoveTo(hero1, iTween.Hash(Tags.ITWEEN_POSITION, new Vector3(559, -103, -320),
										 Tags.ITWEEN_TIME, 0.5f,
										 Tags.ITWEEN_EASETYPE, iTween.EaseType.easeInBack,
										 Tags.ITWEEN_ISLOCAL, true));
	}
	
	private void ShowHero2() {
		
		hero2.SetActive(true);
		
		iTween.MoveTo(hero2, iTween.Hash(Tags.ITWEEN_POSITION, new Vector3(-333, -103, -320),
										 Tags.ITWEEN_TIME, 0.5f,
										 Tags.ITWEEN_EASETYPE, iTween.EaseType.easeOutBack,
										 Tags.ITWEEN_ISLOCAL, true));
	}
	
	private void HideHero2() {
		
		iTween.MoveTo(hero2, iTween.Hash(Tags.ITWEEN_POSITION, new Vector3(-566, -103, -320),
										 Tags.ITWEEN_TIME, 0.5f,
										 Tags.ITWEEN_EASETYPE, iTween.EaseType.easeInBack,
										 Tags.ITWEEN_ISLOCAL, true));
	}
	
	private void ShowHero1_2() {
		
		hero1_2.SetActive(true);
		
		iTween.MoveTo(hero1_2, iTween.Hash(Tags.ITWEEN_POSITION, new Vector3(280, -103, -320),
										   Tags.ITWEEN_TIME, 0.5f,
										   Tags.ITWEEN_EASETYPE, iTween.EaseType.easeOutBack,
										   Tags.ITWEEN_ISLOCAL, true));
	}
	
	private void HideHero1_2() {
		
		iTween.MoveTo(hero1_2, iTween.Hash(Tags.ITWEEN_POSITION, new Vector3(557, -103, -320),
										   Tags.ITWEEN_TIME, 0.5f,
										   Tags.ITWEEN_EASETYPE, iTween.EaseType.easeInBack,
										   Tags.ITWEEN_ISLOCAL, true));
	}
	
	private void ShowHero2_2() {
		
		hero2_2.SetActive(true);
		
		iTween.MoveTo(hero2_2, iTween.Hash(Tags.ITWEEN_POSITION, new Vector3(-306, -103, -320),
										   Tags.ITWEEN_TIME, 0.5f,
										   Tags.ITWEEN_EASETYPE, iTween.EaseType.easeOutBack,
										   Tags.ITWEEN_ISLOCAL, true));
	}
	
	private void HideHero2_2() {
		
		iTween.MoveTo(hero2_2, iTween.Hash(Tags.ITWEEN_POSITION, new Vector3(-621, -103, -320),
										   Tags.ITWEEN_TIME, 0.5f,
										   Tags.ITWEEN_EASETYPE, iTween.EaseType.easeInBack,
										   Tags.ITWEEN_ISLOCAL, true));
	}
	
	private void ShowHero1Speek1() {
		
		hero1Speek1.SetActive(true);
	}
	
	private void ShowHero2Speek1() {
		
		hero2Speek1.SetActive(true);
	}
	
	private void ShowHero1Speek2() {
		
		hero1Speek2.SetActive(true);
	}
	
	private void ShowHero2Speek2() {
		
		hero2Speek2.SetActive(true);
	}
	
	private void ShowHero2Speek3() {
		
		hero2Speek3.SetActive(true);
		
		// Ignores the time scale, so the bubble still moves while time is frozen; the text appears
		// only when ShowLabel runs after the move ends.
		iTween.MoveTo(hero2Speek3, iTween.Hash(Tags.ITWEEN_POSITION, new Vector3(-155, -164, -356),
											   Tags.ITWEEN_TIME, 0.1f,
											   Tags.ITWEEN_ISLOCAL, true,
											   Tags.ITWEEN_ONCOMPLETE, "ShowLabel",
											   Tags.ITWEEN_ONCOMPLETE_TARGET, gameObject,
											   Tags.ITWEEN_IGNORE_TIMESCALE, true));
	}
	
	private void ShowLabel() {
		
		// Enables only the UILabel component, so the bubble object is visible before its text is.
		UILabel label = hero2Speek3.GetComponent<UILabel>();
		
		label.enabled = true;
	}
	
	private void HideHero1Speek1() {
		
		hero1Speek1.SetActive(false);
	}
	
	private void HideHero2Speek1() {
		
		hero2Speek1.SetActive(false);
	}
	
	private void HideHero1Speek2() {
		
		hero1Speek2.SetActive(false);
	}
	
	private void HideHero2Speek2() {
		
		hero2Speek2.SetActive(false);
	}
	
	private void InstantiateSolders0() {
		
		soldiersManager.InstantiateSolders_Story(0);
	}
	
	private void InstantiateSolders1() {
		
		soldiersManager.InstantiateSolders_Story(1);
	}
	
	private void InstantiateSolders2() {
		
		soldiersManager.InstantiateSolders_Story(2);
	}
	
	private void InstantiateSolders3() {
		
		soldiersManager.InstantiateSolders_Story(3);
	}

	private void StartFireMagic1() {
		
		// The magic controllers are looked up by name on first use and cached, so CD1, CD2 and CD3
		// must exist when the magic fires.
		if(fire == null) {
			fire = GameObject.Find("CD1").GetComponent<FireMagicCtr>();
		}
		// Fire and ice use the same target position.
		fire.StartMagic(fire1Position);
	}
	
	private void StartIceMagic1() {
		
		if(ice == null) {
			ice = GameObject.Find("CD2").GetComponent<IceMagicCtr>();
		}
		
		ice.StartMagic(ice1Position);
	}
	
	private void StartLightMagic1() {
		
		if(lightning == null) {
			lightning = GameObject.Find("CD3").GetComponent<LightMagicCtr>();
		}
		lightning.StartMagic(light1Position);
	}
	
	/**
	 * 显示跳过按钮
	 */
	private void ShowSkipButton() {
		
		skipBtn.SetActive(true);
	}
	
	private void StartShoot() {
		
		// Turns on automatic shooting and marks the stage as started; Step1 schedules this 14
		// seconds after Start.
		arrowCtr.isAutoShoot = true;
		
		arrowCtr.autoShootStart = true;

		StageList.StageStart = true;
	}
	
	/**
	 * 故事开始
	 */
	private void Step1() {
		
		// one year ago, 一年前......
		Invoke("ShowOneYearAgo", 1.5f);
		
		// All delays are measured from this call, which runs 2 seconds after Start, so hero1
		// enters at 6 seconds and both heroes leave together at 13.5 seconds.
		Invoke("ShowHero1", 4f);
		Invoke("ShowHero1Speek1", 4.5f);
		Invoke("HideHero1Speek1", 8f);
		
		Invoke("ShowHero2", 8f);
		Invoke("ShowHero2Speek1", 8.5f);
		Invoke("HideHero2Speek1", 11.5f);
		
		Invoke("HideHero1", 11.5f);
		Invoke("HideHero2", 11.5f);

		// Step2 is scheduled before the first dialogue ends, so the soldiers line up while the
		// heroes are still speaking.
		Invoke("Step2", 6f);
		
		// Starts the curve-driven rotation now, so curve time 0 matches Step1 firing.
		begin = true;
		
		Invoke("StartShoot", 12f);
	}
	
	/**
	 * 让士兵们站好队
	 */
	private void Step2() {
		
		// Counted from Step2 at 8 seconds, the soldiers appear at 8.5 and 11 seconds, the skip
		// button at 13 seconds, and Step3 starts at 20 seconds.
		Invoke("InstantiateSolders0", 0.5f);
		Invoke("InstantiateSolders1", 3f);
		Invoke("ShowSkipButton", 5f);
		
		Invoke("Step3", 12f);
	}
	
	/**
	 * 冰魔法和火魔法
	 */
	private void Step3() {

		Invoke("StartIceMagic1", 4f);
		Invoke("StartFireMagic1", 8f);
		
		// Step4 starts together with the ice magic at 24 seconds, and the fire magic follows at 28
		// seconds while the second dialogue is under way.
		Invoke("Step4", 4f);
	}
	
	/**
	 * 两位主角的对话
	 */
	private void Step4() {
		
		Invoke("ShowHero1_2", 1f);
		Invoke("ShowHero1Speek2", 1.5f);
		Invoke("HideHero1Speek2", 4.5f);
		
		Invoke("ShowHero2_2", 4.5f);
		Invoke("ShowHero2Speek2", 5f);
		Invoke("HideHero2Speek2", 8f);
		
		Invoke("HideHero1_2", 8f);
		Invoke("HideHero2_2", 8f);
	
		// Step5 runs at 27.5 seconds, partway through this dialogue, which ends at 32 seconds.
		Invoke("Step5", 3.5f);
	}
	
	private void Step5() {
		
		Invoke("InstantiateSolders3", 0.5f);
		Invoke("StartLightMagic1", 3f);
	}
	
	/**
	 * 故事结束
	 */
	public void StoryEnd() {
		
		hero2_3.SetActive(true);
		
		// These tweens ignore the time scale so they still play if time has been frozen.
		iTween.MoveTo(hero2_3, iTween.Hash(Tags.ITWEEN_POSITION, new Vector3(-333, -103, -320),
										 Tags.ITWEEN_TIME, 0.5f,
										 Tags.ITWEEN_EASETYPE, iTween.EaseType.easeOutBack,
										 Tags.ITWEEN_ISLOCAL, true,
										 Tags.ITWEEN_IGNORE_TIMESCALE, true,
										 Tags.ITWEEN_ONCOMPLETE_TARGET, gameObject,
										 Tags.ITWEEN_ONCOMPLETE, "ShowHero2Speek3"));

		// The 7-second walk-off is what times the exit: StoryExit runs only when it completes.
		iTween.MoveTo(hero1, iTween.Hash(Tags.ITWEEN_POSITION, new Vector3(1000, -103, -320),
										 Tags.ITWEEN_TIME, 7f,
										 Tags.ITWEEN_ISLOCAL, true,
										 Tags.ITWEEN_ONCOMPLETE, "StoryExit",
										 Tags.ITWEEN_ONCOMPLETE_TARGET, gameObject,
										 Tags.ITWEEN_IGNORE_TIMESCALE, true));
		
		MusicManager musicManager = GameObject.FindGameObjectWithTag("MM").GetComponent<MusicManager>();
		
		// The background music is stopped before the fail sound plays.
		musicManager.audio.Stop();
		
		musicManager.PlaySound(MusicManager.GAME_FAIL, 1f);
		
		// Blocks the skip button so StoryExit cannot run a second time through ClickSkipBtn.
		skipBtnEnable = false;
	}
	
	private void StoryExit() {
		
		UICtr uiCtr = Camera.main.GetComponent<UICtr>();
		
		uiCtr.loadingDoor.DoClose();
		
		// Moving to stage 1 means a later Start no longer plays the story.
		GameConstants.Stage = 1;
		
		GameConstants.SaveStageMoney();
	}
	
	private void ClickSkipBtn() {
		
		if(skipBtnEnable) {
			
			MusicManager musicManager = GameObject.FindGameObjectWithTag("MM").GetComponent<MusicManager>();
			
			musicManager.audio.Stop();
			
			// Freezing time also stops all pending Invoke calls, which run on scaled time, so no
			// later story step fires after a skip.
			Time.timeScale = 0;
			
			StoryExit();
			
			ThirdPartUtil.GoogleAnalyticsEvent("UI", "Click UI", "Skip Story", 0L);
		}
	}
}

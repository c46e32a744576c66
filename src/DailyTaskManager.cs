/*
 * Runs the daily task panel. Once per calendar day it picks one task for the first slot from four
 * choices and one for the second slot from five, fixes the third slot to the offer wall task, and
 * resets progress in the static fields and in PlayerPrefs. Progress is kept in public static
 * counters. Every frame CheckTasks turns those counters into progress fractions, completion flags
 * and reward-ready flags, and ShowObjects shows those flags on the panel. Each reward handler pays
 * coins or gems once and saves its taken flag at once, and the whole state is written back to
 * PlayerPrefs when the object is destroyed.
 */
using UnityEngine;

public class DailyTaskManager : MonoBehaviour {


	/// <summary>
	/// Task ids: the tens digit is the slot (1, 2 or 3) and the units digit is the task.
	/// SelectTasks draws ids from these ranges, so a new id must fall inside the Random.Range
	/// bounds there and needs matching cases in InitTexts, CheckTasks and the reward method.
	/// </summary>
	const int TYPE1_KILL_ZOMBIES = 11;
	const int TYPE1_KILL_BOSS = 12;
	const int TYPE1_COMPLETE_10STAGES = 13;
	const int TYPE1_GET_3S = 14;
	const int TYPE2_FIND_4GEMS = 21;
	const int TYPE2_RELEASE_SPELL = 22;
	const int TYPE2_TRAIN_SOLDIERS = 23;
	const int TYPE2_UPGRADE_SKILL = 24;
	const int TYPE2_UPGRADE_WEAPON = 25;
	const int TYPE3_OFFERWALL = 31;


	//type 1: STAGE COMPLETE
	//type 2: TRAIN SOLDIERS MANAGER
	//type 3: OFFER WALL THIRD PART
	
	//TASK1
	//kill 50 zombies :500 Wei
	//kill boss :4 Gem
	//complete stage 10 :1350 Wei
	//get 3S at least :2 Gem
	
	//TASK2
	//find 4 gems from the zombie :500 Wei
	//release spell 20 times :700 Wei
	//train 60 soldiers :650 Wei
	//upgade any skills 3 times:2 Gem
	//upgade any weapons 1 times:2 Gem
	
	//TASK3
	//Complete 1 task on offerwall:6 Gem
	
	//COMPLETE ALL:2500 Wei, 4 Gem
	
	
	const string TASK1_KILL_ZOMBIE = "1.Kill 50 zombies.";
	const string TASK1_KILL_BOSS = "1.Kill the lord of hell.";
	const string TASK1_COMPLETE_STAGE = "1.Complete 10 stages.";
	const string TASK1_GET_S = "1.Get 3 'S' in the battle.";
	/// <summary>
	/// These reward strings are only shown on the labels. The amounts actually paid are written
	/// again in GetRewardTask1 and GetRewardTask2, so any change has to be made in both places.
	/// </summary>
	const string TASK1_KILL_ZOMBIE_REWARD = "500";
	const string TASK1_KILL_BOSS_REWARD = "4";
	const string TASK1_COMPLETE_STAGE_REWARD = "1350";
	const string TASK1_GET_S_REWARD = "2";
	
	const string TASK2_FIND_GEM = "2.Find 4 gems from zombies.";
	const string TASK2_RELEASE_SPELL ="2.Release any spell 20 times.";
	const string TASK2_TRAIN_SOLDIER = "2.Train 60 soldiers.";
	const string TASK2_UPGRADE_SKILL = "2.Upgrade any skill 3 times.";
	const string TASK2_UPGRADE_WEAPON = "2.Upgrade any weapon 1 times.";
	const string TASK2_FIND_GEM_REWARD = "500";
	const string TASK2_RELEASE_SPELL_REWARD = "700";
	const string TASK2_TRAIN_SOLDIER_REWARD = "650";
	const string TASK2_UPGRADE_SKILL_REWARD = "2";
	const string TASK2_UPGRADE_WEAPON_REWARD = "2";
	
	const string TASK3_COMPLETE_OFFERWALL = "3.Complete a task on offer wall.";
	const string TASK3_COMPLETE_OFFERWALL_REWARD = "6";


	

	public GameObject root;
	/// <summary>
	/// Shown by CheckTasks whenever any reward is waiting to be taken.
	/// </summary>
	public GameObject tips;

	public TweenColor tween;

	/// <summary>
	/// The chosen task ids. A value of 0 means nothing has been loaded in this session yet, and
	/// SelectTasks uses that to decide whether to read PlayerPrefs.
	/// </summary>
	static int task1 = 0;
	static int task2 = 0;
	static int task3 = 0;

	/// <summary>
	/// Progress counts that CheckTasks compares with each task's target. Nothing in this class
	/// increases them, and SaveTaskProgress stores them.
	/// </summary>
	static public int task1Counter;
	static public int task2Counter;
	static public int task3Counter;

	/// <summary>
	/// Completion flags are never saved; CheckTasks rebuilds them from the counters in each
	/// session. Once completeAll is set, CheckTasks skips the per-slot checks.
	/// </summary>
	static bool task1Completed;
	static bool task2Completed;
	static bool task3Completed;
	static bool completeAll;

	static public bool hasCompletedTask;

	/// <summary>
	/// Set by CheckTasks when a task finishes and its reward has not been taken yet, and cleared by
	/// the matching GetReward method.
	/// </summary>
	static public bool task1CanReward;
	static public bool task2CanReward;
	static public bool task3CanReward;
	static public bool completeAllCanReward;

	public UILabel task1Title;
	public UILabel task2Title;
	public UILabel task3Title;
	public UILabel rewardNum1;
	public UILabel rewardNum2;
	public UILabel rewardNum3;
	public UILabel rewardAll;
	public UILabel progressLabel1;
	public UILabel progressLabel2;
	public UILabel progressLabelAll;

	public GameObject buttonTask1;
	public GameObject buttonTask2;
	public GameObject buttonTask3;
	public GameObject buttonTaskAll;
	public GameObject task1_Completed;
	public GameObject task1_UnComplete;
	public GameObject task2_Compelted;
	public GameObject task2_UnComplete;
	public GameObject task3_Compelted;
	public GameObject task3_UnComplete;
	public GameObject taskAll_Completed;
	public GameObject taskAll_UnComplete;

	public GameObject gem1;
	public GameObject gem2;
	public GameObject gold1;
	public GameObject gold2;


	/// <summary>
	/// Fraction of the target reached, from 0 up to 1 while the task is unfinished. ShowObjects
	/// shows it as a whole percentage.
	/// </summary>
	static float  progress1;
	static float progress2;
	static float progress3;

	MusicManager musicManager;

	/// <summary>
	/// SelectTasks must run before InitTexts, because the labels are chosen from the task ids that
	/// SelectTasks sets or loads. If no object named MusicManager exists, Find returns null and the
	/// GetComponent call throws.
	/// </summary>
	void Start()
	{
		musicManager = GameObject.Find("MusicManager").GetComponent<MusicManager>();
		SelectTasks ();
		InitTexts ();
	}

	void Update()
	{
		CheckTasks ();
		ShowObjects ();
		
	}

	/// <summary>
	/// Compares today's date string with the one stored under TaskDate. On a new day it draws fresh
	/// tasks and clears everything. Otherwise it loads the saved state only while the static ids
	/// are still 0, so a scene reload in the same session keeps the values already in memory.
	/// </summary>
	void SelectTasks()
	{
		string dateTime = PlayerPrefs.GetString ("TaskDate");
		string today = System.DateTime.Now.ToString ("yyyy-MM-dd");
		if (today != dateTime) {  //new day
			PlayerPrefs.SetString("TaskDate",today);

			// The int overload of Random.Range excludes its upper bound, so task1 is 11 to 14 and
			// task2 is 21 to 25.
			task1 = Random.Range(TYPE1_KILL_ZOMBIES,15);
			task2 = Random.Range(TYPE2_FIND_4GEMS,26);
			task3 = TYPE3_OFFERWALL;  //we don't need to random a task.

			//reset all the counter;
			
			task1Counter = 0;
			task2Counter = 0;
			task3Counter = 0;
			
			task1Completed = false;
			task2Completed = false;
			task3Completed = false;
			completeAll = false;
			hasCompletedTask = false;

			task1CanReward = false;
			task2CanReward = false;
			task3CanReward = false;
			completeAllCanReward = false;

			// The taken flags must be cleared too. Otherwise CheckTasks would mark a new day's
			// task as finished but never offer its reward.
			task1_got_reward = 0;
			task2_got_reward = 0;
			task3_got_reward = 0;
			taskall_got_reward = 0;
			// Writes the new ids and zeroed progress to PlayerPrefs straight away, so the stored
			// state matches the new day even before SaveTaskProgress runs.
			ResetTask();


		} else if (task1 == 0) {  //the day you don't complete the task;
				  // In order to prevent cheating,here use the PlayerPrefs to save the progress.
				  // Read once a session: later the counters in memory are the newer ones.
					GetTaskProgress();		//read task progress from PlayerPrefs
				}
	}

	/// <summary>
	/// Fills the title and reward labels for the first two slots and switches between the coin icon
	/// and the gem icon by reward kind. An id outside the listed cases leaves the labels unchanged.
	/// </summary>
	void InitTexts()
	{
		switch (task1) {
		case TYPE1_KILL_ZOMBIES:
			task1Title.text = TASK1_KILL_ZOMBIE;
			rewardNum1.text = TASK1_KILL_ZOMBIE_REWARD;
			gold1.SetActive(true);
			gem1.SetActive(false);
			break;
		case TYPE1_KILL_BOSS:
			task1Title.text = TASK1_KILL_BOSS;
			rewardNum1.text = TASK1_KILL_BOSS_REWARD;
			gold1.SetActive(false);
			gem1.SetActive(true);
			break;
		case TYPE1_COMPLETE_10STAGES:
			task1Title.text = TASK1_COMPLETE_STAGE;
			rewardNum1.text = TASK1_COMPLETE_STAGE_REWARD;
			gold1.SetActive(true);
			gem1.SetActive(false);
			break;
		case TYPE1_GET_3S:
			task1Title.text = TASK1_GET_S;
			rewardNum1.text = TASK1_GET_S_REWARD;
			gold1.SetActive(false);
			gem1.SetActive(true);
			break;
		}

		switch (task2) {
		case TYPE2_FIND_4GEMS:
			task2Title.text = TASK2_FIND_GEM;
			rewardNum2.text = TASK2_FIND_GEM_REWARD;
			gold2.SetActive(true);
			gem2.SetActive(false);
			break;
		case TYPE2_RELEASE_SPELL:
			task2Title.text = TASK2_RELEASE_SPELL;
			rewardNum2.text = TASK2_RELEASE_SPELL_REWARD;
			gold2.SetActive(true);
			gem2.SetActive(false);
			break;
		case TYPE2_TRAIN_SOLDIERS:
			task2Title.text = TASK2_TRAIN_SOLDIER;
			rewardNum2.text = TASK2_TRAIN_SOLDIER_REWARD;
			gold2.SetActive(true);
			gem2.SetActive(false);
			break;
		case TYPE2_UPGRADE_SKILL:
			task2Title.text = TASK2_UPGRADE_SKILL;
			rewardNum2.text = TASK2_UPGRADE_SKILL_REWARD;
			gold2.SetActive(false);
			gem2.SetActive(true);
			break;
		case TYPE2_UPGRADE_WEAPON:
			task2Title.text = TASK2_UPGRADE_WEAPON;
			rewardNum2.text = TASK2_UPGRADE_WEAPON_REWARD;
			gold2.SetActive(false);
			gem2.SetActive(true);
			break;
		}

		// The third slot always holds the offer wall task, so only its title is set here.
		task3Title.text = TASK3_COMPLETE_OFFERWALL;
	}

	/// <summary>
	/// Static, so progress can be saved without an instance. It writes the same keys that
	/// GetTaskProgress reads.
	/// </summary>
	static public void SaveTaskProgress(){
		PlayerPrefs.SetInt ("TASK1", task1);
		PlayerPrefs.SetInt ("TASK2", task2);
		PlayerPrefs.SetInt ("TASK3", task3);

		PlayerPrefs.SetInt ("TASK1_COUNTER", task1Counter);
		PlayerPrefs.SetInt ("TASK2_COUNTER", task2Counter);
		PlayerPrefs.SetInt ("TASK3_COUNTER", task3Counter);

		PlayerPrefs.SetInt ("TASK1_GOT_REWARD", task1_got_reward);
		PlayerPrefs.SetInt ("TASK2_GOT_REWARD", task2_got_reward);
		PlayerPrefs.SetInt ("TASK3_GOT_REWARD", task3_got_reward);
		PlayerPrefs.SetInt ("TASKALL_GOT_REWARD", taskall_got_reward);

	}

	/// <summary>
	/// PlayerPrefs.GetInt returns 0 for a missing key. With no saved data the ids therefore stay 0,
	/// and no case matches for the first two slots in CheckTasks.
	/// </summary>
	void GetTaskProgress()
	{
		task1= PlayerPrefs.GetInt ("TASK1");
		task2= PlayerPrefs.GetInt ("TASK2");
		task3= PlayerPrefs.GetInt ("TASK3");

		task1Counter= PlayerPrefs.GetInt ("TASK1_COUNTER");
		task2Counter= PlayerPrefs.GetInt ("TASK2_COUNTER");
		task3Counter= PlayerPrefs.GetInt ("TASK3_COUNTER");

		task1_got_reward = PlayerPrefs.GetInt ("TASK1_GOT_REWARD");
		task2_got_reward = PlayerPrefs.GetInt ("TASK2_GOT_REWARD");
		task3_got_reward = PlayerPrefs.GetInt ("TASK3_GOT_REWARD");
		taskall_got_reward = PlayerPrefs.GetInt ("TASKALL_GOT_REWARD");
	}


	/// <summary>
	/// Uses the same keys as SaveTaskProgress, with the counters and taken flags forced to 0.
	/// </summary>
	void ResetTask(){

		PlayerPrefs.SetInt ("TASK1", task1);
		PlayerPrefs.SetInt ("TASK2", task2);
		PlayerPrefs.SetInt ("TASK3", task3);

		PlayerPrefs.SetInt ("TASK1_COUNTER", 0);
		PlayerPrefs.SetInt ("TASK2_COUNTER", 0);
		PlayerPrefs.SetInt ("TASK3_COUNTER", 0);

		PlayerPrefs.SetInt ("TASK1_GOT_REWARD", 0);
		PlayerPrefs.SetInt ("TASK2_GOT_REWARD", 0);
		PlayerPrefs.SetInt ("TASK3_GOT_REWARD", 0);
		PlayerPrefs.SetInt ("TASKALL_GOT_REWARD", 0);
	}

	/// <summary>
	/// Saves when this object is destroyed, for example on a scene change. Counter changes made
	/// after that are only stored by a later save.
	/// </summary>
	void OnDestroy(){

		SaveTaskProgress ();
	}
	//Get Reward
	static int task1_got_reward = 0;
	/// <summary>
	/// One flag per slot plus one for the bonus, set to 1 once that reward has been paid. They stop
	/// CheckTasks from offering the same reward again after the counters are reloaded.
	/// </summary>
	static int task2_got_reward = 0;
	static int task3_got_reward = 0;
	static int taskall_got_reward = 0;
	/// <summary>
	/// Pays the first slot's reward. It clears the ready flag, marks the reward as taken and stores
	/// that flag before adding the currency, then saves the coin or gem total. The amount follows
	/// the task id; for example, id 12 pays 4 gems.
	/// </summary>
	void GetRewardTask1()
	{
		musicManager.PlaySound (MusicManager.SOUND_SKILL_REWARD,1);
		task1CanReward = false;
		task1_got_reward = 1;

		PlayerPrefs.SetInt ("TASK1_GOT_REWARD", task1_got_reward);
		switch (task1) {
		case TYPE1_KILL_ZOMBIES:
			GameConstants.AddCoin(500);
			GameConstants.SaveCoin();
			break;
		case TYPE1_KILL_BOSS:
			GameConstants.AddGem(4);
			GameConstants.SaveGem();
			break;
		case TYPE1_COMPLETE_10STAGES:
			GameConstants.AddCoin(1350);
			GameConstants.SaveCoin();
			break;
		case TYPE1_GET_3S:
			GameConstants.AddGem(2);
			GameConstants.SaveGem();
			break;
		}


	}

	/// <summary>
	/// Same pattern for the second slot: ids 21 to 23 pay coins, and ids 24 and 25 pay 2 gems.
	/// </summary>
	void GetRewardTask2()
	{

		musicManager.PlaySound (MusicManager.SOUND_SKILL_REWARD,1);
		task2CanReward = false;
		task2_got_reward = 1;

		PlayerPrefs.SetInt ("TASK2_GOT_REWARD", task2_got_reward);

		switch (task2) {
		case TYPE2_FIND_4GEMS:
			GameConstants.AddCoin(500);
			GameConstants.SaveCoin();
			break;
		case TYPE2_RELEASE_SPELL:
			GameConstants.AddCoin(700);
			GameConstants.SaveCoin();
			break;
		case TYPE2_TRAIN_SOLDIERS:
			GameConstants.AddCoin(650);
			GameConstants.SaveCoin();
			break;
		case TYPE2_UPGRADE_SKILL:
			GameConstants.AddGem(2);
			GameConstants.SaveGem();
			break;
		case TYPE2_UPGRADE_WEAPON:
			GameConstants.AddGem(2);
			GameConstants.SaveGem();
			break;
		}

	}

	/// <summary>
	/// The offer wall slot always pays 6 gems.
	/// </summary>
	void GetRewardTask3()
	{
		musicManager.PlaySound (MusicManager.SOUND_SKILL_REWARD,1);
		task3CanReward = false;
		task3_got_reward = 1;

		PlayerPrefs.SetInt ("TASK3_GOT_REWARD", task3_got_reward);
		GameConstants.AddGem (6);
		GameConstants.SaveGem ();
	}

	/// <summary>
	/// Bonus for finishing all three slots, saved only after both amounts have been added.
	/// </summary>
	void GetRewardTaskAll()
	{
		musicManager.PlaySound (MusicManager.SOUND_SKILL_REWARD,1);
		completeAllCanReward = false;
		taskall_got_reward = 1;
		PlayerPrefs.SetInt ("TASKALL_GOT_REWARD", taskall_got_reward);
		GameConstants.AddCoin (2500);		//add 2500 WEI
		GameConstants.AddGem (4);			//add 4 GEMS
		GameConstants.SaveCoin ();
		GameConstants.SaveGem ();
	}


	void ClickShowDialog()
	{
		root.SetActive (true);
	
	}
	void ClickClose()
	{
		root.SetActive (false);
		tween.enabled = true;
		tween.Reset ();
	}

	/// <summary>
	/// An exception from the offer wall call is only logged, so the analytics event below is still
	/// sent.
	/// </summary>
	void ShowOfferWall()
	{
		try{
			ThirdPartUtil.ShowOfferWall();
		}catch (System.Exception ex){
			Debug.Log(ex);
		}
		ThirdPartUtil.GoogleAnalyticsEvent ("IAP", "Click OFFERWALL", "Task", 0);
	}

	/// <summary>
	/// For each slot: while unfinished it shows the incomplete marker and the percentage. Once
	/// finished with a reward waiting, these are swapped for the claim button. Once finished and
	/// paid, the completed marker replaces the button.
	/// </summary>
	void ShowObjects()
	{
		//task1
		if (task1Completed) {
			if(task1CanReward)
			{
				progressLabel1.gameObject.SetActive(false);
				task1_UnComplete.SetActive (false);
				buttonTask1.SetActive(true);
			}
			else
			{
				buttonTask1.SetActive(false);
				task1_Completed.SetActive(true);
			}
			
		}
		else {
			task1_UnComplete.SetActive (true);
			progressLabel1.gameObject.SetActive(true);
			// Truncates to a whole number; for example, 37 of 50 zombies gives 0.74 and "74%".
			progressLabel1.text = "" + (int)(progress1*100) +"%";
		}
		
		//task2
		if (task2Completed) {
			if(task2CanReward)
			{
				progressLabel2.gameObject.SetActive(false);
				task2_UnComplete.SetActive (false);
				buttonTask2.SetActive(true);
			}
			else
			{
				buttonTask2.SetActive(false);
				task2_Compelted.SetActive(true);
			}
		}
		else {
			task2_UnComplete.SetActive (true);
			progressLabel2.gameObject.SetActive(true);
			progressLabel2.text ="" + (int)(progress2*100) + "%";
		}
		
		//task3
		if (task3Completed) {
			if(task3CanReward)
			{
				task3_UnComplete.SetActive (false);
				buttonTask3.SetActive(true);
			}
			else
			{
				buttonTask3.SetActive(false);
				task3_Compelted.SetActive(true);
			}
			
		}
		else {
			task3_UnComplete.SetActive (true);
		}
		
		//taskAll
		if (completeAll) {
			if(completeAllCanReward)
			{
				taskAll_UnComplete.SetActive (false);
				buttonTaskAll.SetActive(true);
			
			}
			else
			{
				buttonTaskAll.SetActive(false);
				taskAll_Completed.SetActive(true);
			}
		}
		else {
			// Until completeAll is set, the summary label shows how many slots are finished.
			int taskNum = 0;
			if(task1Completed){
				taskNum++;
			}
			if(task2Completed){
				taskNum++;
			}
			if(task3Completed){
				taskNum++;
			}
			progressLabelAll.text = ""+taskNum;
			// After the bonus has been taken, the incomplete marker is not shown again.
			if(taskall_got_reward == 0)
				taskAll_UnComplete.SetActive (true);
		}
	}

	/// <summary>
	/// Each predicate is true only while its slot holds that task and the task is unfinished, so a
	/// counter gated by one of them stops rising at completion.
	/// </summary>
	static public bool isTask1_KillZombie()
	{
		return task1 == TYPE1_KILL_ZOMBIES && !task1Completed;
	}

	static public bool isTask1_KillBoss()
	{
		return task1 == TYPE1_KILL_BOSS && !task1Completed;
	}
	static public bool isTask1_Complete_Stage()
	{
		return task1 == TYPE1_COMPLETE_10STAGES && !task1Completed;
	}
	static public bool isTask1_Get_3s()
	{
		return task1 == TYPE1_GET_3S && !task1Completed;
	}
	static public bool isTask2_FindGems()
	{
		return task2 == TYPE2_FIND_4GEMS && !task2Completed;
	}
	static public bool isTask2_ReleaseSpell()
	{
		return task2 == TYPE2_RELEASE_SPELL && !task2Completed;
	}
	static public bool isTask2_TrainSoldiers()
	{
		return task2 == TYPE2_TRAIN_SOLDIERS && !task2Completed;
	}
	static public bool isTask2_UpgradeSkill()
	{
		return task2 == TYPE2_UPGRADE_SKILL && !task2Completed;
	}
	static public bool isTask2_UpgradeWeapon()
	{
		return task2 == TYPE2_UPGRADE_WEAPON && !task2Completed;
	}
	static public bool isTask3_Offerwall()
	{
		return task3 == TYPE3_OFFERWALL && !task3Completed;
	}



	// Complete task,show dialog
	void CheckTasks()
	{
		// && binds tighter than ||, so this means: any slot finished with its reward waiting, or
		// the bonus waiting. Because it runs before the completion checks below, a task finished
		// in this frame shows the tip on the next frame.
		if (task1Completed && task1CanReward || task2Completed && task2CanReward || task3Completed && task3CanReward || completeAllCanReward) {
			hasCompletedTask = true;
			tips.SetActive(true);
		} else {
			hasCompletedTask = false;
			tips.SetActive(false);
		}
		
		// completeAll is set from the completion flags of earlier frames, so the bonus becomes
		// ready one frame after the last slot finishes.
		if (!completeAll) {
			if (task1Completed && task2Completed && task3Completed) {
				completeAll = true;
				if(taskall_got_reward == 0){
					completeAllCanReward = true;
				}
			}
		} else {
			// Once every slot is done, the per-slot work is skipped and the summary label is fixed
			// at 3.
			progressLabelAll.text = "3";
			return;
		}
		if (!task1Completed) {
			switch (task1) {
			case TYPE1_KILL_ZOMBIES:
				// Progress is the counter divided by the target; for example, 20 kills gives 0.4.
				// Reaching the target marks the slot finished. The reward is offered only if the
				// taken flag is still 0, so progress reloaded on a day whose reward was already
				// paid shows as completed, with no button.
				progress1 = (task1Counter * 1.0f) / 50f;
				if (task1Counter >= 50) {
					task1Completed = true;
					if(task1_got_reward == 0)
						task1CanReward = true;
				}
				break;
			case TYPE1_KILL_BOSS:
				progress1 = (task1Counter * 1.0f) / 1f;
				if (task1Counter >= 1) {
					task1Completed = true;
					if(task1_got_reward == 0)
						task1CanReward = true;
				}
				break;
			case TYPE1_COMPLETE_10STAGES:
				progress1 = (task1Counter * 1.0f) / 10f;
				if (task1Counter >= 10) {
					task1Completed = true;
					if(task1_got_reward == 0)
						task1CanReward = true;
				}
				break;
			case TYPE1_GET_3S:
				progress1 = (task1Counter * 1.0f) / 3f;
				if (task1Counter >= 3) {
					task1Completed = true;
					if(task1_got_reward == 0)
						task1CanReward = true;
				}
				break;
			}
		}
		
		
		if (!task2Completed) {
			switch (task2) {
			case TYPE2_FIND_4GEMS:
				progress2 = (task2Counter * 1.0f) / 4f;
				if (task2Counter >= 4) {
					task2Completed = true;
					if(task2_got_reward == 0)
						task2CanReward = true;
					
				}
				break;
			case TYPE2_RELEASE_SPELL:
				progress2 = (task2Counter * 1.0f) / 20f;
				if (task2Counter >= 20) {
					task2Completed = true;
					if(task2_got_reward == 0)
						task2CanReward = true;
				}
				break;
			case TYPE2_TRAIN_SOLDIERS:
				progress2 = (task2Counter * 1.0f) / 60f;
				if (task2Counter >= 60) {
					task2Completed = true;
					if(task2_got_reward == 0)
						task2CanReward = true;
				}
				break;
			case TYPE2_UPGRADE_SKILL:
				progress2 = (task2Counter * 1.0f) / 3f;
				if (task2Counter >= 3) {
					task2Completed = true;
					if(task2_got_reward == 0)
						task2CanReward = true;
				}
				break;
			case TYPE2_UPGRADE_WEAPON:
				progress2 = (task2Counter * 1.0f) / 1f;
				if (task2Counter >= 1) {
					task2Completed = true;
					if(task2_got_reward == 0)
						task2CanReward = true;
				}
				break;
			}
		}
		
		// The offer wall slot has no switch: a single counted completion finishes it.
		if (!task3Completed) {
				progress3 = (task3Counter * 1.0f) / 1f;
				if (task3Counter >= 1) {
					task3Completed = true;
					if(task3_got_reward == 0)
						task3CanReward = true;
				}
		}

	}
		
	
}

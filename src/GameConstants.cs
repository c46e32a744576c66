/*
 * Holds game-wide state in static fields and keeps it in PlayerPrefs. Awake seeds defaults on
 * first launch, fills the key arrays and then loads saved values, appending 24 skill levels and 30
 * weapon levels to two lists whose indexes follow Strs and StrsWp. Coins and gems are kept only in
 * encoded form (value * 2 + 3) in Bak1 and Bak2. Those two fields are the source of truth, and
 * Coin and Gem are recomputed from them with (Bak - 3) >> 1. GetCurrtData copies the list entries
 * into the per-skill level fields before play. Some save methods flush with PlayerPrefs.Save and
 * others leave that to a later save.
 */
using UnityEngine;
using System.Collections;

public class GameConstants : MonoBehaviour {

	
	public static int stageThisSession=0;
	
	public static int hasShowedVungleThisSession=0;
	public static bool isInstallFreedom=false;
	
	//本次启动游戏次数
	public static int startGameCount=0;
	
	public static float paidTotal=0;
	
	#region 福利社
	//是否第一次初始化
	public static bool isFirstInit=false;
	public static bool isDiscount=false;
	
	public static string date="";	//记录惊喜游戏购物包购买的日期
	#endregion
	
	//是否评论
	public static int isRated;
	
	//是否去除广告
	public static int isAdFree;
	
	//stage
	public static int Stage;
	
	//EffectSound
	public static int EffectSoundOn;
	
	//BackGround Music Volumn
	public static int BgSoundOn;
	//Auto Shoot
	public static int isAutoShoot;
	//Notification
	public static int isNotification;
	
	
	//各技能的等级
	public static ArrayList SkillItems=new ArrayList();
	//各武器的等级
	public static ArrayList WeaponItems=new ArrayList();
	//当前被选择的武器ID
	public static int CurrtWeaponID=0;
	
	//Strength强壮
	public static int StrengthLv=0;
	//Agility灵敏
	public static int AgilityLv=0;
	
	//Repel 后弹
	public static int RepelLv=0;
	//FatalHit 致命一击
	public static int FatalLv=0;
	//Puncture
	public static int PunctureLv=0;
	//MultipleArrows多倍箭
	public static int MultiLv=0;
	//LuckyArrows 幸运箭
	public static int LuckyLv=0;
	
	//City Wall城墙
	public static int WallLv=0;
	//Crops
	public static int FoodLv=0;
	
	//Barracks兵营
	public static int BarracktLv=0;
	//Soldier Blood军人之血
	public static int BloodLv=0;
	
	//Gold Lump碎金块
	public static int GjLv=0;
	//Refine Tech炼金术
	public static int FtLv=0;
	public static int QbLv=0;
	
	//魔法球
	public static int ManaLv=0;
	//Fire Ball Damage烈火球伤害
	public static int FireDmgLv=0;
	//Ice Ball Damage冰雪球伤害
	public static int IceDmgLv=0;
	//Lightning Damage雷电球伤害
	public static int LightDmgLv=0;
	
	//Burn Time烈火球持久时间
	public static int BurnTimeLv=0;
	//Freeze Time冻结时间
	public static int FreezeTimeLv=0;
	//Paralyze Time麻痹时间
	public static int ParalyzeTimeLv=0;
	
	
	//Fire火球
	public static int FireLv=0;
	//Ice冰球
	public static int IceLv=0;
	//Paralysis麻痹球
	public static int LightLv=0;
	
	//当前一波出现的敌人总数
	public static int TotalEnemyNum=0;
	//当前已出现的敌人总数
	public static int CurrtEnemyNum=0;
	//已经被消灭的敌人数
	public static int KillEnemyNum=0;
	//击杀奖励
	public static int KillBonus=0;
	
	//天际线Y坐标
	public static float SkyLine=0;
	
	public static float WavePointMoveSpeed=0.2f;
	
	public static float WaveInstantiatePoint=2.2f;
	
	//标识敌人飞行时的飞行高度上限和下限
	public static float FlyTopLimit=0.59f;
	public static float FlyBottomLimit=0.2f;
	
	//火烧伤害
	public static float BurnDamage=0.1f;
	
	//麻痹击中概率
	public static float ParalyzeRate=0.5f;
	
	//箭的销毁点
	public static float ArrowDestroyPoint_Right=2f;
	public static float ArrowDestroyPoint_Left=1.7f;
	/// <summary>
	/// This is copied from ArrowDestroyPoint_Left when the static fields are initialized, so later
	/// changes to _Left do not carry over to it.
	/// </summary>
	public static float ArrowDestroyPoint=ArrowDestroyPoint_Left;
	
	//粒子显示级别
	public static int ParticleLevel=4;
	
	/// <summary>
	/// Coin and Gem are decoded caches. Bak1 and Bak2 hold the encoded amounts that are stored
	/// under the keys "Bak1" and "Bak2".
	/// </summary>
	private static int Coin = 0;
	private static int Bak1 = 0;
	private static int Gem = 0;
	private static int Bak2 = 0;
	
	//for point editor
	public static string stringToEdit = "0";
	public static string stringToCoin = "0";
	public static string stringToGem = "0";
	
	/// <summary>
	/// InitStrs fills Strs indexes 0–23, one per skill level, and StrsWp indexes 0–29, one per
	/// weapon entry.
	/// </summary>
	public static string[] Strs = new string [25];
	public static string[] StrsWp=new string[30];
	
	static GameConstants()
	{
		Debug.Log("GameConstants init");
	}
	
#region initialize function

	/// <summary>
	/// Order matters here: GetData reads its keys from Strs and StrsWp, so InitStrs must run first.
	/// GetData appends to the lists, so every extra run of Awake adds another 54 entries after the
	/// existing ones.
	/// </summary>
	void Awake()
	{
		Debug.Log("GameConstants Awake");
		//禁用休眠
		Screen.sleepTimeout=SleepTimeout.NeverSleep;
		
		FirstInit();
		InitStrs();
		GetData();
		
		// isDiscount only ever changes from false to true here, when an ad-setting string equals
		// "1".
		if(Lantevan.Transport.FTAdSetting.cutoff=="1")
		{
			isDiscount=true;
		}
		
		// isInstallFreedom is set to true when PlatformUtil reports that a specific package is
		// installed on the device.
		if(PlatformUtil.isInstalled("cc.cz.madkite.freedom"))
		{
			isInstallFreedom=true;
		}
	}
	
	/// <summary>
	/// Immediate-mode GUI, so this must be called from an OnGUI method. Reset deletes every key and
	/// zeros and rewrites both lists. It then empties the lists, which leaves SkillItems.Count at
	/// 0, so GetCurrtData returns early until GetData fills the lists again.
	/// </summary>
	public static void DebugGUI()
	{
		if(GUI.Button(new Rect(100,80,50,50),"Reset"))
		{
			PlayerPrefs.DeleteAll();
			PlayerPrefs.SetInt("isFirstInit",0);
			ClearAllData();
			
			SkillItems.Clear();
			WeaponItems.Clear();
		}
		
		GUI.Label(new Rect(200, 80, 50,20), "Stage:");
		GUI.Label(new Rect(200, 120, 50,20), "Coin:");
		GUI.Label(new Rect(200, 160, 50,20), "Gem:");
		
		// The three fields accept at most 5, 7 and 5 characters.
		stringToEdit = GUI.TextField(new Rect(250, 80, 100,20),stringToEdit,5);
		stringToCoin = GUI.TextField(new Rect(250, 120, 100,20),stringToCoin,7);
		stringToGem = GUI.TextField(new Rect(250, 160, 100,20),stringToGem,5);
		
		if(GUI.Button(new Rect(360,80,50,20),"Save"))
		{
			// int.Parse throws a FormatException on empty or non-numeric text, so nothing is saved
			// in that case.
			Stage = int.Parse(stringToEdit);
			PlayerPrefs.SetInt ("Stage", Stage);
		}
		if(GUI.Button(new Rect(360,120,50,20),"Save"))
		{
			Coin = int.Parse(stringToCoin);
			// The value is encoded the same way GetData decodes it. Typing 1500 stores a Bak1 of
			// 3003.
			Bak1 = (Coin << 1) + 3;
			PlayerPrefs.SetInt("Bak1", Bak1);
		}
		if(GUI.Button(new Rect(360,160,50,20),"Save"))
		{
			Gem = int.Parse(stringToGem);
			Bak2 = (Gem << 1) + 3;
			PlayerPrefs.SetInt("Bak2", Bak2);
		}
	}
	
	
	/// <summary>
	/// PlayerPrefs.GetInt returns 0 for a missing key, so this branch runs on a fresh install or
	/// after isFirstInit has been set back to 0. Skill keys are not written except "Fire Ball",
	/// which is Strs[15], so FireDmgLv later reads 1 while the other skills read 0.
	/// </summary>
	static void FirstInit()
	{
		//第一次加载游戏初始化数据
		if(PlayerPrefs.GetInt("isFirstInit")==0)
		{
			isFirstInit=true;
			PlayerPrefs.SetInt("isFirstInit",1);
			
			//stage start from 0
			PlayerPrefs.SetInt ("Stage",0);
			PlayerPrefs.SetInt("EffectSound",1);
			PlayerPrefs.SetInt("BgSound",1);
			
			PlayerPrefs.SetInt ("Fire Ball",1);
			PlayerPrefs.SetInt("AutoShoot",1);
			
			//Coin
			PlayerPrefs.SetInt("Bak1", 3003);
			//Gem
			PlayerPrefs.SetInt("Bak2", 19);
			
			PlayerPrefs.SetInt("ParticleLevel",4);
			PlayerPrefs.SetInt("isNotification",1);
		}else{
			isFirstInit=false;
		}
	}
	
	/// <summary>
	/// Each position in Strs is the matching position in SkillItems. GetCurrtData maps index 0 to
	/// StrengthLv, and so on up to index 23 for LightLv.
	/// </summary>
	static void InitStrs()
	{
		Strs[0] = "Strength";
		Strs[1] = "Agility";
		
		Strs[2] = "Power Shot";
		Strs[3] = "Fatal Blow";
		Strs[4] = "Puncture";
		Strs[5] = "Muti Arrows";
		Strs[6] = "Lucky Arrows";
		
		Strs[7] = "City Wall";
		Strs[8] = "Food";
		
		Strs[9] = "Barrackt";
		Strs[10] = "Soldier Blood";
		
		Strs[11] = "GJ";
		Strs[12] = "FT";
		Strs[13] = "QB";
		
		Strs[14] = "Mana";
		Strs[15] = "Fire Ball";
		Strs[16] = "Ice Ball";
		Strs[17] = "Lightning";
		
		Strs[18] = "Burn Time";
		Strs[19] = "Freeze Time";
		Strs[20] = "Paralyze Time";
		
		Strs[21] = "Fire Level";
		Strs[22] = "Ice Level";
		Strs[23] = "Paralyze Level";
		
		StrsWp[0]="Wp0";
		StrsWp[1]="Wp1";
		StrsWp[2]="Wp2";
		StrsWp[3]="Wp3";
		StrsWp[4]="Wp4";
		
		StrsWp[5]="Wp5";
		StrsWp[6]="Wp6";
		StrsWp[7]="Wp7";
		StrsWp[8]="Wp8";
		StrsWp[9]="Wp9";
		
		StrsWp[10]="Wp10";
		StrsWp[11]="Wp11";
		StrsWp[12]="Wp12";
		StrsWp[13]="Wp13";
		StrsWp[14]="Wp14";
		
		StrsWp[15]="Wp15";
		StrsWp[16]="Wp16";
		StrsWp[17]="Wp17";
		StrsWp[18]="Wp18";
		StrsWp[19]="Wp19";
		
		StrsWp[20]="Wp20";
		StrsWp[21]="Wp21";
		StrsWp[22]="Wp22";
		StrsWp[23]="Wp23";
		StrsWp[24]="Wp24";
		
		StrsWp[25]="Wp25";
		StrsWp[26]="Wp26";
		StrsWp[27]="Wp27";
		StrsWp[28]="Wp28";
		StrsWp[29]="Wp29";
	}
	
	/// <summary>
	/// Missing int and float keys read as 0. This relies on FirstInit having already seeded Bak1,
	/// Bak2 and the settings.
	/// </summary>
	static void GetData()
	{
		paidTotal = PlayerPrefs.GetFloat("paidTotal");
		
		date = PlayerPrefs.GetString("Date");
		
		isRated = PlayerPrefs.GetInt("isRated");
		
		isAdFree = PlayerPrefs.GetInt("isAdFree");
		
		Stage = PlayerPrefs.GetInt("Stage");
		
		//Coin
		Bak1 = PlayerPrefs.GetInt("Bak1");
		// Decoding a Bak1 of 0 gives (0 - 3) >> 1 = -2, because >> on a negative int keeps the
		// sign.
		Coin = (Bak1 - 3) >> 1;
		//Gem
		Bak2 = PlayerPrefs.GetInt("Bak2");
		Gem = (Bak2 - 3) >> 1;
		
		EffectSoundOn = PlayerPrefs.GetInt("EffectSound");
		
		BgSoundOn = PlayerPrefs.GetInt("BgSound");
		isAutoShoot = PlayerPrefs.GetInt("AutoShoot");
		
		ParticleLevel = PlayerPrefs.GetInt("ParticleLevel");
		
		
		// These Add calls append rather than assign, so the order of the calls fixes each index.
		// The lists must start empty for the indexes to match Strs and StrsWp.
		SkillItems.Add(PlayerPrefs.GetInt(Strs[0]));
		SkillItems.Add(PlayerPrefs.GetInt(Strs[1]));
		SkillItems.Add(PlayerPrefs.GetInt(Strs[2]));
		SkillItems.Add(PlayerPrefs.GetInt(Strs[3]));
		SkillItems.Add(PlayerPrefs.GetInt(Strs[4]));
		SkillItems.Add(PlayerPrefs.GetInt(Strs[5]));
		SkillItems.Add(PlayerPrefs.GetInt(Strs[6]));
		SkillItems.Add(PlayerPrefs.GetInt(Strs[7]));
		SkillItems.Add(PlayerPrefs.GetInt(Strs[8]));
		SkillItems.Add(PlayerPrefs.GetInt(Strs[9]));
		
		SkillItems.Add(PlayerPrefs.GetInt(Strs[10]));
		SkillItems.Add(PlayerPrefs.GetInt(Strs[11]));
		SkillItems.Add(PlayerPrefs.GetInt(Strs[12]));
		SkillItems.Add(PlayerPrefs.GetInt(Strs[13]));
		SkillItems.Add(PlayerPrefs.GetInt(Strs[14]));
		
		SkillItems.Add(PlayerPrefs.GetInt(Strs[15]));
		SkillItems.Add(PlayerPrefs.GetInt(Strs[16]));
		SkillItems.Add(PlayerPrefs.GetInt(Strs[17]));
		SkillItems.Add(PlayerPrefs.GetInt(Strs[18]));
		SkillItems.Add(PlayerPrefs.GetInt(Strs[19]));
		
		SkillItems.Add(PlayerPrefs.GetInt(Strs[20]));
		SkillItems.Add(PlayerPrefs.GetInt(Strs[21]));
		SkillItems.Add(PlayerPrefs.GetInt(Strs[22]));
		SkillItems.Add(PlayerPrefs.GetInt(Strs[23]));
		
		
		WeaponItems.Add(PlayerPrefs.GetInt(StrsWp[0]));
		WeaponItems.Add(PlayerPrefs.GetInt(StrsWp[1]));
		WeaponItems.Add(PlayerPrefs.GetInt(StrsWp[2]));
		WeaponItems.Add(PlayerPrefs.GetInt(StrsWp[3]));
		WeaponItems.Add(PlayerPrefs.GetInt(StrsWp[4]));
		
		WeaponItems.Add(PlayerPrefs.GetInt(StrsWp[5]));
		WeaponItems.Add(PlayerPrefs.GetInt(StrsWp[6]));
		WeaponItems.Add(PlayerPrefs.GetInt(StrsWp[7]));
		WeaponItems.Add(PlayerPrefs.GetInt(StrsWp[8]));
		WeaponItems.Add(PlayerPrefs.GetInt(StrsWp[9]));
		
		WeaponItems.Add(PlayerPrefs.GetInt(StrsWp[10]));
		WeaponItems.Add(PlayerPrefs.GetInt(StrsWp[11]));
		WeaponItems.Add(PlayerPrefs.GetInt(StrsWp[12]));
		WeaponItems.Add(PlayerPrefs.GetInt(StrsWp[13]));
		WeaponItems.Add(PlayerPrefs.GetInt(StrsWp[14]));
		
		WeaponItems.Add(PlayerPrefs.GetInt(StrsWp[15]));
		WeaponItems.Add(PlayerPrefs.GetInt(StrsWp[16]));
		WeaponItems.Add(PlayerPrefs.GetInt(StrsWp[17]));
		WeaponItems.Add(PlayerPrefs.GetInt(StrsWp[18]));
		WeaponItems.Add(PlayerPrefs.GetInt(StrsWp[19]));
		
		WeaponItems.Add(PlayerPrefs.GetInt(StrsWp[20]));
		WeaponItems.Add(PlayerPrefs.GetInt(StrsWp[21]));
		WeaponItems.Add(PlayerPrefs.GetInt(StrsWp[22]));
		WeaponItems.Add(PlayerPrefs.GetInt(StrsWp[23]));
		WeaponItems.Add(PlayerPrefs.GetInt(StrsWp[24]));
		
		WeaponItems.Add(PlayerPrefs.GetInt(StrsWp[25]));
		WeaponItems.Add(PlayerPrefs.GetInt(StrsWp[26]));
		WeaponItems.Add(PlayerPrefs.GetInt(StrsWp[27]));
		WeaponItems.Add(PlayerPrefs.GetInt(StrsWp[28]));
		WeaponItems.Add(PlayerPrefs.GetInt(StrsWp[29]));
		
		CurrtWeaponID=PlayerPrefs.GetInt("CurrtWp");
	}
#endregion
	
	//单个存储函数
	public static void SaveData(int index)
	{
		PlayerPrefs.SetInt (Strs[index], (int)SkillItems[index]);
		PlayerPrefs.Save();
	}
	//单个武器存储函数
	public static void SaveWpData(int index)
	{
		PlayerPrefs.SetInt (StrsWp[index], (int)WeaponItems[index]);
	}
	public static void SaveCurtWp()
	{
		PlayerPrefs.SetInt("CurrtWp",CurrtWeaponID);
	}
	
	/// <summary>
	/// Writes the stage and both encoded amounts without flushing. Coin and Gem are refreshed from
	/// Bak1 and Bak2 only to keep the caches in step.
	/// </summary>
	public static void SaveStageMoney()
	{
		PlayerPrefs.SetInt ("Stage", Stage);
		Coin = (Bak1 - 3) >> 1;
		PlayerPrefs.SetInt("Bak1", Bak1);
		Gem = (Bak2 - 3) >> 1;
		PlayerPrefs.SetInt("Bak2", Bak2);
	}
	
	/// <summary>
	/// Decodes Coin from Bak1 and writes it as well as the encoded value, then flushes.
	/// </summary>
	public static void SaveCoin()
	{
		Coin = (Bak1 - 3) >> 1;
		PlayerPrefs.SetInt("Coin",Coin);
		PlayerPrefs.SetInt("Bak1", Bak1);
		PlayerPrefs.Save();
	}
	
	public static void SaveGem()
	{
		Gem = (Bak2 - 3) >> 1;
		PlayerPrefs.SetInt("Bak2", Bak2);
		PlayerPrefs.Save();

	}
	
	/// <summary>
	/// The result is always decoded from Bak1, so a change made to Coin alone does not show up
	/// here.
	/// </summary>
	public static int GetCoin()
	{
		Coin = (Bak1 - 3) >> 1;
		return Coin;
	
	}
	
	public static int GetGem()
	{
		Gem = (Bak2 - 3) >> 1;
		return Gem;
	}
	
	/// <summary>
	/// Adding twice the amount to Bak1 keeps the +3 offset intact. With 1500 coins (Bak1 3003),
	/// adding 20 gives 3043, which decodes to 1520. A negative amount subtracts. The change stays
	/// in memory until SaveCoin or SaveStageMoney writes it.
	/// </summary>
	public static void AddCoin(int coinToAdd)
	{
		Coin += coinToAdd;
		Bak1 += coinToAdd << 1;
	}

	
	/// <summary>
	/// Same encoding as AddCoin: a Bak2 of 19 (8 gems) plus 2 gems becomes 23, which decodes to 10.
	/// </summary>
	public static void AddGem(int gemToAdd)
	{
		Gem += gemToAdd;
		Bak2 += gemToAdd << 1;
	}

		
	/// <summary>
	/// Only these three setting savers and SaveData, SaveCoin and SaveGem flush to disk right away.
	/// </summary>
	public static void SaveEffectSound()
	{
		PlayerPrefs.SetInt("EffectSound",EffectSoundOn);
		PlayerPrefs.Save();
	}
	//保存BackGround 声音 状态
	public static void SaveBgSound()
	{
		PlayerPrefs.SetInt("BgSound",BgSoundOn);
		PlayerPrefs.Save();
	}
	
	public static void SaveAutoShoot()
	{
		PlayerPrefs.SetInt("AutoShoot",isAutoShoot);
		PlayerPrefs.Save();
	}
	
	//存储函数
	public static void SaveAllData()
	{
		PlayerPrefs.SetInt (Strs[0], (int)SkillItems[0]);
		PlayerPrefs.SetInt (Strs[1], (int)SkillItems[1]);
		PlayerPrefs.SetInt (Strs[2], (int)SkillItems[2]);
		PlayerPrefs.SetInt (Strs[3], (int)SkillItems[3]);
		PlayerPrefs.SetInt (Strs[4], (int)SkillItems[4]);
		PlayerPrefs.SetInt (Strs[5], (int)SkillItems[5]);
		PlayerPrefs.SetInt (Strs[6], (int)SkillItems[6]);
		PlayerPrefs.SetInt (Strs[7], (int)SkillItems[7]);
		PlayerPrefs.SetInt (Strs[8], (int)SkillItems[8]);
		PlayerPrefs.SetInt (Strs[9], (int)SkillItems[9]);
		
		PlayerPrefs.SetInt (Strs[10], (int)SkillItems[10]);
		PlayerPrefs.SetInt (Strs[11], (int)SkillItems[11]);
		PlayerPrefs.SetInt (Strs[12], (int)SkillItems[12]);
		PlayerPrefs.SetInt (Strs[13], (int)SkillItems[13]);
		PlayerPrefs.SetInt (Strs[14], (int)SkillItems[14]);
		
		PlayerPrefs.SetInt (Strs[15], (int)SkillItems[15]);
		PlayerPrefs.SetInt (Strs[16], (int)SkillItems[16]);
		PlayerPrefs.SetInt (Strs[17], (int)SkillItems[17]);
		PlayerPrefs.SetInt (Strs[18], (int)SkillItems[18]);
		PlayerPrefs.SetInt (Strs[19], (int)SkillItems[19]);
		
		PlayerPrefs.SetInt (Strs[20], (int)SkillItems[20]);
		PlayerPrefs.SetInt (Strs[21], (int)SkillItems[21]);
		PlayerPrefs.SetInt (Strs[22], (int)SkillItems[22]);
		PlayerPrefs.SetInt (Strs[23], (int)SkillItems[23]);

		
		PlayerPrefs.SetInt (StrsWp[0], (int)WeaponItems[0]);
		PlayerPrefs.SetInt (StrsWp[1], (int)WeaponItems[1]);
		PlayerPrefs.SetInt (StrsWp[2], (int)WeaponItems[2]);
		PlayerPrefs.SetInt (StrsWp[3], (int)WeaponItems[3]);
		PlayerPrefs.SetInt (StrsWp[4], (int)WeaponItems[4]);
		
		PlayerPrefs.SetInt (StrsWp[5], (int)WeaponItems[5]);
		PlayerPrefs.SetInt (StrsWp[6], (int)WeaponItems[6]);
		PlayerPrefs.SetInt (StrsWp[7], (int)WeaponItems[7]);
		PlayerPrefs.SetInt (StrsWp[8], (int)WeaponItems[8]);
		PlayerPrefs.SetInt (StrsWp[9], (int)WeaponItems[9]);
		
		PlayerPrefs.SetInt (StrsWp[10], (int)WeaponItems[10]);
		PlayerPrefs.SetInt (StrsWp[11], (int)WeaponItems[11]);
		PlayerPrefs.SetInt (StrsWp[12], (int)WeaponItems[12]);
		PlayerPrefs.SetInt (StrsWp[13], (int)WeaponItems[13]);
		PlayerPrefs.SetInt (StrsWp[14], (int)WeaponItems[14]);
		
		PlayerPrefs.SetInt (StrsWp[15], (int)WeaponItems[15]);
		PlayerPrefs.SetInt (StrsWp[16], (int)WeaponItems[16]);
		PlayerPrefs.SetInt (StrsWp[17], (int)WeaponItems[17]);
		PlayerPrefs.SetInt (StrsWp[18], (int)WeaponItems[18]);
		PlayerPrefs.SetInt (StrsWp[19], (int)WeaponItems[19]);
		
		PlayerPrefs.SetInt (StrsWp[20], (int)WeaponItems[20]);
		PlayerPrefs.SetInt (StrsWp[21], (int)WeaponItems[21]);
		PlayerPrefs.SetInt (StrsWp[22], (int)WeaponItems[22]);
		PlayerPrefs.SetInt (StrsWp[23], (int)WeaponItems[23]);
		PlayerPrefs.SetInt (StrsWp[24], (int)WeaponItems[24]);

		PlayerPrefs.SetInt (StrsWp[25], (int)WeaponItems[25]);
		PlayerPrefs.SetInt (StrsWp[26], (int)WeaponItems[26]);
		PlayerPrefs.SetInt (StrsWp[27], (int)WeaponItems[27]);
		PlayerPrefs.SetInt (StrsWp[28], (int)WeaponItems[28]);
		PlayerPrefs.SetInt (StrsWp[29], (int)WeaponItems[29]);

		PlayerPrefs.SetInt("CurrtWp",CurrtWeaponID);
	}
	
	/// <summary>
	/// Zeros the lists in place, keeping their counts, and writes the zeros back. Setting
	/// isFirstInit to 0 makes the next FirstInit seed the defaults again.
	/// </summary>
	static void ClearAllData()
	{
		PlayerPrefs.SetInt("isFirstInit",0);
		for(int i=0;i<SkillItems.Count;i++)
		{
			SkillItems[i]=0;
		}
		
		for(int i=0;i<WeaponItems.Count;i++)
		{
			WeaponItems[i]=0;
		}
		CurrtWeaponID=0;
		SaveAllData();
	}
	
	//在进入游戏场景之前先得到所有数据并进行缓存
	//只能在调用场景切换方法中调用
	public static void GetCurrtData()
	{
		if(SkillItems.Count==0)
		{
			return;
		}

		// On stage 0 every level field takes a fixed preset and the saved levels are ignored. On
		// any other stage each field copies the same-index entry from SkillItems.
		if(Stage == 0)
		{
			StrengthLv = 0;
			AgilityLv = 20;
			
			RepelLv = 0;
			FatalLv = 5;
			PunctureLv = 0;
			MultiLv = 6;
			LuckyLv = 0;
			
			WallLv = 2;
			FoodLv = 0;
			
			BarracktLv = 2;
			BloodLv = 1;
			
			GjLv = 2;
			FtLv = 2;
			QbLv = 2;
			
			ManaLv = 10;
			FireDmgLv = 1;
			IceDmgLv = 2;
			LightDmgLv = 4;
			
			BurnTimeLv = 5;
			FreezeTimeLv = 3;
			ParalyzeTimeLv = 5;
			
			FireLv = 3;
			IceLv = 0;
			LightLv = 3;
		}else{
			StrengthLv=(int)SkillItems[0];
			AgilityLv=(int)SkillItems[1];
			
			RepelLv=(int)SkillItems[2];
			FatalLv=(int)SkillItems[3];
			PunctureLv=(int)SkillItems[4];
			MultiLv=(int)SkillItems[5];
			LuckyLv=(int)SkillItems[6];
			
			WallLv=(int)SkillItems[7];
			FoodLv=(int)SkillItems[8];
			
			BarracktLv=(int)SkillItems[9];
			BloodLv=(int)SkillItems[10];
			
			GjLv=(int)SkillItems[11];
			FtLv=(int)SkillItems[12];
			QbLv=(int)SkillItems[13];
			
			ManaLv=(int)SkillItems[14];
			FireDmgLv=(int)SkillItems[15];
			IceDmgLv=(int)SkillItems[16];
			LightDmgLv=(int)SkillItems[17];
			
			BurnTimeLv=(int)SkillItems[18];
			FreezeTimeLv=(int)SkillItems[19];
			ParalyzeTimeLv=(int)SkillItems[20];
			
			FireLv=(int)SkillItems[21];
			IceLv=(int)SkillItems[22];
			LightLv=(int)SkillItems[23];
		}
	}
}

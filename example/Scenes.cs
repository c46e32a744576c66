// The host's part of the game: the scenes and Resources the scripts load, built in their plainest
// form as the engine would load them. Art is a blank placeholder (a Renderer); each object holds
// only the components, tags and names the scripts look up. The tests build the same scenes.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Scenes
{
	/// <summary>
	/// The battle scene's name, which Program waits for after the door closes.
	/// </summary>
	public const string Battle = "Game";

	/// <summary>
	/// Twenty-eight weapon names; a name's index is what Weapon uses to scale its bonus levels.
	/// </summary>
	public static readonly string[] Weapons = {"Wp1_1","Wp1_2","Wp1_3","Wp2_1","Wp2_2","Wp2_3","Wp3_1","Wp3_2","Wp3_3",
		"Wp4_1","Wp4_2","Wp4_3","Wp5_1","Wp5_2","Wp5_3","Wp6_1","Wp6_2","Wp6_3","Wp7_1","Wp7_2","Wp7_3",
		"Wp8_1","Wp8_2","Wp8_3","Wp9_1","Wp9_2","Wp9_3","Wp10_3"};

	public static void Register()
	{
		EngineHost.RegisterScene("FirstLoad", FirstLoad);
		EngineHost.RegisterScene("MainMenuUI", MainMenu);
		EngineHost.RegisterScene(Battle, () => BattleScene());
		EngineHost.RegisterScene("EndAnimUI", () => EndAnimUI());
		EngineHost.RegisterScene("GameOverUI", () => GameOverUI());
		EngineHost.RegisterScene("BuyUI", () => BuyUI());
		EngineHost.RegisterScene("DialogUI", () => DialogUI());
		EngineHost.RegisterScene("PauseUI", () => Obj("PauseUI"));
		for (int i = 0; i < Weapons.Length; i++)
		{
			// The loop variable is copied so each lambda keeps its own index; a captured i would
			// be the loop's final value when the resource is built.
			int index = i;
			EngineHost.RegisterResource("Arrows/" + Weapons[i], () => Weapon(index));
		}
		// Stages 0 through 300, inclusive, are registered.
		for (int i = 0; i <= 300; i++)
		{
			int stage = i;
			EngineHost.RegisterResource("Stages/stage" + stage, () => Stage(stage));
		}
		EngineHost.RegisterResource("Enemys/HZFinalBoss", HZFinalBoss);
		EngineHost.RegisterResource("Enemys/blood", () => Effect("blood"));
		EngineHost.RegisterResource("Others/StoryLevelManager", StoryLevel);
		EngineHost.RegisterResource("Others/GJ_15_Bonus", () => Drawn("GJ_15_Bonus"));
		EngineHost.RegisterResource("Others/QB_20_Bonus", () => Drawn("QB_20_Bonus"));
		EngineHost.RegisterResource("Audios/MusicManagerGame", () => Music("MusicManagerGame", true));
		EngineHost.RegisterResource("Audios/GAME_BG", () => new AudioClip("GAME_BG", 60));
		EngineHost.RegisterResource("Audios/BOSS_BG", () => new AudioClip("BOSS_BG", 60));
	}

	// ---- building blocks ----

	public static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, bool active = true, string tag = "Untagged")
	{
		// The parent is set before localPosition, so x and y are relative to the parent, and
		// deactivation comes last.
		var go = new GameObject(name) { tag = tag };
		if (parent != null) go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, 0);
		if (!active) go.SetActive(false);
		return go;
	}

	/// <summary>An object with a blank placeholder for its art.</summary>
	public static GameObject Drawn(string name, GameObject parent = null, float x = 0, float y = 0, bool active = true, string tag = "Untagged")
	{
		GameObject go = Obj(name, parent, x, y, active, tag);
		go.AddComponent<Renderer>();
		return go;
	}

	static GameObject Prefab(Func<GameObject> build) => EngineHost.Prefab(build);

	/// <summary>
	/// Gives every unset public GameObject field of a script a blank child of that name, and every
	/// unset engine or plug-in component field (labels, sprites, emitters, tweens) a child holding one.
	/// </summary>
	public static T Wire<T>(T script, bool active = true) where T : Component
	{
		foreach (FieldInfo f in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			// Fields already assigned are skipped, so anything set before Wire is called, such as
			// a page's loadingDoor, is kept.
			if (f.GetValue(script) != null) continue;
			if (f.FieldType == typeof(GameObject))
				f.SetValue(script, Drawn(f.Name, script.gameObject, active: active));
			else if (typeof(Component).IsAssignableFrom(f.FieldType) && f.FieldType.Assembly == typeof(Camera).Assembly && f.FieldType != typeof(Transform))
				f.SetValue(script, Drawn(f.Name, script.gameObject, active: active).AddComponent(f.FieldType));
		}
		return script;
	}

	/// <summary>A particle effect that emits for a moment and removes itself.</summary>
	public static GameObject Effect(string name, float duration = 0.5f, string tag = "Untagged")
	{
		GameObject go = Drawn(name, tag: tag);
		go.AddComponent<ParticleEmitter>();
		var timer = go.AddComponent<ParticleTimer>();
		timer.duration = duration;
		// Together with duration, this makes the effect remove itself half a second after it
		// appears, by default.
		timer.isDestroy = true;
		return go;
	}

	public static GameObject Music(string name, bool keep)
	{
		GameObject go = Obj(name, tag: "MM");
		go.AddComponent<AudioSource>();
		var music = go.AddComponent<MusicManager>();
		music.dontDestroyOnLoad = keep;
		// A bank of clips named sound0 to sound41, so clip indexes up to 41 resolve.
		music.clips = Enumerable.Range(0, 42).Select(i => new AudioClip("sound" + i)).ToArray();
		music.doorOpen = new AudioClip("doorOpen");
		music.doorClose = new AudioClip("doorClose");
		return go;
	}

	/// <summary>The UI scenes' own music manager, unless one was kept from an earlier scene.</summary>
	static void SceneMusic()
	{
		// A manager already tagged "MM", for example one carried over from an earlier scene, stops
		// a second one being built.
		if (GameObject.FindGameObjectWithTag("MM") == null) Music("MusicManager", false);
	}

	public static LoadingDoorCtr Door(string next)
	{
		var door = Drawn("LoadingDoor").AddComponent<LoadingDoorCtr>();
		door.levelName = next;
		return door;
	}

	static CoinGemEmitter Emitter(string name, string tag = "Untagged")
	{
		GameObject go = Obj(name, tag: tag);
		go.AddComponent<ParticleEmitter>();
		return go.AddComponent<CoinGemEmitter>();
	}

	static LowFoodManaAnim Marker(string name) => Drawn(name, active: false).AddComponent<LowFoodManaAnim>();

	static AnimationClip Clip(string name, float length, bool loop = false, string evt = null, float at = 0)
	{
		var clip = new AnimationClip(name, length, loop);
		// An event is added only when a function name is given, and it fires at time at within the
		// clip.
		if (evt != null) clip.AddEvent(new AnimationEvent { time = at, functionName = evt });
		return clip;
	}

	static tk2dSpriteAnimationClip Clip2d(string name, int frames, bool once, int eventFrame = -1)
	{
		return new tk2dSpriteAnimationClip
		{
			name = name,
			fps = 8,
			wrapMode = once ? tk2dSpriteAnimationClip.WrapMode.Once : tk2dSpriteAnimationClip.WrapMode.Loop,
			frames = Enumerable.Range(0, frames).Select(i => new tk2dSpriteAnimationFrame { triggerEvent = i == eventFrame }).ToArray(),
		};
	}

	// ---- scenes ----

	static void FirstLoad()
	{
		Obj("GameConstants").AddComponent<GameConstants>();
		GameObject go = Obj("FirstLoad");
		// The ad loader sits on the same object as the controller that uses it.
		go.AddComponent<FirstLoadSceneCtr>().adLoader = go.AddComponent<FTGameAdLoader>();
	}

	static void MainMenu()
	{
		Music("MusicManager", false);
		Door(Battle);
		Obj("SomeCallBacks").AddComponent<SomeCallBacks>();
		Obj("CountdownTimer").AddComponent<CountdownTimer>();

		var tasks = Wire(Obj("DailyTask").AddComponent<DailyTaskManager>(), active: false);
		// The tween is added after Wire because root exists only once Wire has created it.
		tasks.tween = tasks.root.AddComponent<TweenColor>();

		var online = Wire(Obj("OnlineRewards").AddComponent<OnlineRewardsManager>(), active: false);
		online.tween = online.root.AddComponent<TweenColor>();

		var offer = Wire(Obj("SpecialOffer").AddComponent<SpecialOfferManager>(), active: false);
		offer.tween = offer.root.AddComponent<TweenColor>();
		// Wire left this button inactive, and the menu needs it showing.
		offer.btnSpecialOffer.SetActive(true);

		GameObject quality = Obj("ParticleQuality");
		quality.AddComponent<UIPopupList>();
		quality.AddComponent<ParticleEffectsSelection>();
	}

	public static EndAnim EndAnimUI()
	{
		var end = Wire(Obj("EndAnim").AddComponent<EndAnim>(), active: false);
		// The defeat banner's tween, on real time as NGUI's are, shows "tap to continue" at its end.
		var banner = Drawn("FailBanner", end.gameObject).AddComponent<TweenColor>();
		banner.duration = 2f;
		banner.eventReceiver = end.gameObject;
		banner.callWhenFinished = "ShowContinue";
		return end;
	}

	public static EndPageCtr GameOverUI()
	{
		SceneMusic();
		var page = Obj("EndPage").AddComponent<EndPageCtr>();
		// The door and the prefab are set before Wire, so Wire does not replace them with blank
		// children.
		page.loadingDoor = Door("MainMenuUI");
		page.UnlockArrowPrefab = Prefab(() => Drawn("UnlockArrow"));
		Wire(page, active: false);
		GameObject ad = Drawn("SlideAd");
		ad.AddComponent<FTSlideAd>();
		ad.AddComponent<SlideAdCtr>();
		return page;
	}

	public static BuyPageCtr BuyUI()
	{
		SceneMusic();
		var page = Obj("BuyPage").AddComponent<BuyPageCtr>();
		page.loadingDoor = Door("MainMenuUI");
		Wire(page, active: false);
		Obj("SomeCallBacks").AddComponent<SomeCallBacks>();
		return page;
	}

	public static DialogCtr DialogUI()
	{
		var dialog = Wire(Obj("Dialog").AddComponent<DialogCtr>(), active: false);
		// Everything Wire built starts hidden except the panel.
		dialog.panel.SetActive(true);
		return dialog;
	}

	/// <summary>The battle: the main camera with the battle's controllers, the UI, the bow and the stage list.</summary>
	public static UICtr BattleScene()
	{
		// The MainMenuCamera tag is what Camera.main finds, and the Castle, UICtr and other battle
		// controllers are added to this object.
		GameObject cam = Obj("Main Camera", tag: "MainCamera");
		cam.AddComponent<Camera>();
		GameObject uiCamera = Obj("UICamera");
		uiCamera.AddComponent<Camera>();
		uiCamera.AddComponent<UICamera>();
		GameObject circle = Drawn("MagicCircle");
		circle.AddComponent<tk2dSprite>();
		circle.AddComponent<MagicCircleBlink>();
		Emitter("GemEmitter", "GemEmitter");
		Emitter("CoinEmitter", "CoinEmitter");
		Drawn("ArrowControl", x: -1.2f, y: 0.05f).AddComponent<ArrowCtr>();
		Obj("StageList").AddComponent<StageList>().stageNum = 250;
		foreach (var (line, x) in new[] { ("LandAttackLine", -0.9f), ("SkyAttackLine", -0.7f), ("CaptAttackLine", 0.7f), ("RMAttackLine", -0.8f) })
			Drawn(line, x: x, tag: line).AddComponent<Collider>().size = new Vector3(0.1f, 2f, 100);

		cam.AddComponent<Castle>().bloodBar = Bar("CastleBar", blood: true);
		cam.AddComponent<CameraCtr>();
		var enemies = cam.AddComponent<EnemyList>();
		enemies.landList = new[] { Enemy(0, 0), Enemy(0, 1), Enemy(0, 2) };
		enemies.skyList = new[] { Enemy(1, 7) };
		// Indexed by WavePointLogic.type: 0 is the catapult, 1 the giant, 2 the sky prefab and 3
		// the first land prefab, which are the same prefab objects as the lists above. Stage sets
		// only types 0 and 1.
		enemies.enemyTypes = new[] { Enemy(2, 3), Enemy(3, 6), enemies.skyList[0], enemies.landList[0] };
		GameObject thumb = Drawn("ProgressThumb", x: -270);
		thumb.AddComponent<ProgressThumb>().ProgressBar = Drawn("ProgressBar").AddComponent<UIFilledSprite>();
		cam.AddComponent<StageProgressBar>().thumb = thumb.transform;

		var soldiers = cam.AddComponent<SoldiersManager>();
		soldiers.BB = Soldier(0);
		soldiers.GJ = Soldier(1);
		soldiers.FT = Soldier(2);
		soldiers.QB = Soldier(3);
		soldiers.BbHungry = Marker("BbHungry");
		soldiers.GjHungry = Marker("GjHungry");
		soldiers.FtHungry = Marker("FtHungry");
		soldiers.QbHungry = Marker("QbHungry");
		// The soldier door effect removes itself after one second.
		soldiers.Door = Prefab(() => Effect("SoldierDoor", 1f));
		soldiers.foodBar = Bar("FoodBar", food: true);

		var ui = cam.AddComponent<UICtr>();
		ui.loadingDoor = Door("MainMenuUI");
		ui.magicBar = Bar("MagicBar", magic: true);
		ui.CD1 = SpellButton("CD1", 1);
		ui.CD2 = SpellButton("CD2", 2);
		ui.CD3 = SpellButton("CD3", 3);
		// The fire spell sits on CD1, the button Program checks before sending PressMagicFire.
		var fire = ui.CD1.gameObject.AddComponent<FireMagicCtr>();
		fire.FirePrefab = Prefab(() => Spell<FireLogic>("FireBall"));
		fire.MagicBar = ui.magicBar;
		fire.lowManaAnim = Marker("FireLowMana");
		var ice = ui.CD2.gameObject.AddComponent<IceMagicCtr>();
		// The ice prefab is a plain root with the IceTail strike as its child.
		ice.IcePrefab = Prefab(() =>
		{
			GameObject root = Obj("Ice");
			Spell<IceTail>("IceTail").transform.parent = root.transform;
			return root;
		});
		ice.MagicBar = ui.magicBar;
		ice.lowManaAnim = Marker("IceLowMana");
		var lightning = ui.CD3.gameObject.AddComponent<LightMagicCtr>();
		lightning.LightPrefab = Prefab(() =>
		{
			GameObject bolt = Spell<LightLogic>("Lightning");
			// The lightning bolt removes itself after half a second.
			var timer = bolt.AddComponent<ParticleTimer>();
			timer.duration = 0.5f;
			timer.isDestroy = true;
			return bolt;
		});
		lightning.MagicBar = ui.magicBar;
		lightning.lowManaAnim = Marker("LightLowMana");
		ui.CD_BB = SoldierButton("CD_BB");
		ui.CD_GJ = SoldierButton("CD_GJ");
		ui.CD_FT = SoldierButton("CD_FT");
		ui.CD_QB = SoldierButton("CD_QB");
		return ui;
	}

	static BarClipAnim Bar(string name, bool blood = false, bool food = false, bool magic = false)
	{
		GameObject go = Obj(name);
		go.AddComponent<UIPanel>().clipRange = new Vector4(0, 0, 200, 20);
		var bar = go.AddComponent<BarClipAnim>();
		bar.isBlood = blood;
		bar.isFood = food;
		bar.isMagic = magic;
		GameObject sprite = Drawn(name + "Sprite", go);
		sprite.AddComponent<UISprite>();
		// The sprite anim is assigned before Wire, so only the bar's remaining fields get
		// children.
		bar.colorAnimSprite = sprite.AddComponent<NguiColorAnim>();
		return Wire(bar, active: false);
	}

	static CdAnim SpellButton(string name, int type)
	{
		var cd = Obj(name).AddComponent<CdAnim>();
		cd.type = type;
		cd.time = 8f;
		cd.emitter = Emitter(name + "Emitter");
		Wire(cd, active: false);
		// Wire built these parts inactive; L1, R2 and R3 are turned on, and hidden Mask children
		// go under L1 and R2.
		cd.L1.SetActive(true);
		cd.R2.SetActive(true);
		cd.R3.gameObject.SetActive(true);
		Drawn("Mask", cd.L1, active: false);
		Drawn("Mask", cd.R2, active: false);
		return cd;
	}

	static SoldiersClipAnim SoldierButton(string name) => Obj(name).AddComponent<SoldiersClipAnim>();

	/// <summary>A spell's strike: its script, a trigger and an explosion prefab.</summary>
	static GameObject Spell<T>(string name) where T : MonoBehaviour
	{
		GameObject go = Drawn(name);
		go.AddComponent<Collider>().size = new Vector3(0.3f, 0.3f, 100);
		GameObject explosion = Effect(name + "Explosion");
		T logic = go.AddComponent<T>();
		// Every public GameObject field of the spell script gets the same explosion object.
		foreach (FieldInfo f in typeof(T).GetFields().Where(f => f.FieldType == typeof(GameObject))) f.SetValue(logic, explosion);
		return go;
	}

	// ---- prefabs ----

	/// <summary>Weapon i: its bonus levels rise with i, and it holds the three arrow templates.</summary>
	static GameObject Weapon(int i)
	{
		// The weapon sits at the same place as ArrowControl.
		GameObject go = Obj(Weapons[i], x: -1.2f, y: 0.05f);
		var bonus = go.AddComponent<ArrowParams>();
		// The levels rise with the index; index 4 gives Strength 6, Agility 2, Fatal 4 and Multi
		// 1, and index 27 gives 29, 13, 27 and 9.
		bonus.StrengthLv = 2 + i;
		bonus.AgilityLv = i / 2;
		bonus.FatalLv = i;
		bonus.MultiLv = i / 3;
		// Arrow flies along its local x, so the three arrows spread at +8, 0 and -8 degrees.
		foreach (var (arrow, angle) in new[] { ("ArrowUp", 8f), ("ArrowMid", 0f), ("ArrowDown", -8f) })
		{
			GameObject a = Drawn(arrow, go);
			a.transform.localRotation = Quaternion.Euler(0, 0, angle);
			a.AddComponent<Collider>().size = new Vector3(0.1f, 0.05f, 100);
			a.AddComponent<Arrow>();
		}
		return go;
	}

	/// <summary>
	/// Stage n: 2 + n / 10 waves (at most 6) of four points each, land points below the sky line and
	/// sky points above it; every tenth stage ends in a boss marker.
	/// </summary>
	public static GameObject Stage(int n)
	{
		GameObject stage = Obj("stage" + n);
		stage.AddComponent<StageLogic>();
		// Stage 0 has 2 waves, stage 25 has 4, and every stage from 40 on has 6.
		int waves = Math.Min(2 + n / 10, 6);
		for (int w = 0; w < waves; w++)
		{
			// The waves start at x 2.4 and are 1.2 apart: 2.4, 3.6, 4.8 and so on.
			GameObject wave = Obj("Wave" + w, stage, 2.4f + 1.2f * w);
			var logic = wave.AddComponent<WaveLogic>();
			logic.isFirstWave = w == 0;
			logic.isLastWave = w == waves - 1;
			logic.isSameType = w % 2 == 1;
			for (int p = 0; p < 4; p++)
			{
				// From stage 2, the fourth point of each wave is in the sky at y 0.35. Land points
				// alternate between y -0.3 and -0.4 by the parity of the point.
				bool sky = n >= 2 && p == 3;
				var point = Obj("Point" + p, wave, 0.15f * p, sky ? 0.35f : -0.3f - 0.1f * (p % 2)).AddComponent<WavePointLogic>();
				// From stage 4, the third point of even waves gets a type: wave 0 gets 0, wave 2
				// gets 1 and wave 4 gets 0.
				if (n >= 4 && p == 2 && w % 2 == 0) point.type = w / 2 % 2;
			}
		}
		// Stages 10, 20 and so on up to 300 get a boss marker one spacing past the last wave; for
		// stage 10, with 3 waves, that is 2.4 + 1.2 * 3 = 6.0.
		if (n % 10 == 0 && n > 0)
		{
			var marker = Obj("BossWave", stage, 2.4f + 1.2f * waves).AddComponent<BossWave>();
			marker.WarningPrefab = Prefab(() => Effect("Warning", 1f));
			marker.BossPrefabs = new[] { Prefab(() => Boss("Boss", false)) };
			marker.initialRotation = Vector3.zero;
			marker.isAlarm = true;
		}
		return stage;
	}

	/// <summary>
	/// An enemy of aiType 0 land, 1 sky, 2 catapult or 3 giant, hidden and inert until its wave
	/// releases it.
	/// </summary>
	static GameObject Enemy(int aiType, int landIndex)
	{
		return Prefab(() =>
		{
			// Sky enemies are tagged "Dragon" and all others "Enemy"; Arrow hits both.
			GameObject go = Drawn("Enemy" + aiType + "_" + landIndex, tag: aiType == 1 ? "Dragon" : "Enemy");
			var collider = go.AddComponent<Collider>();
			collider.size = new Vector3(0.2f, 0.25f, 100);
			// The collider starts disabled, so nothing can hit the template until it is released.
			collider.enabled = false;
			var sprite = go.AddComponent<tk2dAnimatedSprite>();
			sprite.anim = new tk2dSpriteAnimation
			{
				clips = new[] { Clip2d("walk", 4, false), Clip2d("attack", 4, true, 2), Clip2d("die", 4, true),
					Clip2d("frozen", 2, false), Clip2d("attack_castle", 6, true, 4) },
			};
			var ai = go.AddComponent<EnemyAI2d>();
			ai.aiType = aiType;
			ai.landIndex = landIndex;
			ai.life = aiType == 3 ? 120 : 30;
			ai.damage = 8;
			ai.dmgFactor = 0.05f;
			ai.damageCastle = 4;
			ai.CriticalPrefab = Effect("Critical");
			ai.GemEmitPrefab = Effect("GemEmit");
			ai.BloodEffect = Effect("Blood");
			ai.BloodPoint = go.transform;
			GameObject bar = Obj("BloodBar", go, y: 0.15f);
			ai.bloodBar = Wire(bar.AddComponent<BloodBar>());
			if (aiType == 1)
			{
				// Sky enemies get a dragon attack, and catapults and giants (aiType 2 and above)
				// throw rocks; land enemies get neither.
				go.AddComponent<DragonDieScaler>().time = 0.5f;
				ai.DragonAttackPrefab = DragonAttack();
				ai.dragonAttackPoint = Obj("AttackPoint", go, -0.1f).transform;
			}
			else if (aiType >= 2)
			{
				ai.RockPrefab = Rock();
				ai.RockPoint = Obj("RockPoint", go, -0.1f, 0.1f).transform;
			}
			return go;
		});
	}

	static GameObject DragonAttack()
	{
		GameObject go = Drawn("DragonAttack");
		var damage = go.AddComponent<DragonAttackDamage>();
		damage.time = 0.4f;
		damage.damage = 3;
		var tail = Wire(go.AddComponent<DragonAttackTail>());
		tail.isDebug = false;
		return go;
	}

	static GameObject Rock()
	{
		GameObject go = Drawn("Rock");
		var rock = go.AddComponent<CatapultRock>();
		rock.damage = 5;
		rock.explorTime = 0.5f;
		rock.explorPab = Effect("RockExplosion");
		Wire(rock);
		return go;
	}

	static GameObject Soldier(int type)
	{
		return Prefab(() =>
		{
			GameObject go = Drawn("Soldier" + type, tag: "Soldiers");
			go.AddComponent<Collider>().size = new Vector3(0.3f, 0.3f, 100);
			var soldier = go.AddComponent<SoldiersAI2d>();
			soldier.type = type;
			if (type == 1)
			{
				soldier.arrowPrefab = Drawn("ArrowMan_Arrow");
				soldier.arrowPrefab.AddComponent<Collider>().size = new Vector3(0.1f, 0.05f, 100);
				soldier.arrowPrefab.AddComponent<ArrowMan_Arrow>();
			}
			return go;
		});
	}

	/// <summary>A boss: its own object walks (boss is itself), with the clips, points and prefabs BossAI3d plays.</summary>
	static GameObject Boss(string name, bool hz)
	{
		GameObject go = Drawn(name, y: -0.3f, tag: "Enemy");
		go.AddComponent<Collider>().size = new Vector3(0.4f, 0.6f, 100);
		var animation = go.AddComponent<Animation>();
		var ai = go.AddComponent<EnemyAI2d>();
		ai.aiType = 4;
		ai.life = 300;
		ai.lifeFactor = 0.1f;
		ai.bloodBar = Wire(Obj("BloodBar", go, y: 0.4f).AddComponent<BloodBar>());
		var boss = go.AddComponent<BossAI3d>();
		// The boss walks itself, so boss points back to its own object.
		boss.boss = go;
		boss.isHZBoss = hz;
		// Each clip is assigned to a BossAI3d field inside the initializer, so the field and the
		// Animation list hold the same clip object.
		animation.clips = new[]
		{
			boss.idleAnim = Clip("idle", 1, true),
			boss.walkAnim = Clip("walk", 1, true, "WalkEventIn", 0.2f),
			boss.attackLandAnim = Clip("attackLand", 1),
			boss.attackLand2Anim = Clip("attackLand2", 1.2f),
			boss.earthquakeAnim = Clip("earthquake", 1.2f),
			boss.magicCallAnim = Clip("magicCall", 3),
			boss.magicFireAnim = Clip("magicFire", 2, true, hz ? "HzBossCastle" : null, 1),
			boss.dizzyAnim = Clip("dizzy", 1, true),
			boss.dieAnim = Clip("die", 2),
			boss.roaringAnim = Clip("roaring", 1.5f),
		};
		// clips[1] is walk, which now carries WalkEventIn at 0.2 and WalkEventOut at 0.7.
		animation.clips[1].AddEvent(new AnimationEvent { time = 0.7f, functionName = "WalkEventOut" });
		boss.attackPoint = Obj("AttackPoint", go, -0.3f).transform;
		boss.dizzyPoint = Obj("DizzyPoint", go, 0, 0.3f).transform;
		boss.earthquackPrefab = EarthQuake();
		boss.soulPrefab = DragonAttack();
		boss.dizzyPrefab = Effect("Dizzy", 3f, "DizzyEffect");
		boss.ImmunePrefab = Effect("Immune", 1f, "Immune");
		boss.fireRainPrefab = FireRain();
		boss.bossCallWave1 = CallWave(0);
		boss.bossCallWave2 = CallWave(1);
		boss.bossCallWave3 = CallWave(2);
		boss.bossCallWave4 = CallWave(3);
		boss.bossLight1 = Drawn("BossLight1");
		boss.bossLight2 = Drawn("BossLight2");
		// Wire fills only what was not set above; afterwards four of its inactive parts are turned
		// on.
		Wire(boss, active: false);
		boss.hzBossScratch.SetActive(true);
		boss.repelSmoke.gameObject.SetActive(true);
		boss.breathSmoke.gameObject.SetActive(true);
		boss.dieSmoke.gameObject.SetActive(true);
		var events = Wire(go.AddComponent<AnimEventListener>());
		events.hzRouQiu = Rock();
		// The RouQiu rock and its throw point are set after Wire, replacing nothing Wire made,
		// since hzRouQiu is not one of Wire's component types.
		events.hzRouQiuPoint = Obj("RouQiuPoint", go, -0.2f, 0.2f).transform;
		return go;
	}

	static GameObject EarthQuake()
	{
		GameObject go = Drawn("EarthQuake");
		go.AddComponent<Collider>().size = new Vector3(0.4f, 0.4f, 100);
		return Wire(go.AddComponent<BossEarthQuake>()).gameObject;
	}

	static GameObject FireRain()
	{
		GameObject go = Drawn("FireRain", x: 1.5f, y: 1.2f);
		Wire(go.AddComponent<BossFireRainLogic>());
		return go;
	}

	/// <summary>A wave a boss summons: three land points just right of the spawn point.</summary>
	static GameObject CallWave(int i)
	{
		// The boss's summoned wave starts at x 2.3 with three land points at y -0.35, spaced 0.15
		// apart.
		GameObject wave = Obj("BossCallWave" + i, x: 2.3f);
		wave.AddComponent<WaveLogic>().isSameType = true;
		for (int p = 0; p < 3; p++) Obj("Point" + p, wave, 0.15f * p, -0.35f).AddComponent<WavePointLogic>();
		return wave;
	}

	/// <summary>The final boss: its boss object leaves this holder when it starts.</summary>
	static GameObject HZFinalBoss()
	{
		GameObject holder = Obj("HZFinalBoss");
		Boss("HZBoss", true).transform.parent = holder.transform;
		// The holder sits at x 2.3, and the boss keeps its local y of -0.3 beneath it.
		holder.transform.position = new Vector3(2.3f, 0, 0);
		return holder;
	}

	static GameObject StoryLevel()
	{
		GameObject go = Obj("StoryLevelManager", tag: "StoryLevelManager");
		var story = Wire(go.AddComponent<StoryLevelManager>(), active: false);
		// The label is added disabled to the speech object that Wire created.
		story.hero2Speek3.AddComponent<UILabel>().enabled = false;
		return go;
	}
}

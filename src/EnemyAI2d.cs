/*
 * Runs one enemy in a lane defence game: Awake maps aiType to a kind (land, sky, catapult, rock
 * man or boss), and each Update runs that kind's state, animation and movement steps in that
 * order. States move from WALK to ATTACK when a soldier trigger is met, or to ATTACKCASTLE when
 * the kind's attack-line trigger is met. Ice magic sets FROZEN, and life at or below zero sets
 * DIED. Damage arrives through BeInjured and the HitByMagic methods, which lower life at once and
 * start debuff timers that UpdateDebuff advances. Start must follow Awake, because CalParams
 * scales life and damage using the kind set there. Bosses hand almost everything to BossAI3d and
 * only watch for death here.
 */
using UnityEngine;

[AddComponentMenu("DragonHunter2/EnemeyAI")]
public class EnemyAI2d : MonoBehaviour {
	
	public float AttackInterval = 2.0f;		// 普通攻击的间隔
	/// <summary>
	/// Tags of the trigger markers where an enemy stops to hit the castle; each kind compares only
	/// against its own tag.
	/// </summary>
	private static string TAG_LAND_ATTACKLINE = "LandAttackLine";
	private static string TAG_SKY_ATTACKLINE = "SkyAttackLine";
	private static string TAG_CPT_ATTACKLINE = "CaptAttackLine";
	private static string TAG_RM_ATTACKLINE = "RMAttackLine";
	/// <summary>
	/// Read in Awake: 0 land, 1 sky, 2 catapult, 4 boss; any other value, including negatives or
	/// values above 4, becomes a rock man.
	/// </summary>
	public int aiType;
	/// <summary>
	/// Indexes the eleven-entry paramLife1 and paramSpeed tables (valid 0 to 10) for enemies that
	/// are not small bosses, and picks the land death sound for values 0 to 4.
	/// </summary>
	public int landIndex;
	/// <summary>
	/// When true, CalParams keeps the inspector lifeFactor and MoveSpeed instead of taking them
	/// from the tables.
	/// </summary>
	public bool isSmallBoss;
	public bool isRandomPath;
	/// <summary>
	/// Holds the base value until CalParams scales it once by stage; damage then lowers it, and
	/// totalLife keeps the scaled start for the bar ratio.
	/// </summary>
	public float life;
	public float lifeFactor;
	public int damageCastle;
	public float damage;
	public float dmgFactor;
	public GameObject RockPrefab;
	public Transform RockPoint;
	public GameObject DragonAttackPrefab;
	public GameObject CriticalPrefab;
	public GameObject GemEmitPrefab;
	public GameObject BloodEffect;
	public Transform BloodPoint;
	/// <summary>
	/// Countdown that non-boss Update lowers every frame; BeInjured spawns blood only once it is at
	/// or below zero.
	/// </summary>
	private float BloodEffectCD;
	public Transform dragonAttackPoint;
	private DragonDieScaler dragonDieScaler;
	private tk2dAnimatedSprite anim;
	private Castle castle;
	private BossAI3d bossAI;
	private MusicManager musicManager;
	private EnemyState state;
	private EnemyType type;
	private GameObject critical;
	private Camera uiCamera;
	private float[] paramLife;
	private float[] paramSpeed;
	private bool isHitByArrow;
	/// <summary>
	/// Time since the hit tint was applied; Update restores the original colour once it reaches
	/// 0.07 seconds.
	/// </summary>
	private float colorAnimTimer;
	private GameObject attackMagic;
	/// <summary>
	/// Fade value lowered by 0.01 per frame, so a fade-out lasts about 100 frames whatever the
	/// frame rate.
	/// </summary>
	private float alpha = 1f;
	
	private enum EnemyState : int {
		WALK = 1,
		ATTACK=2,
		ATTACKCASTLE=3,
		DIED=4,
		FROZEN=5
	}
	
	private enum EnemyType : int {
		LAND = 1,
		SKY = 2,
		CATAPULT=3,
		ROCKMAN=4,
		BOSS=5
	}
	
	/**
	 * 地面怪获得0， 空中怪获得1，投石车获得2，巨人近程获得3，boss获得4
	 */
	private void Awake(){
		// Bosses skip the sprite, castle and camera lookups; they only need BossAI3d, which Update
		// and the magic hit methods forward to.
		if(bloodBar==null){
			bloodBar=this.transform.GetComponentInChildren<BloodBar>();
		}
		if(aiType==4){
			 this.type=EnemyType.BOSS;
			this.bossAI=this.GetComponent<BossAI3d>();
		}else{
			this.anim = GetComponent<tk2dAnimatedSprite>();
			// The castle is taken from the main camera's object and later damaged by
			// AttackEventDelegate.
			castle = Camera.main.GetComponent<Castle>();
			uiCamera = GameObject.Find("UICamera").GetComponent<Camera>();
			if(aiType==0){
				this.type=EnemyType.LAND;
			}else if(aiType==1){
				this.type=EnemyType.SKY;
				// Seconds between rerolls of the random flight direction, chosen once between 2
				// and 3.
				RandomPathTime = Random.Range(2.0f, 3.0f);
				dragonDieScaler  = this.GetComponent<DragonDieScaler>();
			}else if(aiType==2){
				this.type=EnemyType.CATAPULT;
			}else{
				this.type=EnemyType.ROCKMAN;
				dragonDieScaler  = this.GetComponent<DragonDieScaler>();
			}
			// Only non-boss enemies get WALK here; a boss keeps the enum default 0, which matches
			// no named state, and Update only compares it with DIED.
			state = EnemyState.WALK;
			// Particle emitters stay off until a fire or lightning hit turns them on.
			if(BurnAnim!=null){
				BurnAnim.enableEmission=false;
			}
			if(ParalyzeAnim!=null){
				ParalyzeAnim.enableEmission=false;
			}
		}
	}

	private void Start(){
		musicManager = GameObject.FindGameObjectWithTag("MM").GetComponent<MusicManager>();
		// Runs in Start rather than Awake so that the kind is already set when the life and speed
		// formulas branch on it.
		CalParams();
	}
	
	/// <summary>
	/// Per-stage life growth factor for each landIndex.
	/// </summary>
	private float[] paramLife1={
		0.07f, 0.16f, 0.1f, 0.49f, 0.13f, 0.30f, 0.7f, 0.07f, 0.16f, 0.30f, 0.72f
	};
	
	/// <summary>
	/// Move speed for each landIndex up to stage 200; paramSpeed2 holds the speeds used after that.
	/// </summary>
	private float[] paramSpeed1={
		0.49f, 0.35f, 0.6f, 0.2f, 0.44f, 0.25f, 0.15f, 0.49f, 0.35f, 0.30f, 0.30f
	};
	
	private float[] paramSpeed2={
		0.6f, 0.45f, 0.6f, 0.35f, 0.45f, 0.35f, 0.30f, 0.6f, 0.45f, 0.35f, 0.30f
	};
	
	private void CalParams(){
		if(type == EnemyType.BOSS){
			// Example: base life 1000, lifeFactor 0.1, stage 55 gives 1000 × (0.1 × 54 + 1) × (1 +
			// 30/30) = 1000 × 6.4 × 2 = 12800.
			this.life=this.life*(this.lifeFactor*(GameConstants.Stage-1)+1.0f)*(1+(GameConstants.Stage-25)/30);
			if(GameConstants.Stage==25){
				this.life*=0.8f;
			}
			this.totalLife=this.life;
			return ;
		}
		// Small bosses keep the lifeFactor and MoveSpeed set on the prefab.
		if(!isSmallBoss){
			paramLife = paramLife1;
			this.lifeFactor=paramLife[landIndex];
			if(GameConstants.Stage<=200){
				this.MoveSpeed=paramSpeed1[landIndex];
			}else {
				this.MoveSpeed=paramSpeed2[landIndex];
			}
		}
		// Stage 0 is scaled as if it were stage 30. For example, base life 100 with factor 0.07
		// gives 100 × (0.07 × 29 + 1) = 303, against 163 at stage 10.
		if(GameConstants.Stage==0){
			this.life=this.life*(this.lifeFactor*29+1.0f);
			this.damage=this.damage*(this.dmgFactor*29+1.0f);
		}else{
			this.life=this.life*(this.lifeFactor*(GameConstants.Stage-1)+1.0f);
			this.damage=this.damage*(this.dmgFactor*(GameConstants.Stage-1)+1.0f);
		}
		this.totalLife=this.life;
		// currtMoveSpeed is the working speed. It is zeroed while attacking and set back to
		// MoveSpeed by StopAttack.
		currtMoveSpeed = MoveSpeed;
		// Starting the timer full lets the first attack play as soon as a target is reached.
		attackTimer=AttackInterval;
	}
	
	public float BloodEffectInterval = 0.4f;
	
	private int lastRecalculation = -1;
	
	private void Update(){
		// Bosses only turn zero life into a single Die call on BossAI3d; the DIED check stops it
		// from repeating.
		if(type==EnemyType.BOSS){
			if(this.life<=0 && this.state!=EnemyState.DIED){
				this.state=EnemyState.DIED;
				this.bossAI.Die();
			}
			return ; //do nothing
		}
		//颜色变化
		if(this.isHitByArrow){
			// A hit tint lasts about 0.07 seconds before the sprite returns to white.
			this.colorAnimTimer+=Time.deltaTime;
			if(this.colorAnimTimer>=0.07){
				this.isHitByArrow=false;
				anim.color=this.originalColor;
			}
		}
		// Sprites start still, and the walk clip begins once x reaches WaveInstantiatePoint; with
		// auto-play then on, this runs only once.
		if(!anim.playAutomatically){
			if(this.transform.position.x<=GameConstants.WaveInstantiatePoint){
				anim.playAutomatically = true;
				anim.Play("walk");
			}
		}
		// State runs first so that Die can set DIED and zero the speed before that frame's
		// movement.
		if(type == EnemyType.LAND){
			UpdateStateLand();
			UpdateAnimationLand();
			UpdateMovementLand();
		}else if(type == EnemyType.SKY){
			UpdateStateSky();
			UpdateAnimationSky();
			UpdateMovementSky();
		}else if(type == EnemyType.CATAPULT){
			UpdateStateCatapult();
			UpdateAnimationCatapult();
			UpdateMovementCatapult();
		}else if(type == EnemyType.ROCKMAN){
			UpdateStateRockMan();
			UpdateAnimationRockMan();
			UpdateMovementRockMan();
		}
		if(isDoFadeOut){
			DoFadeOut();
		}
		BloodEffectCD-=Time.deltaTime;
	}

	private void OnTriggerEnter(Collider other) {
		if(type == EnemyType.BOSS){
			return;
		}
		// Dead enemies ignore every trigger, so a corpse neither attacks nor retargets.
		if(this.state==EnemyState.DIED){
			return;
		}
		if(type == EnemyType.LAND){
			OnTriggerEnterLand(other);
		}else if(type == EnemyType.SKY){
			OnTriggerEnterSky(other);
		}else if(type == EnemyType.CATAPULT){
			OnTriggerEnterCatapult(other);
		}else if(type == EnemyType.ROCKMAN){
			OnTriggerEnterRockMan(other);
		}
	}
	
	private void OnTriggerStay(Collider other) {
		if(type == EnemyType.BOSS){
			return;
		}
		if(this.state==EnemyState.DIED){
			return;
		}
		if(lastRecalculation == Time.frameCount){
			return ;
		}
		// Sky enemies react only to entering and leaving their line, never to staying in a
		// trigger.
		if(type == EnemyType.LAND){
			OnTriggerStayLand(other);
		}else if(type == EnemyType.SKY){
		}else if(type == EnemyType.CATAPULT){
			OnTriggerStayCatapult(other);
		}else if(type == EnemyType.ROCKMAN){
			OnTriggerStayRockMan(other);
		}
	}

	private void OnTriggerExit(Collider other) {
		if(type == EnemyType.BOSS){
			return;
		}
		if(state==EnemyState.DIED){
			return;
		}
		if(type == EnemyType.LAND){
			OnTriggerExitLand(other);
		}else if(type == EnemyType.SKY){
			OnTriggerExitSky(other);
		}else if(type == EnemyType.CATAPULT){
			OnTriggerExitCatapult(other);
		}else if(type == EnemyType.ROCKMAN){
			OnTriggerExitRockMan(other);
		}
	}
	private void AttackCastleEventDelegate(tk2dAnimatedSprite sprite, tk2dSpriteAnimationClip clip, tk2dSpriteAnimationFrame frame, int frameNum) {
		// Fired on each event frame of the attack_castle clip; rock is overwritten each time, so
		// it refers only to the latest rock.
		rock = (GameObject)Instantiate(RockPrefab);
		rock.transform.position=RockPoint.position;
	}
	
	private void AttackEventDelegate(tk2dAnimatedSprite sprite, tk2dSpriteAnimationClip clip, tk2dSpriteAnimationFrame frame, int frameNum) {
		// Sky enemies fire a projectile from dragonAttackPoint. The other kinds hurt the soldier
		// only while in ATTACK, and the castle only while in ATTACKCASTLE.
		if(type == EnemyType.SKY){
			Instantiate(DragonAttackPrefab,dragonAttackPoint.position, DragonAttackPrefab.transform.rotation);
		}else{
			if(this.targetSoldiersAI!=null && state == EnemyState.ATTACK){
				targetSoldiersAI.BeInjured(this.damage);
				musicManager.PlaySound(MusicManager.GAME_ATK_CASTLE, 0.4f);
			}
			if(state == EnemyState.ATTACKCASTLE){
				musicManager.PlaySound(MusicManager.GAME_ATK_CASTLE, 0.4f);
				castle.BeInjured(damageCastle);
			}
		}
	}
	
	private void AttackCompleteDelegate(tk2dAnimatedSprite sprite, int clipId)
	{
		// Sky enemies go back to the walk clip but stay in ATTACKCASTLE, so the animation step
		// starts the next attack once attackTimer fills again.
		if(this.type==EnemyType.SKY){
			anim.Play("walk");
		}else if(this.targetSoldiersAI == null || targetSoldiersAI.IsDied() ){
			StopAttack();
			attackTimer=AttackInterval;
		}
	}

	private void DieCompleteDelegate(tk2dAnimatedSprite sprite, int clipId) {
		// Sky enemies never get here, because Die clears their complete delegate and uses
		// DragonDieScaler instead.
		isDoFadeOut=true;
		GameConstants.AddCoin(GameConstants.KillBonus); //杀死怪，添加钱
		if(DailyTaskManager.isTask1_KillZombie()){
			DailyTaskManager.task1Counter++;
		}
	}
	
	private bool isDoFadeOut=false;
	
	private void DoFadeOut(){
		// At 0.01 per frame, a sprite at full alpha reaches zero after 100 frames.
		alpha-=0.01f;
		if(alpha<0f){
			alpha=0f;
		}
		anim.color=new Color(anim.color.r, anim.color.g, anim.color.b, alpha);
		if(alpha<=0f){
			// The enemy counters change only once, because the object is destroyed in the same
			// frame its alpha reaches zero.
			GameConstants.CurrtEnemyNum--;
			GameConstants.KillEnemyNum++;
			RockPrefab=null;
			DragonAttackPrefab=null;
			CriticalPrefab=null;
			GameObject.Destroy(this.gameObject);
		}
	}
	
	private void Die(){
		// UpdateState calls this every frame while life is at or below zero; the DIED check makes
		// every call after the first do nothing.
		if(state!=EnemyState.DIED){
			state = EnemyState.DIED;
			currtMoveSpeed=0.0f;
			if(type == EnemyType.SKY){
				anim.animationCompleteDelegate=null;
				dragonDieScaler.DieAnim();
			}else{
				anim.Play("die");
				anim.animationCompleteDelegate=new tk2dAnimatedSprite.AnimationCompleteDelegate(this.DieCompleteDelegate);
			}
			if(BurnAnim!=null){
				BurnAnim.enableEmission=false;
			}
			if(ParalyzeAnim!=null){
				ParalyzeAnim.enableEmission=false;
			}
            if (type == EnemyType.ROCKMAN)
            {
                musicManager.PlaySound(MusicManager.GAME_DIE_RM, 1.0f);
            }
            else if (type == EnemyType.CATAPULT)
            {
                musicManager.PlaySound(MusicManager.GAME_DIE_CATAPULT, 1.0f);
            }
            else if (type == EnemyType.LAND)
            {
                if (landIndex == 0)
                {
                    musicManager.PlaySound(MusicManager.GAME_DIE_YUREN, 1.0f);
                }
                else if (landIndex == 1)
                {
                    musicManager.PlaySound(MusicManager.GAME_DIE_NAJA, 1.0f);
                }
                else if (landIndex == 2)
                {
                    musicManager.PlaySound(MusicManager.GAME_DIE_DOG, 1.0f);
                }
                else if (landIndex == 3)
                {
                    musicManager.PlaySound(MusicManager.GAME_DIE_DUYAN, 1.0f);
                }
                else if (landIndex == 4)
                {
                    musicManager.PlaySound(MusicManager.GAME_DIE_BGL, 1.0f);
                }
            }

			// Random.Range with ints leaves out the max, so the roll is between dropRate and 999.
			// With LuckyLv 0, a gem drops on 8 of 1008 rolls up to stage 50 and on 4 of 1004 after
			// that; each point of LuckyLv adds one winning roll.
			int dropRate=-4;
			if(GameConstants.Stage<=50){
				dropRate=-8;
			}
			if(UnityEngine.Random.Range(dropRate, 1000)<GameConstants.LuckyLv){
				GameConstants.AddGem(1);

				// The gem effect appears just below the blood bar, and the critical mark just
				// above it.
				Vector3 gemPosition = new Vector3(this.bloodBar.transform.position.x, this.bloodBar.transform.position.y-0.1f, this.bloodBar.transform.position.z);

				Instantiate(GemEmitPrefab, gemPosition, Quaternion.identity);
				// The gem total is saved as soon as a gem drops.
				GameConstants.SaveGem();
				if(DailyTaskManager.isTask2_FindGems()){
					DailyTaskManager.task2Counter+=1;
				}
			}
		}
	}
	
	/// <summary>
	/// Base speed, overwritten from the speed tables in CalParams unless the enemy is a small boss.
	/// </summary>
	public float MoveSpeed;
	
	private float currtMoveSpeed;

	/// <summary>
	/// Filled only while the current attack clip is not playing; a new attack starts once it
	/// reaches AttackInterval.
	/// </summary>
	private float attackTimer;
	/// <summary>
	/// The single soldier being fought; while it is set, other soldiers are not picked.
	/// </summary>
	private GameObject targetSoldiers;
	private SoldiersAI2d targetSoldiersAI;
	
	private void StopAttack(){
		// Clears the target and returns to walking at full speed with a full timer, so the next
		// soldier met is attacked at once.
		this.currtMoveSpeed = this.MoveSpeed;
		this.state=EnemyState.WALK;
		this.targetSoldiers=null;
		this.targetSoldiersAI=null;
		this.attackTimer=this.AttackInterval;
	}
	
	public void BeInjured(float arrowDamage){
		// Death is not handled here: the next Update sees life at or below zero and calls Die.
		// Life may go below zero, so the bar ratio can be negative.
		this.life-=arrowDamage;
		
		this.bloodBar.Show(this.life/this.totalLife);
		// blood
		if(BloodEffectCD<=0 && BloodEffect!=null){
			Instantiate(BloodEffect, BloodPoint.position, Quaternion.identity);
			BloodEffectCD=BloodEffectInterval;
		}
	}
	
	public void HitByArrow(bool isFatal, bool sound){
		if(type == EnemyType.BOSS){
			if(sound){
				musicManager.PlaySound(MusicManager.GAME_BOW_HIT, 0.6f);
			}
			return;
		}else if(!isHitByArrow){
			
			this.isHitByArrow=true;
			this.colorAnimTimer=0.0f;
			this.anim.color=this.hitColor;
			if(isFatal){
				Vector3 vecCriPos=new Vector3(this.bloodBar.transform.position.x, this.bloodBar.transform.position.y+0.1f, this.bloodBar.transform.position.z);
				
				Instantiate(CriticalPrefab, vecCriPos, Quaternion.identity);
			}
			if(sound){
				musicManager.PlaySound(MusicManager.GAME_BOW_HIT, 0.6f);
			}
		}
	}
	
	/// <summary>
	/// Pink tint shown on an arrow hit.
	/// </summary>
	private Color hitColor=new Color(1.0f,0.694f, 0.816f, 1.0f);
	private Color originalColor=new Color(1.0f, 1.0f,1.0f, 1.0f);	// white
	public void RepelByArrow(){
		// Catapults, bosses, frozen enemies and enemies that are attacking are never pushed back.
		if(type==EnemyType.CATAPULT || type ==EnemyType.BOSS || state==EnemyState.FROZEN || state==EnemyState.ATTACK || state ==EnemyState.ATTACKCASTLE){
			return;
		}
		// Pushes the enemy right, against its leftward walk, by a distance looked up by RepelLv;
		// for example, level 3 moves it 0.015 units per hit.
		transform.Translate(Vector3.right*this.RepelOffset[GameConstants.RepelLv], Space.World);
	}
	
	/// <summary>
	/// Push-back distance per repel level, with 21 entries (levels 0 to 20).
	/// </summary>
	private float[] RepelOffset={
		0f, 0.005f, 0.01f, 0.015f, 0.02f, 0.022f, 0.024f, 0.026f, 0.028f,
		0.030f, 0.031f, 0.032f, 0.033f, 0.034f, 0.035f, 0.036f, 0.037f, 0.038f, 0.039f, 0.040f, 0.041f
	};

	public ParticleSystem BurnAnim;

	/// <summary>
	/// Durations of the current burn, freeze and paralyse effects, each compared with its own timer
	/// in UpdateDebuff.
	/// </summary>
	private float BurnTime;
	private float FreezeTime;
	private float ParalyzeTime;
	
	private bool isBurn;
	private bool isFreeze;
	private bool isParalyze;
	
	public ParticleSystem ParalyzeAnim;
	

	public BloodBar bloodBar;
	private float totalLife;
	
	/// <summary>
	/// Restored when the freeze ends and then set to FROZEN to show nothing is saved. While it
	/// holds ATTACKCASTLE, land and rock men ignore soldiers.
	/// </summary>
	private EnemyState preState;//保存原来的状态
	
	public bool IsDied(){
		return this.state==EnemyState.DIED;
	}
	public void HitByMagic_Fire(float burnTime, float damage){
		// The hit damage is taken at once. Bosses only stop their current action and get no burn.
		life-= damage;
		
		this.bloodBar.Show(this.life/this.totalLife);
		if(type==EnemyType.BOSS){
			bossAI.StopAction();
			return; //do nothing
		}
		// Burn deals burnDamage per second for burnTime. For example, damage 20 with BurnDamage
		// 0.5 gives 10 per second, 30 more over 3 seconds. A new hit restarts the burn timer and
		// replaces the burn rate.
		this.burnDamage = damage * GameConstants.BurnDamage;
		BurnTime =burnTime;
		burnTimer=0f;
		isBurn=true;
		// Burn particles need ParticleLevel 2 or more, and paralyse particles need 3 or more.
		if(BurnAnim!=null && GameConstants.ParticleLevel>=2){
			BurnAnim.Play();
			BurnAnim.enableEmission=true;
		}
	}
	
	
	public void HitByMagic_Ice(float freezeTime, float damage){
		life-= damage;
		
		this.bloodBar.Show(this.life/this.totalLife);
		if(type==EnemyType.BOSS){
			bossAI.StopAction();
			return; //do nothing
		}
		// Catapults take the damage but are never frozen.
		if(this.type==EnemyType.CATAPULT){
			return;
		}
		// The state is saved only on the first freeze, so hitting an enemy that is already frozen
		// does not overwrite the saved state with FROZEN.
		if(this.state!=EnemyState.FROZEN && this.state!=EnemyState.DIED){
			this.preState=this.state;
		}
		this.state=EnemyState.FROZEN;
		FreezeTime =freezeTime;
		freezeTimer=0f;
		isFreeze=true;
	}
	
	public void HitByMagic_Lighting(float paralyzeTime, float damage){
		life-= damage;

		this.bloodBar.Show(this.life/this.totalLife);
		if(type==EnemyType.BOSS){
			bossAI.StopAction();
			return; //do nothing
		}
		// A new hit restarts paralysis; while it lasts, land and rock man movement is multiplied
		// by ParalyzeRate.
		ParalyzeTime =paralyzeTime;
		paralyzeTimer=0f;
		isParalyze=true;
		if(ParalyzeAnim!=null && GameConstants.ParticleLevel>=3){
			ParalyzeAnim.Play();
			ParalyzeAnim.enableEmission=true;
		}
	}
	/// <summary>
	/// Land, sky and rock man enemies run this after the death check. Damage from burning can push
	/// life below zero, and Die follows the next frame.
	/// </summary>
	private void UpdateDebuff(){
		if(this.isBurn){
			this.burnTimer+=Time.deltaTime;
			this.life-=this.burnDamage*Time.deltaTime;
			this.bloodBar.Show(this.life/this.totalLife);
			if(this.burnTimer>=BurnTime){
				this.isBurn=false;
				if(BurnAnim!=null){
					BurnAnim.enableEmission=false;
				}
			}
		}
		if(this.isFreeze){
			this.freezeTimer+=Time.deltaTime;
			if(this.freezeTimer>=FreezeTime){
				this.isFreeze=false;
				// Unfreezing returns to the state held before the first freeze, for example
				// ATTACKCASTLE, so the enemy goes on attacking.
				this.state=this.preState;
				this.preState=EnemyState.FROZEN;
			}
		}
		if(this.isParalyze){
			this.paralyzeTimer+=Time.deltaTime;
			if(this.paralyzeTimer>=ParalyzeTime){
				this.isParalyze=false;
				if(ParalyzeAnim!=null){
					ParalyzeAnim.enableEmission=false;
				}
			}
		}
	}
	
	private float burnDamage=0;
	
	private float burnTimer=0.0f;
	private float freezeTimer=0.0f;
	private float paralyzeTimer=0.0f;
	
	//{////// LAND /////////////////
	
	void UpdateStateLand(){
		// Death is checked before debuffs, so burn damage from this frame is acted on in the next
		// frame.
		if(life <= 0){
			Die();
			return;
		}
		UpdateDebuff();
	}
	
	void UpdateAnimationLand(){
		// Each branch compares the current clip name, so a clip that is already right and playing
		// is not restarted every frame.
		if(state == EnemyState.WALK && anim.anim.clips[anim.clipId].name!="walk"){
			anim.Play("walk");
			anim.animationCompleteDelegate = null;
		}else if(state == EnemyState.ATTACK){
			// With AttackInterval 2, a new attack starts about 2 seconds after the previous clip
			// ends or after the enemy enters ATTACK.
			if(anim.anim.clips[anim.clipId].name!="attack" || !anim.isPlaying()){
				if(attackTimer>=AttackInterval){
					this.attackTimer=0.0f;
					anim.Play("attack");
					anim.animationCompleteDelegate = new tk2dAnimatedSprite.AnimationCompleteDelegate(this.AttackCompleteDelegate);
					anim.animationEventDelegate = new tk2dAnimatedSprite.AnimationEventDelegate(this.AttackEventDelegate);
				}
				attackTimer+=Time.deltaTime;
			}
		}else if(state ==EnemyState.ATTACKCASTLE){
			if(anim.anim.clips[anim.clipId].name!="attack" || !anim.isPlaying()){
				if(attackTimer>=AttackInterval){
					this.attackTimer=0.0f;
					anim.Play("attack");
					// Castle attacks have no complete delegate, so the enemy keeps hitting the
					// castle until it dies.
					anim.animationCompleteDelegate = null;
					anim.animationEventDelegate = new tk2dAnimatedSprite.AnimationEventDelegate(this.AttackEventDelegate);
				}
				attackTimer+=Time.deltaTime;
			}
		}else if(state == EnemyState.FROZEN){
			if(anim.anim.clips[anim.clipId].name!="frozen" || !anim.isPlaying()){
				anim.Play("frozen");
				anim.animationCompleteDelegate=null;
			}
		}
	}
	
	void UpdateMovementLand(){
		float currtSpeed= this.currtMoveSpeed;
		// Freeze is checked last and overrides paralysis. For example, speed 0.49 with
		// ParalyzeRate 0.5 gives 0.245 units per second, and 0 while frozen.
		if(this.isParalyze){
			currtSpeed*= GameConstants.ParalyzeRate;
		}
		if(this.isFreeze){
			currtSpeed=0;
		}
		transform.Translate(Vector3.left * currtSpeed * Time.deltaTime, Space.World);
	}

	
	void AttackLand(GameObject target){
		targetSoldiersAI = target.gameObject.GetComponent<SoldiersAI2d>();
		// A dead soldier is skipped, leaving the enemy walking and free to target another soldier.
		if(targetSoldiersAI.IsDied()){
			targetSoldiersAI=null;
			return ;
		}
		this.currtMoveSpeed = 0.0f;
		state = EnemyState.ATTACK;
		targetSoldiers = target.gameObject;
	}
	
	void OnTriggerEnterLand(Collider other) {
		// Once an enemy is attacking the castle, or frozen while doing so, it ignores soldiers and
		// other triggers.
		if(state==EnemyState.ATTACKCASTLE || preState==EnemyState.ATTACKCASTLE){
			return;
		}
		if(other.gameObject.CompareTag(TAG_LAND_ATTACKLINE)) {
			state = EnemyState.ATTACKCASTLE;
			currtMoveSpeed = 0.0f;
		}
		if(other.gameObject.CompareTag(Tags.TAG_SOLDIERS)) {
			if(this.targetSoldiers==null){
				AttackLand(other.gameObject);
			}
		}
	}
	
	/// <summary>
	/// Lets an enemy pick up a soldier it already overlaps, for example after StopAttack cleared a
	/// dead target.
	/// </summary>
	void OnTriggerStayLand(Collider other) {
		if(state==EnemyState.ATTACKCASTLE || preState==EnemyState.ATTACKCASTLE){
			return;
		}
		if(other.gameObject.CompareTag(Tags.TAG_SOLDIERS)) {
			if(targetSoldiers==null){
				AttackLand(other.gameObject);
			}
		}
	}

	void OnTriggerExitLand(Collider other) {
		if(state==EnemyState.ATTACKCASTLE){
			return;
		}

		if(other.gameObject.CompareTag(Tags.TAG_SOLDIERS)) {
			// Only the soldier being fought ends the fight by leaving; other soldiers leaving are
			// ignored.
			if(targetSoldiers!=null && targetSoldiers.GetInstanceID()==other.gameObject.GetInstanceID()){
				StopAttack();
			}
		}
	}
	
	//}======= LAND END =====
	
	//{--- SKY=======
	
	private void UpdateStateSky(){
		if(life <= 0){
			Die();
			return;
		}
		UpdateDebuff();
	}
	/// <summary>
	/// Sky enemies never fight soldiers; they only switch between walking, castle attacks and the
	/// frozen clip.
	/// </summary>
	private void UpdateAnimationSky(){
		if(state == EnemyState.WALK && anim.anim.clips[anim.clipId].name!="walk"){
			anim.Play("walk");
			anim.animationCompleteDelegate = null;
		}
		if(state ==EnemyState.ATTACKCASTLE){
			if(anim.anim.clips[anim.clipId].name!="attack" || !anim.isPlaying()){
				if(attackTimer>=AttackInterval){
					this.attackTimer=0.0f;
					anim.Play("attack");
					anim.animationCompleteDelegate = new tk2dAnimatedSprite.AnimationCompleteDelegate(this.AttackCompleteDelegate);
					anim.animationEventDelegate = new tk2dAnimatedSprite.AnimationEventDelegate(this.AttackEventDelegate);
				}
				attackTimer+=Time.deltaTime;
			}
		}
		if(state == EnemyState.FROZEN){
			if(anim.anim.clips[anim.clipId].name!="frozen" || !anim.isPlaying()){
				anim.Play("frozen");
				anim.animationCompleteDelegate=null;
			}
		}
	}
	
	/// <summary>
	/// Vertical speed used only on random paths.
	/// </summary>
	private float ySpeed =0.2f;
	private float speed;
	private float randomPathTimer=0.0f;
	/// <summary>
	/// Roll from 0 to 99. Below 60 the enemy flies straight left, 60 to 79 up-left and 80 to 99
	/// down-left. It starts at 0, so flight is straight until the first reroll.
	/// </summary>
	private int dir=0;
	private float RandomPathTime;
	private bool fallEnd=false;
	
	void UpdateMovementSky(){
		
		if(state == EnemyState.DIED){
			return ;
		}

		speed= this.currtMoveSpeed;
		if(this.isParalyze){
			speed*= GameConstants.ParalyzeRate;
		}
		if(this.isFreeze){
			speed=0;
		}
		
		if(isRandomPath){
			// Random-path fliers stop when not walking; the others stop because their working
			// speed is zeroed at the attack line.
			if(this.state != EnemyState.WALK){
				transform.Translate(Vector3.left *0, Space.World);
				return ;
			}
			randomPathTimer+=Time.deltaTime;
			if(randomPathTimer>=RandomPathTime){
				randomPathTimer=0.0f;
				dir = Random.Range(0, 100);
			}
			if(dir<60){
				transform.Translate(Vector3.left * speed * Time.deltaTime, Space.World);
			}else if(dir<80){
				// A step that would cross FlyTopLimit or FlyBottomLimit becomes a flat leftward
				// step.
				if(transform.position.y+ySpeed*Time.deltaTime>GameConstants.FlyTopLimit){
					transform.Translate(Vector3.left * speed* Time.deltaTime, Space.World);
				}else{
					transform.Translate(new Vector3(-speed, ySpeed, 0)* Time.deltaTime, Space.World);
				}
			}else {
				if(transform.position.y-ySpeed*Time.deltaTime<GameConstants.FlyBottomLimit){
					transform.Translate(Vector3.left * speed* Time.deltaTime, Space.World);
				}else{
					transform.Translate(new Vector3(-speed, -ySpeed, 0) * Time.deltaTime, Space.World);
				}
			}
		}else{
				transform.Translate(Vector3.left * speed * Time.deltaTime, Space.World);
		}
	}
	
	void OnTriggerEnterSky(Collider other) {
		if(state==EnemyState.ATTACKCASTLE){
			return;
		}
		if(other.gameObject.CompareTag(TAG_SKY_ATTACKLINE)) {
			state = EnemyState.ATTACKCASTLE;
			currtMoveSpeed = 0.0f;
		}
	}
	
	void OnTriggerExitSky(Collider other) {
		// Only reached when the enemy is not in ATTACKCASTLE, for example while frozen; leaving
		// the line then resumes walking at MoveSpeed.
		if(state==EnemyState.ATTACKCASTLE){
			return;
		}
		if(other.gameObject.CompareTag(TAG_SKY_ATTACKLINE)) {
			state = EnemyState.WALK;
			currtMoveSpeed = MoveSpeed;
		}
	}
	//} -- SKY END ---
	//{---// Catapult ---
	
	void UpdateStateCatapult(){
		// Catapults do not call UpdateDebuff, so burn and paralyse timers do not advance for them.
		if(life <= 0){
			Die();
			return;
		}
	}
	/// <summary>
	/// Catapults spawn rocks at the castle through the attack_castle clip and hit soldiers through
	/// the attack clip.
	/// </summary>
	void UpdateAnimationCatapult(){
		if(state == EnemyState.WALK && anim.anim.clips[anim.clipId].name!="walk" ){
			anim.Play("walk");
			anim.animationCompleteDelegate = null;
		}else if(state == EnemyState.ATTACK){
			if(anim.anim.clips[anim.clipId].name!="attack" || !anim.isPlaying()){
				if(attackTimer>=AttackInterval){
					this.attackTimer=0.0f;
					anim.Play("attack");
					anim.animationCompleteDelegate = new tk2dAnimatedSprite.AnimationCompleteDelegate(this.AttackCompleteDelegate);
					anim.animationEventDelegate = new tk2dAnimatedSprite.AnimationEventDelegate(this.AttackEventDelegate);
				}
				attackTimer+=Time.deltaTime;
			}
		}else if(state ==EnemyState.ATTACKCASTLE){
			if(anim.anim.clips[anim.clipId].name!="attack_castle" || !anim.isPlaying()){
				if(attackTimer>=AttackInterval){
					this.attackTimer=0.0f;
					anim.Play("attack_castle");
					anim.animationCompleteDelegate = null;
					anim.animationEventDelegate = new tk2dAnimatedSprite.AnimationEventDelegate(this.AttackCastleEventDelegate);
				}
				attackTimer+=Time.deltaTime;
			}
		}
	}
	
	void UpdateMovementCatapult(){
		// Movement ignores paralysis and freezing.
		transform.Translate(Vector3.left * currtMoveSpeed * Time.deltaTime, Space.World);
	}
	
	private GameObject rock;

	
	void AttackCatapult(GameObject target){
		targetSoldiersAI = target.gameObject.GetComponent<SoldiersAI2d>();
		if(targetSoldiersAI.IsDied()){
			targetSoldiersAI=null;
			return;
		}
		this.currtMoveSpeed = 0.0f;
		state = EnemyState.ATTACK;
		targetSoldiers = target.gameObject;
	}
	
	void OnTriggerEnterCatapult(Collider other) {
		// Catapults check only the current state, as ice never freezes them.
		if(state==EnemyState.ATTACKCASTLE){
			return;
		}
		if(other.gameObject.CompareTag(TAG_CPT_ATTACKLINE)) {
			state = EnemyState.ATTACKCASTLE;
			// The soldier check runs even after the attack line matched on the same collider.
			currtMoveSpeed = 0.0f;
		}if(other.gameObject.CompareTag(Tags.TAG_SOLDIERS)) {
			
			if(targetSoldiers==null){
				AttackCatapult(other.gameObject);
			}
		}
	}
	
	void OnTriggerStayCatapult(Collider other) {
		if(state==EnemyState.ATTACKCASTLE){
			return;
		}
		if(other.gameObject.CompareTag(Tags.TAG_SOLDIERS)) {
			
			if(targetSoldiers==null){
				AttackCatapult(other.gameObject);
			}
		}
	}
	
	void OnTriggerExitCatapult(Collider other) {
		if(state==EnemyState.ATTACKCASTLE){
			return;
		}
		if(other.gameObject.CompareTag(Tags.TAG_SOLDIERS)) {
			if(targetSoldiers!=null && targetSoldiers.GetInstanceID()==other.gameObject.GetInstanceID()){
				StopAttack();
			}
		}
	}
	//}--- CAPTAPULT END ------
	//{--- Rockman --------
	
	void UpdateStateRockMan(){
		if(life <= 0){
			Die();
			return;
		}
		UpdateDebuff();
	}
	
	/// <summary>
	/// Rock men hit soldiers with the attack clip and throw rocks at the castle with attack_castle.
	/// </summary>
	void UpdateAnimationRockMan(){
		if(state == EnemyState.WALK && anim.anim.clips[anim.clipId].name!="walk" ){
			anim.Play("walk");
			anim.animationCompleteDelegate = null;
		}else if(state == EnemyState.ATTACK){
			if(anim.anim.clips[anim.clipId].name!="attack" || !anim.isPlaying()){
				if(attackTimer>=AttackInterval){
					this.attackTimer=0.0f;
					anim.Play("attack");
					anim.animationCompleteDelegate = new tk2dAnimatedSprite.AnimationCompleteDelegate(this.AttackCompleteDelegate);
					anim.animationEventDelegate = new tk2dAnimatedSprite.AnimationEventDelegate(this.AttackEventDelegate);
				}
				attackTimer+=Time.deltaTime;
			}
		}else if(state ==EnemyState.ATTACKCASTLE){
			if(anim.anim.clips[anim.clipId].name!="attack_castle" || !anim.isPlaying()){
				if(attackTimer>=AttackInterval){
					this.attackTimer=0.0f;
					anim.Play("attack_castle");
					anim.animationCompleteDelegate = null;
					anim.animationEventDelegate = new tk2dAnimatedSprite.AnimationEventDelegate(this.AttackCastleEventDelegate);
				}
				attackTimer+=Time.deltaTime;
			}
		}else if(state == EnemyState.FROZEN){
			if(anim.anim.clips[anim.clipId].name!="frozen" || !anim.isPlaying()){
				anim.Play("frozen");
				anim.animationCompleteDelegate=null;
			}
		}
	}
	
	void UpdateMovementRockMan(){
		
		// Same speed rules as land enemies: paralysis scales the speed and freezing sets it to
		// zero.
		float currtSpeed= this.currtMoveSpeed;
		if(this.isParalyze){
			currtSpeed*= GameConstants.ParalyzeRate;
		}
		if(this.isFreeze){
			currtSpeed=0;
		}
		transform.Translate(Vector3.left * currtSpeed * Time.deltaTime, Space.World);
	}

	
	void AttackRockMan(GameObject target){
		// A dead soldier is ignored; otherwise the rock man stops and fights it.
		targetSoldiersAI = target.gameObject.GetComponent<SoldiersAI2d>();
		if(targetSoldiersAI.IsDied()){
			targetSoldiersAI=null;
			return ;
		}
		this.currtMoveSpeed = 0.0f;
		state = EnemyState.ATTACK;
		targetSoldiers = target.gameObject;
	}
	
	void OnTriggerEnterRockMan(Collider other) {
		// Rock men attacking the castle, or frozen while doing so, ignore new triggers.
		if(state==EnemyState.ATTACKCASTLE || preState==EnemyState.ATTACKCASTLE){
			return;
		}
		if(other.gameObject.CompareTag(TAG_RM_ATTACKLINE)) {
			state = EnemyState.ATTACKCASTLE;
			currtMoveSpeed = 0.0f;
		}
		if(other.gameObject.CompareTag(Tags.TAG_SOLDIERS)) {
			if(this.targetSoldiers==null){
				AttackRockMan(other.gameObject);
			}
		}
	}
	
	void OnTriggerStayRockMan(Collider other) {
		if(state==EnemyState.ATTACKCASTLE || preState==EnemyState.ATTACKCASTLE){
			return;
		}
		if(other.gameObject.CompareTag(Tags.TAG_SOLDIERS)) {
			if(targetSoldiers==null){
				AttackRockMan(other.gameObject);
			}
		}
	}

	void OnTriggerExitRockMan(Collider other) {
		if(state==EnemyState.ATTACKCASTLE){
			return;
		}
		if(other.gameObject.CompareTag(Tags.TAG_SOLDIERS)) {
			// Only the current target leaving returns the rock man to walking.
			if(targetSoldiers!=null && targetSoldiers.GetInstanceID()==other.gameObject.GetInstanceID()){
				StopAttack();
			}
		}
	}
	//}
}

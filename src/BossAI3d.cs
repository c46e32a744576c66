/*
 * Drives a boss enemy that walks left toward an attack line, fights the soldiers touching its
 * trigger, casts spells at the castle, and ends the stage when either it or the castle dies. Each
 * frame, Update follows an optional logic point, runs the end-of-stage check and prunes the
 * soldier list. It then moves the boss, advances a State machine and picks animations. The
 * countdown helpers advance their timers only when they are called, so the order of calls inside
 * ApplyState decides which timers tick. Delayed hits and effects run as coroutines, and outside
 * code interrupts the boss through StopAction and Die.
 */
using UnityEngine;
using System.Collections;

public class BossAI3d : MonoBehaviour {

	public GameObject boss;
	
	// Animation settings
	public AnimationClip idleAnim;		
	public AnimationClip walkAnim;
	public AnimationClip attackLandAnim;
	public AnimationClip attackLand2Anim;
	public AnimationClip earthquakeAnim;
	public AnimationClip magicCallAnim;
	public AnimationClip magicFireAnim;
	public AnimationClip dizzyAnim;
	public AnimationClip dieAnim;
	public AnimationClip roaringAnim;

	public float idleAnimSpeed = 1.0f;
	public float walkAnimSpeed = 0.6f;
	public float attackLandAnimSpeed = 1.0f;
	public float attackLand2AnimSpeed = 1.0f;
	public float earthquackAnimSpeed = 1.0f;
	public float magicCallAnimSpeed = 1.0f;
	public float magicFireAnimSpeed = 1.0f;
	public float dizzyAnimSpeed = 1.0f;
	public float dieAnimSpeed = 1.0f;
	public float roaringAnimSpeed = 1.0f;

	public Transform attackPoint;
	public GameObject earthquackPrefab;
	public GameObject soulPrefab;
	public GameObject soulEnd;
	public GameObject fireRainStart;
	public GameObject callEnemyStart;
	public Transform dizzyPoint;
	public GameObject dizzyPrefab;
	public ParticleEmitter repelSmoke;
	public ParticleEmitter breathSmoke;
	public ParticleEmitter dieSmoke;
	/// <summary>
	/// Seconds Die waits before it turns on the die smoke and plays the second death sound.
	/// </summary>
	public float dieEmitWaiting = 1.0f;
	public GameObject fireRainPrefab;

	public GameObject bossCallWave1;
	public GameObject bossCallWave2;
	public GameObject bossCallWave3;
	public GameObject bossCallWave4;
	public GameObject ImmunePrefab;

	public GameObject bossLight1;
	public GameObject bossLight2;

	public GameObject hzBossScratch;
	/// <summary>
	/// Base hit value; Start scales it by stage and derives the two land-attack damages from it.
	/// </summary>
	public float damage = 100;
	public float dmgFactor = 0.025f;
	private float attack1Damage;
	private float attack2Damage;
	/// <summary>
	/// When true, land attack 1 always wins over attack 2, the castle spell is always enemy
	/// calling, soul absorbing is skipped, and the scratch renderer is shown during attacks.
	/// </summary>
	public bool isHZBoss = false; // only Hu Zhen has this feature
	public Transform logicPoint;

	/// <summary>
	/// Static, so every BossAI3d instance shares it; Die clears it.
	/// </summary>
	public static bool isArrived = false;
	


	private bool isDie = false;
	/// <summary>
	/// While true, StopAction shows an immune effect instead of stunning the boss; dizzy, roar,
	/// earthquake and enemy calling set it.
	/// </summary>
	private bool isMagicInvalid = false;
	private enum State {
		WALK = 1,
		ATTACK_LAND,
		ATTACK_CASTLE,
		DIZZY,
		DIE,
		RORING,
	}
	
	/// <summary>
	/// Units per second along the boss's local x; at 60 fps this is about 0.0025 per frame.
	/// </summary>
	private float moveSpeed = -0.15f;
	private float frozenSpeed = 1.0f;
	/// <summary>
	/// World x at or below which the boss counts as arrived.
	/// </summary>
	private float AttackLine = 0.6f;

	State state = State.WALK;
	
	private CameraCtr cameraCtr;
	private Castle castle;
	private MusicManager musicManager;


	private bool hasSoldier = false;
	
	private bool magicCoolDown = false;
	
	/// <summary>
	/// Countdown timers in seconds; each advances only when its Is*CoolDown or Is*End helper is
	/// called.
	/// </summary>
	private float attackCD = 0;
	private float magicCD = 0;
	private float magicDuring = 0;
	private float dizzyDuring = 0;

	/// <summary>
	/// RoarDuring holds the roar clip length, not divided by roaringAnimSpeed. roarDuring is the
	/// running countdown, and ApplyState starts a spell only while it is 0.
	/// </summary>
	private float RoarDuring;
	private float roarDuring = 0;

	/// <summary>
	/// Clip lengths cached in Start, which IsAttackEnd compares against the animation state time.
	/// </summary>
	private float attackLandDuring;
	private float attackLand2During;
	private float earthquakeAnimDuring;

	private int ATTACK_LAND_1 = 1;
	private int ATTACK_LAND_2 = 2;
	private int ATTACK_LAND_3 = 3;
	private int ATTACK_MAGIC_1 = 4;
	private int ATTACK_MAGIC_2 = 5;
	private int ATTACK_MAGIC_3 = 6;
	private int attackType;
	/// <summary>
	/// IDLE is never assigned, so it holds 0, a value that differs from every ATTACK_* id.
	/// </summary>
	private int IDLE;
	/// <summary>
	/// Gates ApplyAnimation so that a land-attack clip is cross-faded only on the frame a new
	/// attack starts or an attack finishes.
	/// </summary>
	private bool attackEnd = true;

	/// <summary>
	/// count is the number of fire-rain prefabs spawned in the current wave, and num is the wave
	/// size.
	/// </summary>
	private float soulTimer = 0;
	private bool isRainStart = false;
	private bool isOnceEnd = true;
	private bool isNewWave = true;
	private int count = 0;
	private int num = 4;

	private SoldiersAI2d targetSoldiersAI;
	private int soldierNum;

	/// <summary>
	/// GameObjects tagged Soldiers currently inside the trigger; the trigger callbacks add and
	/// remove them, and CheckSoldierList drops dead or destroyed ones.
	/// </summary>
	private System.Collections.ArrayList soldiers = new System.Collections.ArrayList();

	private static float AttackInterval = 2.0f;
	private static float MagicInterval = 15.0f;
	/// <summary>
	/// Static, so when Start overwrites it for a boss with isHZBoss set, every instance sees the
	/// new value.
	/// </summary>
	private static float Magic3During = 3.0f;
	private static string TAG_IMMUNE = "Immune";
	private static string TAG_SOLDIERS = "Soldiers";


	void Awake () {
		Instantiate(bossLight1);
		Instantiate(bossLight2);
	}

	// Use this for initialization
	void Start () {
		// Example: damage 100, dmgFactor 0.025, Stage 5 gives 100 * (0.025 * 4 + 1) = 110, so
		// attack1Damage is 110 (165 with isHZBoss) and attack2Damage is 220.
		damage *= (dmgFactor * (GameConstants.Stage - 1) + 1);

		if (isHZBoss) {
			attack1Damage = damage * 1.5f;
			// Makes the enemy-calling spell last exactly one play of the call clip at its
			// configured speed.
			Magic3During = magicCallAnim.length / magicCallAnimSpeed;
			hzBossScratch.renderer.enabled = false;
		} else {
			attack1Damage = damage;
		}
		attack2Damage = damage * 2;

		musicManager = GameObject.FindGameObjectWithTag("MM").GetComponent<MusicManager>();
	
		repelSmoke.emit = false;
		breathSmoke.emit = true;
		dieSmoke.emit = false;

		if(fireRainStart != null)
			fireRainStart.SetActiveRecursively(false);
		if (callEnemyStart != null)
			callEnemyStart.SetActiveRecursively(false);
		if (soulEnd != null)
			soulEnd.SetActiveRecursively(false);

		RoarDuring = roaringAnim.length;
		attackLandDuring = boss.animation[attackLandAnim.name].length;
		attackLand2During = boss.animation[attackLand2Anim.name].length;
		earthquakeAnimDuring = boss.animation[earthquakeAnim.name].length;
		// The first spell waits 18 seconds; later ones wait MagicInterval.
		magicCD = MagicInterval + 3;

		cameraCtr = Camera.main.GetComponent<CameraCtr>();
		castle = Camera.main.GetComponent<Castle>();
		
		// Makes the boss a root object, so it no longer moves with its former parent.
		if (isHZBoss)
			transform.parent = null;

		StartStage();
	}
	
	// Update is called once per frame
	void Update () {

		// When a logic point is set, this object follows it every frame; movement itself is
		// applied to boss.transform.
		if (logicPoint != null)
			transform.position = logicPoint.position;

		// StageUpdate runs first so that end-of-stage results are taken before this frame's state
		// changes. The state is settled on arrival in ApplyMovement, then advanced in ApplyState,
		// and only then animated.
		StageUpdate ();
		CheckSoldierList ();

		ApplyMovement ();
		ApplyState ();
		ApplyAnimation ();
	}

	/// <summary>
	/// Arrival is decided once per crossing. Crossing the line picks a land attack if soldiers are
	/// present and the soul spell otherwise, whatever the current state is apart from DIE.
	/// </summary>
	void ApplyMovement() {
		if (state == State.DIE)
			return;
		
		if (boss.transform.position.x <= AttackLine) {
			if (!isArrived) {
				isArrived = true;
				if (hasSoldier) {
					state = State.ATTACK_LAND;
				} else {
					state = State.ATTACK_CASTLE;
					attackType = ATTACK_MAGIC_1;
					isMagicInvalid = false;
				}
			}
				
		} else if (isArrived)
			isArrived = false;

		// Only a walking boss that has not arrived moves; a knockback past the line clears
		// isArrived, so the boss walks back and arrives again.
		if (!isArrived && state == State.WALK)
			boss.transform.Translate(new Vector3(moveSpeed * Time.deltaTime, 0, 0));
	}

	/// <summary>
	/// Runs one of two nearly parallel branches. The not-arrived branch can walk and cast timed
	/// spells. The arrived branch only fights soldiers or keeps the soul spell.
	/// </summary>
	void ApplyState() {
		if (state == State.DIE)
			return;

		if (!isArrived) {
			
			// An unfinished dizzy returns early, so no other timer in this method ticks while the
			// boss is stunned.
			if (state == State.DIZZY) {
				isMagicInvalid = true;
				if (IsDizzyEnd()) {
					state = State.RORING;
					roarDuring = RoarDuring;
					musicManager.PlaySound (MusicManager.GAME_BOSS_ROAR, 1.0F);
				} else {
					return;
				}
			}
			
			if (state == State.RORING) {
				isMagicInvalid = true;
				if (IsRoaringEnd()) {
					if (hasSoldier) {
						state = State.ATTACK_LAND;
					} else {
						state = State.WALK;
					}
				}
			}

			// IsMagicCoolDown is evaluated first, so magicCD ticks every frame and magicCoolDown
			// is refreshed before the ATTACK_CASTLE block reads it.
			if (IsMagicCoolDown() && roarDuring == 0 && IsAttackEnd())
				state = State.ATTACK_CASTLE;

			// Attack choice with integer Random.Range: values 71 to 99 of 0 to 99 give an
			// earthquake about 29% of the time. Otherwise 0 to 5 of 0 to 9 give attack 1 (60%) and
			// the rest give attack 2, or attack 1 every time when isHZBoss is set.
			if (state == State.ATTACK_LAND) {
				if (IsAttackCoolDown()) {
					if (!hasSoldier) {
						state = State.RORING;
						roarDuring = RoarDuring;
						musicManager.PlaySound (MusicManager.GAME_BOSS_ROAR, 1.0F);
					} else {
						if (IsAttackEnd()) {
							if (Random.Range (0, 100) > 70) {
								attackType = ATTACK_LAND_3;
								isMagicInvalid = true;
								StartCoroutine(AttackLand3Event());
							} else {
								if (isHZBoss || Random.Range(0, 10) < 6) {
									attackType = ATTACK_LAND_1;
									isMagicInvalid = false;
									StartCoroutine(AttackLand1Event());
								} else {
									attackType = ATTACK_LAND_2;
									isMagicInvalid = false;
									StartCoroutine(AttackLand2Event());
								}
								musicManager.PlaySound (MusicManager.GAME_BOSS_ATK, 1.0F);
							}
							// A new attack can start only after this 2-second cooldown has run out
							// and the previous clip has finished.
							attackCD = AttackInterval;
						}
					}
				} else {
					// Between attacks, once the clip ends, the boss falls back to the idle clip.
					if(IsAttackEnd())
						attackType = IDLE;
				}
			}

			if (state == State.WALK) {
				isMagicInvalid = false;
				if (hasSoldier)
					state = State.ATTACK_LAND;
			}



			// On the frame the cooldown expires a spell is chosen. Resetting magicCD makes the
			// next IsMagicCoolDown call return false, so the following frames take the else branch
			// and wait out magicDuring.
			if (state == State.ATTACK_CASTLE) {
				if (magicCoolDown) {

					magicCD = MagicInterval;

					// Each spell has a 50% chance when isHZBoss is false; a boss with isHZBoss set
					// always calls enemies.
					if (Random.Range (0, 2) == 0 && !isHZBoss) {
						magicDuring = Magic3During;
						attackType = ATTACK_MAGIC_2;
						isMagicInvalid = false;
						if (fireRainStart != null && !fireRainStart.active)
							fireRainStart.SetActiveRecursively (true);
						MagicFireRainEvent ();
					} else {
						magicDuring = Magic3During;
						attackType = ATTACK_MAGIC_3;
						isMagicInvalid = true;
						if (callEnemyStart != null && !callEnemyStart.active)
							callEnemyStart.SetActiveRecursively (true);
						StartCoroutine (MagicCallEnemys ());
					}
				} else {
					if ((attackType == ATTACK_MAGIC_2 || attackType == ATTACK_MAGIC_3) && IsMagicEnd ()) {
						magicCD = MagicInterval;
						if (hasSoldier)
							state = State.ATTACK_LAND;
						else
							state = State.WALK;
						if (fireRainStart != null && fireRainStart.active)
							fireRainStart.SetActiveRecursively (false);
						if (callEnemyStart != null && callEnemyStart.active)
							callEnemyStart.SetActiveRecursively (false);
					}
				}
			}
		} else {
			// Mirrors the not-arrived branch, except that a roar ending with no soldiers resumes
			// the soul spell instead of walking.
			if (state == State.DIZZY) {
				isMagicInvalid = true;
				if (IsDizzyEnd()) {
					state = State.RORING;
					roarDuring = RoarDuring;
					musicManager.PlaySound (MusicManager.GAME_BOSS_ROAR, 1.0F);
				} else {
					return;
				}
			}
			
			if (state == State.RORING) {
				isMagicInvalid = true;
				if (IsRoaringEnd()) {
					if (hasSoldier) {
						state = State.ATTACK_LAND;
					} else {
						state = State.ATTACK_CASTLE;
						attackType = ATTACK_MAGIC_1;
						isMagicInvalid = false;
					}
				}
			}
			
			// Called only for its side effect: magicCD keeps counting down while the boss is
			// arrived.
			if (IsMagicCoolDown()) {}
			
			if (state == State.ATTACK_LAND) {
				if (IsAttackCoolDown()) {
					if (!hasSoldier) {
						state = State.RORING;
						roarDuring = RoarDuring;
						musicManager.PlaySound (MusicManager.GAME_BOSS_ROAR, 1.0F);
					} else {
						if (IsAttackEnd()) {
							if (Random.Range (0, 100) > 70) {
								attackType = ATTACK_LAND_3;
								StartCoroutine(AttackLand3Event());
								isMagicInvalid = true;
							} else {
								if (isHZBoss || Random.Range(0, 10) < 6) {
									attackType = ATTACK_LAND_1;
									StartCoroutine(AttackLand1Event());
									isMagicInvalid = false;
								} else {
									attackType = ATTACK_LAND_2;
									StartCoroutine(AttackLand2Event());
									isMagicInvalid = false;
								}
								musicManager.PlaySound (MusicManager.GAME_BOSS_ATK, 1.0F);
							}
							attackCD = AttackInterval;
						}
					}
				} else {
					if(IsAttackEnd())
						attackType = IDLE;
				}
			}
			
			// An arrived boss attacking the castle is kept on the soul spell every frame.
			if (state == State.ATTACK_CASTLE) {	
				attackType = ATTACK_MAGIC_1;
				isMagicInvalid = false;
			}
		}
	}

	/// <summary>
	/// Does nothing while the boss is dying or already dizzy. Otherwise it either shows one immune
	/// effect, skipped if one tagged Immune already exists, or cancels the current action and stuns
	/// the boss.
	/// </summary>
	public void StopAction() {
		if (state == State.DIE || state == State.DIZZY)
			return;
		
		if (isMagicInvalid) {
			if(state != State.DIZZY && GameObject.FindWithTag(TAG_IMMUNE) == null)
				Instantiate(ImmunePrefab, new Vector3(dizzyPoint.position.x + 0.1f, dizzyPoint.position.y + 0.1f, dizzyPoint.position.z), Quaternion.identity);
		} else {
			attackEnd = true;
			// -1 matches no attack id, so IsAttackEnd returns true and ApplyAnimation plays no
			// attack clip; zeroing magicDuring ends any spell on its next check.
			attackType = -1;
			magicDuring = 0;
			hzBossScratch.renderer.enabled = false;
			ApplyDizzy();
		}
	}
	
	/// <summary>
	/// DIE has no branch here, so the die clip cross-faded by ApplyDieAnimation keeps playing.
	/// </summary>
	void ApplyAnimation() {
		if (state == State.DIZZY) {
			boss.animation[dizzyAnim.name].speed = dizzyAnimSpeed;
			boss.animation.Play (dizzyAnim.name);
		}

		if (state == State.RORING) {
			boss.animation[roaringAnim.name].speed = roaringAnimSpeed;
			boss.animation.CrossFade(roaringAnim.name);
		}

		if (state == State.ATTACK_LAND && attackEnd) {
			if (attackType == ATTACK_LAND_3) {
				boss.animation[earthquakeAnim.name].speed = earthquackAnimSpeed;
				boss.animation.CrossFade(earthquakeAnim.name);
			} else if (attackType == ATTACK_LAND_1) {
				boss.animation[attackLandAnim.name].speed = attackLandAnimSpeed;
				boss.animation.CrossFade(attackLandAnim.name);
			} else if (attackType == ATTACK_LAND_2) {
				boss.animation[attackLand2Anim.name].speed = attackLand2AnimSpeed;
				boss.animation.CrossFade(attackLand2Anim.name);
			} else if (attackType == IDLE) {
				boss.animation[idleAnim.name].speed = idleAnimSpeed;
				boss.animation.CrossFade(idleAnim.name);
			}
		}

		if (state == State.WALK) {
			boss.animation[walkAnim.name].speed = walkAnimSpeed;
			boss.animation.CrossFade (walkAnim.name);
		}

		if (state == State.ATTACK_CASTLE) {
			if (attackType == ATTACK_MAGIC_1) {
				boss.animation[magicFireAnim.name].speed = magicFireAnimSpeed;
				boss.animation.CrossFade(magicFireAnim.name);
				if (!isHZBoss) {
					// Soul absorbing is driven from here, once per frame while the soul spell is
					// shown.
					MagicAbsorbSoul();
				}
			} else if (attackType == ATTACK_MAGIC_2) {
				boss.animation[magicCallAnim.name].speed = magicCallAnimSpeed;
				boss.animation.CrossFade(magicCallAnim.name);
				// Fire-rain spawning is paced by these per-frame calls during the call animation.
				FireRainUpdate ();
			} else if (attackType == ATTACK_MAGIC_3) {
				boss.animation[magicCallAnim.name].speed = magicCallAnimSpeed;
				boss.animation.CrossFade(magicCallAnim.name);
			}
		}
	}

	void ApplyDieAnimation() {
		boss.animation[dieAnim.name].speed = dieAnimSpeed;
		boss.animation.CrossFade(dieAnim.name);
	}

	/// <summary>
	/// Cancels any fire rain and soul effects, then stuns the boss for 3 seconds. A dizzy effect
	/// appears after 0.2 s, and the boss is pushed back 0.35 units with repel smoke.
	/// </summary>
	void ApplyDizzy() {
		StartCoroutine(InitDizzyEffect());
		if (state == State.ATTACK_CASTLE) {
			if (attackType == ATTACK_MAGIC_2) {
				isRainStart = false;
				magicCD = MagicInterval;
				if (fireRainStart != null && fireRainStart.active)
					fireRainStart.SetActiveRecursively(false);
			}
			
			if (soulEnd != null && soulEnd.active)
				soulEnd.SetActiveRecursively(false);
			
		}
		dizzyDuring = 3.0f;
		state = State.DIZZY;

		Vector3 currentPos = new Vector3(boss.transform.position.x, boss.transform.position.y, boss.transform.position.z);
		// Knockback is skipped if it would pass x 1.75: from x 1.2 the boss moves to 1.55 over 1
		// second, and from x 1.5 it stays put.
		if (currentPos.x + 0.35f <= 1.75f) {
			currentPos.x += 0.35f;
			iTween.MoveTo(boss, currentPos, 1);
			repelSmoke.emit = true;
			StartCoroutine(StopSmokeEmit());
		}
	}

	IEnumerator InitDizzyEffect() {
		yield return new WaitForSeconds(0.2f);
		Instantiate(dizzyPrefab, dizzyPoint.position, Quaternion.identity);
	}

	IEnumerator StopSmokeEmit() {
		yield return new WaitForSeconds(0.7f);
		repelSmoke.emit = false;
	}

	/// <summary>
	/// Countdown pattern shared by the Is* helpers: subtract the frame time, clamp at 0, report
	/// true. For example, 2.0 at 60 fps returns true on about the 120th call.
	/// </summary>
	bool IsAttackCoolDown() {
		attackCD -= Time.deltaTime;
		if (attackCD <= 0) {
			attackCD = 0;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Also caches the result in magicCoolDown for the ATTACK_CASTLE block to read.
	/// </summary>
	bool IsMagicCoolDown() {
		magicCD -= Time.deltaTime;
		if (magicCD <= 0) {
			magicCD = 0;
			magicCoolDown = true;
			return true;
		} else {
			magicCoolDown = false;
			return false;
		}
	}

	bool IsMagicEnd() {
		magicDuring -= Time.deltaTime;
		if (magicDuring <= 0) {
			magicDuring = 0;
			return true;
		}
		return false;
	}

	bool IsDizzyEnd() {
		dizzyDuring -= Time.deltaTime;
		if (dizzyDuring <= 0) {
			dizzyDuring = 0;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Compares the animation state time of the current attack clip with its cached length, storing
	/// the outcome in attackEnd; any other attackType counts as finished and leaves attackEnd
	/// unchanged.
	/// </summary>
	bool IsAttackEnd() {
		if (attackType == ATTACK_LAND_3) {
			if (boss.animation[earthquakeAnim.name].time >= earthquakeAnimDuring) {
				attackEnd = true;
				return true;
			}
			attackEnd = false;
			return false;
		} else if (attackType == ATTACK_LAND_1) {
			if (boss.animation[attackLandAnim.name].time >= attackLandDuring) {
				attackEnd = true;
				return true;
			}
			attackEnd = false;
			return false;
		} else if (attackType == ATTACK_LAND_2) {
			if (boss.animation[attackLand2Anim.name].time >= attackLand2During) {
				attackEnd = true;
				return true;
			}
			attackEnd = false;
			return false;
		}
		return true;
	}
	
	bool IsRoaringEnd() {
		roarDuring -= Time.deltaTime;
		if (roarDuring <= 0) {
			roarDuring = 0;
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Damage lands 0.5 s into the swing on every soldier listed at that moment; the scratch
	/// renderer, when used, shows for the whole second.
	/// </summary>
	IEnumerator AttackLand1Event() {
		if (isHZBoss)
			hzBossScratch.renderer.enabled = true;
		yield return new WaitForSeconds(0.5f);
		
		for (int i = 0; i < soldiers.Count; i++) {
			((GameObject)soldiers[i]).GetComponent<SoldiersAI2d>().BeInjured(attack1Damage);
		}

		yield return new WaitForSeconds(0.5f);
		if (isHZBoss)
			hzBossScratch.renderer.enabled = false;
	}

	IEnumerator AttackLand2Event() {
		yield return new WaitForSeconds(0.5f);

		for (int i = 0; i < soldiers.Count; i++) {
			((GameObject)soldiers[i]).GetComponent<SoldiersAI2d>().BeInjured(attack2Damage);
		}
	}

	/// <summary>
	/// The earthquake does no direct damage here; after 0.8 s it shakes the camera, spawns the
	/// earthquake prefab at attackPoint and plays the explosion sound.
	/// </summary>
	IEnumerator AttackLand3Event() {
		if (isHZBoss)
			hzBossScratch.renderer.enabled = true;
		yield return new WaitForSeconds(0.8f);

		cameraCtr.ShakeCamera3 ();
		Instantiate (earthquackPrefab, attackPoint.position, Quaternion.identity);
		musicManager.PlaySound (MusicManager.GAME_FIRE_EXP, 1.0f);
		if (isHZBoss)
			hzBossScratch.renderer.enabled = false;
	}

	/// <summary>
	/// After 0.8 s spawns one wave, chosen 50/50 between waves 1 and 2 below stage 80; from stage
	/// 80 on it always spawns wave 4.
	/// </summary>
	IEnumerator MagicCallEnemys() {
		yield return new WaitForSeconds (0.8f);

		if (Random.Range (0, 2) == 0) {
			if (GameConstants.Stage < 80)
				Instantiate (bossCallWave1);
			else
				Instantiate (bossCallWave4);
		} else {
			if (GameConstants.Stage < 80)
				Instantiate (bossCallWave2);
			else
				Instantiate (bossCallWave4);
		}
	}

	/// <summary>
	/// Runs every frame of the soul spell and spawns a soul after more than 1 accumulated second,
	/// roughly every 61 frames at 60 fps.
	/// </summary>
	void MagicAbsorbSoul() {
		if(soulEnd != null && !soulEnd.active)
			soulEnd.SetActiveRecursively(true);

		soulTimer += Time.deltaTime;
		if (soulTimer > 1.0f) {
			soulTimer = 0;
			Instantiate(soulPrefab);
			musicManager.PlaySound(MusicManager.GAME_BOSS_MAGIC, 0.7f);
		}
	}

	/// <summary>
	/// Arms fire rain so that FireRainUpdate starts spawning on its next call.
	/// </summary>
	void MagicFireRainEvent() {
		count = 0;
		isRainStart = true;
		isOnceEnd = false;
	}


	/// <summary>
	/// Spawns one prefab per call until count reaches num. The following call sets isOnceEnd, and
	/// the call after that starts Release and blocks spawning until Release sets isNewWave 1.2 s
	/// later. With num 4, each wave is 4 prefabs on consecutive frames.
	/// </summary>
	void FireRainUpdate() {
		if (!isRainStart)
			return;
		if (isOnceEnd) {
			isOnceEnd = false;
			count = 0;
			isNewWave = false;
			StartCoroutine(Release());
			
		}
		
		if (!isOnceEnd && isNewWave) {
			if (count != num) {
				count++;
				Instantiate(fireRainPrefab);
			} else {
				isOnceEnd = true;
			}
		}
	}
	
	/// <summary>
	/// Plays the tail sound, schedules the explosion sound 0.8 s later, and reopens spawning after
	/// 1.2 s.
	/// </summary>
	IEnumerator Release() {
		musicManager.PlaySound(MusicManager.GAME_MAGIC_TAIL, 1.0f);
		StartCoroutine(FireRainExp());
		yield return new WaitForSeconds(1.2f);
		isNewWave = true;
	}

	IEnumerator FireRainExp() {
		yield return new WaitForSeconds(0.8f);
		musicManager.PlaySound (MusicManager.GAME_FIRE_EXP, 1.0f);
	}
	
	/// <summary>
	/// Leaves targetSoldiersAI null for a dead target and otherwise switches to land attacks.
	/// </summary>
	void AttackSoldier(GameObject target) {
		targetSoldiersAI = target.gameObject.GetComponent<SoldiersAI2d>();
		if (targetSoldiersAI.IsDied()) {
			targetSoldiersAI = null;
		} else {
			state = State.ATTACK_LAND;
		}
	}

	/// <summary>
	/// Runs only on every fifth frame, then sets hasSoldier from what remains.
	/// </summary>
	void CheckSoldierList() {
		if (Time.frameCount % 5 != 0)
			return;

		for (int i = 0; i < soldiers.Count; i++) {
			// The null check comes first, because a destroyed GameObject compares equal to null in
			// Unity and GetComponent on it would fail. The check is made on the GameObject type, as
			// an object-typed check misses it.
			if ((GameObject)soldiers[i] == null || ((GameObject)soldiers[i]).GetComponent<SoldiersAI2d>().IsDied()) {
				soldiers.Remove(soldiers[i]);
				// Steps back so that the element shifted into slot i after the removal is also
				// checked.
				i--;
			}
		}

		if (soldiers.Count == 0)
			hasSoldier = false;
		else
			hasSoldier = true;
	}

	void OnTriggerEnter(Collider other) {
		// The Contains check keeps each soldier in the list at most once.
		if (other.CompareTag (TAG_SOLDIERS) && !soldiers.Contains (other.gameObject)) {
			soldiers.Add(other.gameObject);
		}
	}

	void OnTriggerExit(Collider other) {
		if (other.CompareTag(TAG_SOLDIERS) && soldiers.Contains(other.gameObject)) {
			soldiers.Remove(other.gameObject);
		}
	}

	/// <summary>
	/// Stops all boss behaviour and effects, sets every EnemyAI2d's life to 0, and after 3 seconds
	/// sets isDie so that StageUpdate ends the stage.
	/// </summary>
	public void Die() {
		musicManager.PlaySound (MusicManager.GAME_BOSS_DIE, 0.9f);
		state = State.DIE;
		ApplyDieAnimation();
		isArrived = false;
		isRainStart = false;
		breathSmoke.renderer.enabled = false;
		if(fireRainStart != null && fireRainStart.active)
			fireRainStart.SetActiveRecursively(false);
		if(callEnemyStart != null && callEnemyStart.active)
			callEnemyStart.SetActiveRecursively(false);
		if (soulEnd != null && soulEnd.active)
			soulEnd.SetActiveRecursively(false);
		GameObject dizzyEffect = GameObject.FindWithTag("DizzyEffect");
		if (dizzyEffect != null)
			Destroy(dizzyEffect);

		EnemyAI2d[] enemies = FindObjectsOfType(typeof(EnemyAI2d)) as EnemyAI2d[];
		foreach(EnemyAI2d currentEnemy in enemies){
			currentEnemy.life = 0;
		}

		StartCoroutine(EmitDieSmokeAndPlaySound());
		StartCoroutine (DieEnd());
	}
	
	/// <summary>
	/// WaitForSeconds uses scaled time, so this delay stretches or stops with Time.timeScale.
	/// </summary>
	IEnumerator DieEnd() {
		yield return new WaitForSeconds(3.0f);
		isDie = true;
	}

	IEnumerator EmitDieSmokeAndPlaySound() {
		yield return new WaitForSeconds(dieEmitWaiting);
		dieSmoke.emit = true;
		musicManager.PlaySound(MusicManager.GAME_BOSS_DIE_2, 0.9f);
	}

	/// <summary>
	/// Resets the kill count for the stage; StageUpdate adds one when the boss dies.
	/// </summary>
	void StartStage() {
		GameConstants.KillEnemyNum = 0;
	}
	
	/// <summary>
	/// Ensures the end-of-stage work runs only once, although Update keeps calling StageUpdate
	/// after time is stopped.
	/// </summary>
	private bool once = false;
	void StageUpdate() {
		
		if (isDie || castle.IsDied()) {
			
			if (!once) {
				once = true;
				
				// Boss death opens the game-over scene 1 second later, while castle death stops
				// time at once and loads the end animation on top of the current scene.
				if (isDie) {
					GameObject.FindGameObjectWithTag("MainCamera").GetComponent<UICtr>().isOver = true ;
					GameConstants.KillEnemyNum++;
					StartCoroutine (OpenGameOverImmediately());

					if (DailyTaskManager.isTask1_KillBoss())
						DailyTaskManager.task1Counter++;
				} else {
					Time.timeScale = 0;
					Application.LoadLevelAdditiveAsync("EndAnimUI");
				}
				// The 1f factor keeps the life ratio fractional; for example, 300 of 1000 gives
				// 0.3.
				EndPageCtr.SetData(GameConstants.Stage,  
				                   GameConstants.KillEnemyNum, castle.life * 1f / castle.totalLife, Time.timeSinceLevelLoad,  true);
				
				
			}
			
		}
	}

	/// <summary>
	/// Time is stopped before the scene load so that nothing advances during the async load.
	/// </summary>
	IEnumerator OpenGameOverImmediately() {
		yield return new WaitForSeconds(1);
		Time.timeScale = 0;
		Application.LoadLevelAsync("GameOverUI");
	}

}

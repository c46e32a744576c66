/*
 * Drives one fire projectile. Awake looks up its damage and burn time from level-indexed tables.
 * Release starts it two units left of the target point and tweens it onto that point, and the
 * tween's completion runs CleanUp to explode and destroy it. While it flies, each trigger contact
 * with a live enemy or dragon gets the burn time and damage.
 */
using UnityEngine;
public class FireLogic : MonoBehaviour {
	/// <summary>
	/// Indexed by GameConstants.FireDmgLv, so that level must lie in 0..20; level 0 deals no
	/// damage.
	/// </summary>
	private float[] damageList = new float[21] { 0, 60f, 90f, 180f, 250f, 300f, 350f, 420f, 500f, 600f, 700f,
		800f, 850f, 900f, 1000f, 1100f, 1200f, 1300f, 1400f, 1500f, 1600f};
	/// <summary>
	/// Indexed by GameConstants.BurnTimeLv, which must lie in 0..7.
	/// </summary>
	private float[] burnTimeList = new float[8] { 2.5f, 3f, 3.5f, 4f, 4.5f, 5f, 6f, 7f };
	
	private float damage;
	private float burnTime;
	private CameraCtr cameraCtr;
	private Vector3 targetPosition;
	private bool isDie = false;
	
	private MusicManager musicManager;
	
	public GameObject explorPrefab;
	// Use this for initialization
	void Awake () {
		musicManager = GameObject.FindGameObjectWithTag("MM").GetComponent<MusicManager>();
		cameraCtr = Camera.main.GetComponent<CameraCtr>();
		damage = damageList[GameConstants.FireDmgLv];
		burnTime = burnTimeList[GameConstants.BurnTimeLv];
	}
	
	public void Release (Vector2 point) {
		musicManager.PlaySound(MusicManager.GAME_MAGIC_TAIL, 1.0f);
		transform.position = new Vector3(point.x, point.y, transform.position.z);
		targetPosition = transform.position;
		// Shifting left after storing the target makes the 0.6 second flight run rightward and end
		// exactly on the point.
		transform.Translate(new Vector3(-2.0f, 0.0f, 0.0f), Space.World);

		// iTween calls CleanUp by name when the move completes, so renaming that method stops the
		// explosion.
		iTween.MoveTo(gameObject, iTween.Hash(Tags.ITWEEN_POSITION, targetPosition, Tags.ITWEEN_TIME, 0.6f,
		                                      Tags.ITWEEN_EASETYPE, iTween.EaseType.easeInQuad,
		                                      Tags.ITWEEN_ONCOMPLETE, "CleanUp"));
	}
	
	private void CleanUp () {
		musicManager.PlaySound(MusicManager.GAME_FIRE_EXP, 1.0f);
		Instantiate(explorPrefab, transform.position, explorPrefab.transform.rotation);
		cameraCtr.ShakeCamera3();
		// Destroy only takes effect at the end of the frame, so this flag makes contacts in the
		// meantime do nothing.
		isDie = true;
		Destroy(gameObject);
	}
	
	void OnTriggerEnter (Collider other) {
		if(isDie) return;
		if (other.gameObject.CompareTag(Tags.TAG_ENEMY) || other.gameObject.CompareTag(Tags.TAG_DRAGON)) {
			EnemyAI2d enemy = other.gameObject.GetComponent<EnemyAI2d>();
			if(!enemy.IsDied()){
				enemy.HitByMagic_Fire(burnTime, damage);
			}
		}
	}
}

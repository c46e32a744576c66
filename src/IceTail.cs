/*
 * Drives one ice projectile spawned by IceMagicCtr. Awake reads its damage and freeze time from
 * tables indexed by GameConstants levels. Release places it two units left of the target point and
 * tweens it there over time seconds. When the tween completes, CleanUp plays the ice sound, spawns
 * explorPab, shakes the camera and destroys the object. Until then, each trigger contact with a
 * live enemy or dragon gets the freeze time and damage.
 */
using UnityEngine;
public class IceTail : MonoBehaviour {
	
	/// <summary>
	/// IceDmgLv must lie in 0..10; at level 0 IceMagicCtr skips its Update entirely.
	/// </summary>
	private float[] damageList = new float[11] { 0, 15f, 20f, 35f, 45f, 55f, 65f, 75f, 85f, 100f,120f};
	/// <summary>
	/// Indexed by FreezeTimeLv, which must lie in 0..7.
	/// </summary>
	private float[] freezeTimeList = new float[8] { 2f, 2.5f, 3f,3.3f,3.6f,3.9f,4.2f,4.5f};
	
	private float damage;
	private float freezeTime;
	private Vector3 targetPosition;
	private CameraCtr cameraCtr;
	private float time = 0.6f;
	private bool isDie = false;
	private MusicManager musicManager;
	public GameObject explorPab;
	// Use this for initialization
	void Awake () {
		musicManager = GameObject.FindGameObjectWithTag("MM").GetComponent<MusicManager>();
		cameraCtr = Camera.main.GetComponent<CameraCtr>();
		damage = damageList[GameConstants.IceDmgLv];
		freezeTime = freezeTimeList[GameConstants.FreezeTimeLv];
	}
	
	public void Release (Vector2 point) {
		musicManager.PlaySound(MusicManager.GAME_MAGIC_TAIL, 1.0f);
		transform.position = new Vector3(point.x, point.y, transform.position.z);
		targetPosition = transform.position;
		transform.Translate(new Vector3(-2.0f, 0.0f, 0.0f), Space.World);

		// CleanUp is reached only through this tween's completion message, called by its name.
		iTween.MoveTo(gameObject, iTween.Hash(Tags.ITWEEN_POSITION, targetPosition, Tags.ITWEEN_TIME, time,
		                                      Tags.ITWEEN_EASETYPE, iTween.EaseType.easeInQuad,
		                                      Tags.ITWEEN_ONCOMPLETE, "CleanUp"));
	}
	
	private void CleanUp () {
		musicManager.PlaySound(MusicManager.GAME_ICE_EXP, 1.0f);
		Instantiate(explorPab, transform.position, explorPab.transform.rotation);
		cameraCtr.ShakeCamera();
		isDie = true;
		Destroy(gameObject);
	}

	void OnTriggerEnter (Collider other) {
		if(isDie) return;
		if (other.gameObject.CompareTag(Tags.TAG_ENEMY) || other.gameObject.CompareTag(Tags.TAG_DRAGON)) {
			EnemyAI2d enemy = other.gameObject.GetComponent<EnemyAI2d>();
			if(!enemy.IsDied()){
				enemy.HitByMagic_Ice(freezeTime, damage);
			}
		}
	}
}

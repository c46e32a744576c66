/*
 * Handles one lightning strike, which acts as soon as it is created and needs no call. Awake reads
 * damage and paralyze time from level tables and starts a coroutine that plays the sound at once
 * and shakes the camera 0.1 seconds later. Start spawns the explosion effect. Each trigger contact
 * with a live enemy or dragon gets the paralyze time and damage.
 */
using UnityEngine;
using System.Collections;
public class LightLogic : MonoBehaviour {
	/// <summary>
	/// Indexed by LightDmgLv, which must lie in 0..10.
	/// </summary>
	private float[] damageList = new float[11] 
	{	0f, 45f, 70f, 120f, 180f, 225f, 260f, 300f, 360f, 450f, 600f	};
	
	private float[] paralyzeTimeList = new float[8] { 2.5f, 3f, 3.5f, 4f, 4.5f, 5f, 6f, 7f };
	private float damage;
	private float paralyzeTime;

	public GameObject explosionPrefab;
	
	private CameraCtr cameraCtr;
	private MusicManager musicManager;
	void Awake () {
		musicManager = GameObject.FindGameObjectWithTag("MM").GetComponent<MusicManager>();
		cameraCtr = Camera.main.GetComponent<CameraCtr>();
		damage = damageList[GameConstants.LightDmgLv];
		paralyzeTime = paralyzeTimeList[GameConstants.ParalyzeTimeLv];
		StartCoroutine(Release());
	}

	void Start(){
		Instantiate(explosionPrefab, transform.position, explosionPrefab.transform.rotation);
	}


	IEnumerator Release() {
		musicManager.PlaySound(MusicManager.GAME_LIGHT_EXP, 1.0f);
		yield return new WaitForSeconds(0.1f);
		cameraCtr.ShakeCamera2();
	}

	void OnTriggerEnter (Collider other) {
		if (other.gameObject.CompareTag(Tags.TAG_ENEMY) || other.gameObject.CompareTag(Tags.TAG_DRAGON)) {
			EnemyAI2d enemy = other.gameObject.GetComponent<EnemyAI2d>();
			if(!enemy.IsDied()){
				enemy.HitByMagic_Lighting(paralyzeTime, damage);
			}
		}
	}
}

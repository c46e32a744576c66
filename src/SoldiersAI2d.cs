using UnityEngine;

/// <summary>
/// A trained soldier. It walks right toward the enemies up to guardLine, stops at the first live
/// land enemy in its trigger and attacks it every attackInterval; archers (type 1) shoot an
/// ArrowMan_Arrow instead of striking. At no life it dies and is removed dieTime later.
/// </summary>
public class SoldiersAI2d : MonoBehaviour {
	/// <summary>
	/// 0 barracks soldier, 1 archer, 2 axeman, 3 knight: their levels are BarracktLv, GjLv, FtLv and QbLv.
	/// </summary>
	public int type;
	public float life = 100f;
	public float damage = 10f;
	public float moveSpeed = 0.3f;
	public float guardLine = 0.5f;
	public float attackInterval = 1f;
	public float dieTime = 1f;
	public GameObject arrowPrefab;
	
	private bool isDied = false;
	private float attackTimer;
	private EnemyAI2d target;
	private MusicManager musicManager;
	
	void Start(){
		musicManager = GameObject.FindGameObjectWithTag("MM").GetComponent<MusicManager>();
		// Each level of the soldier's own skill adds 10% to life and damage, each BloodLv 10% to life.
		int[] levels = { GameConstants.BarracktLv, GameConstants.GjLv, GameConstants.FtLv, GameConstants.QbLv };
		life *= (1 + 0.1f * levels[type]) * (1 + 0.1f * GameConstants.BloodLv);
		damage *= 1 + 0.1f * levels[type];
		attackTimer = attackInterval;
	}
	
	void Update(){
		if(isDied)
			return;
		if(target == null || target.IsDied()){
			target = null;
			if(transform.position.x < guardLine){
				transform.Translate(Vector3.right * moveSpeed * Time.deltaTime, Space.World);
			}
			return;
		}
		attackTimer += Time.deltaTime;
		if(attackTimer < attackInterval)
			return;
		attackTimer = 0;
		if(type == 1){
			GameObject arrow = (GameObject)Instantiate(arrowPrefab, transform.position, Quaternion.identity);
			ArrowMan_Arrow logic = arrow.GetComponent<ArrowMan_Arrow>();
			logic.damage = damage;
			logic.isAttackSky = false;
			musicManager.PlaySound(MusicManager.GAME_SOD_ARROW, 1f);
		}else{
			target.BeInjured(damage);
			musicManager.PlaySound(Random.Range(0, 2) == 0 ? MusicManager.GAME_SOD_ATK1 : MusicManager.GAME_SOD_ATK2, 1f);
		}
	}
	
	void OnTriggerStay(Collider other){
		if(isDied || target != null || !other.gameObject.CompareTag(Tags.TAG_ENEMY))
			return;
		EnemyAI2d enemy = other.gameObject.GetComponent<EnemyAI2d>();
		if(enemy != null && enemy.enabled && !enemy.IsDied()){
			target = enemy;
		}
	}
	
	public void BeInjured(float damage){
		if(isDied)
			return;
		life -= damage;
		if(life <= 0){
			isDied = true;
			musicManager.PlaySound(MusicManager.GAME_SOD_DIE1 + type, 1f);
			Invoke("Remove", dieTime);
		}
	}
	
	void Remove(){
		Destroy(gameObject);
	}
	
	public bool IsDied(){
		return isDied;
	}
}

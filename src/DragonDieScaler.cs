/*
 * Runs an enemy's death. DieAnim either shakes it first, pausing its animated sprite when isPause
 * is set, or goes straight to Die. Die spawns the blood effect at the collider centre, shrinks the
 * object to 0.2 scale over time seconds and awards the kill bonus. CleanUp then updates the enemy
 * counters and destroys it.
 */
using UnityEngine;

public class DragonDieScaler : MonoBehaviour {
	public float time;
	private Vector3 scaleTo=new Vector3(0.2f,0.2f,1);
	private GameObject dieEffectPrefab;
	
	private static string locBlood = "Enemys/blood";
	public float shakeTime=.2f;
	public Vector3 shakeVct=new Vector3(0.01f,0.01f,0f);
	public bool isShake;
	public bool isPause;
	
	private tk2dAnimatedSprite sprite;

	private MusicManager musicManager;
	
	// Use this for initialization
	void Awake () {
		musicManager = GameObject.FindGameObjectWithTag("MM").GetComponent<MusicManager>();
		if(isPause){
			// The sprite is fetched only with isPause, which DoShake also checks before pausing.
			sprite=gameObject.GetComponent<tk2dAnimatedSprite>();
		}
		dieEffectPrefab=(GameObject)Resources.Load(locBlood,typeof(GameObject));
	}
	
	public void DieAnim(){
		if(isShake){
			DoShake();	
		}else{
			Die();
			// The death sound plays only on this path, not after a shake.
			musicManager.PlaySound(MusicManager.GAME_DIE_DRAGON,0.55f);
		}
	}
	
	void Die(){
		if(isShake){
			Instantiate(dieEffectPrefab,transform.collider.bounds.center,Quaternion.identity);
		}else{
			Instantiate(dieEffectPrefab,transform.collider.bounds.center,Quaternion.identity);
		}
		
		iTween.ScaleTo(gameObject, 
			iTween.Hash(Tags.ITWEEN_SCALE, scaleTo,
				Tags.ITWEEN_TIME, time,
				Tags.ITWEEN_ONCOMPLETE, "CleanUp",
				Tags.ITWEEN_EASETYPE, iTween.EaseType.linear));
		
		// The coins are awarded when shrinking starts, before CleanUp runs.
		GameConstants.AddCoin(GameConstants.KillBonus);
	}
	
	void CleanUp(){
		// Counted as EnemyAI2d's fade-out counts the other enemies, so StageLogic.IsEnd can end the stage.
		GameConstants.CurrtEnemyNum--;
		GameConstants.KillEnemyNum++;
		dieEffectPrefab=null;
		Object.Destroy(gameObject);
	}

	void DoShake(){
		if(isPause && sprite!=null){
			sprite.Pause();
		}
		iTween.ShakePosition(gameObject, 
			iTween.Hash(Tags.ITWEEN_AMOUNT, shakeVct,
				Tags.ITWEEN_TIME, shakeTime,
				Tags.ITWEEN_ONCOMPLETE, "Die"));
	}
}

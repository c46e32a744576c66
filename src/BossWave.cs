/*
 * Moves a boss marker leftward each frame once StageList.StageStart is set, shows a one-time
 * warning as it nears the spawn line, and at GameConstants.WaveInstantiatePoint creates one boss
 * from BossPrefabs and destroys itself. The boss adds one to GameConstants.CurrtEnemyNum, the
 * live-enemy counter that StageLogic.IsEnd waits to see at zero.
 */
using UnityEngine;

public class BossWave : MonoBehaviour {

	public GameObject WarningPrefab;
	public Vector3 initialRotation = new Vector3(0,180,0);

	public GameObject[] BossPrefabs;
	
	public int index;	//if necessary
	public bool isRandom;		//if necessary	
	
	public static bool isDrawGizmos = true;
	
	private MusicManager musicManager;
	
	public bool isAlarm;
	
	// Use this for initialization
	void Awake () {
		musicManager = GameObject.FindGameObjectWithTag("MM").GetComponent<MusicManager>();
	}
	
	// Update is called once per frame
	void Update () {
		
		if (!StageList.StageStart)
			return;

		transform.Translate(-GameConstants.WavePointMoveSpeed * Time.deltaTime, 0, 0);
	
		// Spawning is tested first, so a marker already at or past the spawn line never reaches
		// the warning branch.
		if(transform.position.x <= GameConstants.WaveInstantiatePoint){
			
			DoInstantiateEnemy();
			Destroy(gameObject);
			
		}else if (transform.position.x <= 2.6f && isAlarm){
			isAlarm = false;
			Instantiate(WarningPrefab);
			musicManager.PlaySound(MusicManager.GAME_WARNING, 1f);
		}
	}
	
	private void DoInstantiateEnemy(){
		
		// The int overload of Random.Range excludes its upper bound, so any index from 0 to
		// Length-1 can be picked; BossPrefabs must not be empty.
		if(isRandom){
			int i = Random.Range(0,BossPrefabs.Length);
			Instantiate(BossPrefabs[i], new Vector3(transform.position.x, BossPrefabs[i].transform.position.y, BossPrefabs[i].transform.position.z), Quaternion.Euler(initialRotation));
		}else{
			Instantiate(BossPrefabs[index], new Vector3(transform.position.x, BossPrefabs[index].transform.position.y, BossPrefabs[index].transform.position.z), Quaternion.Euler(initialRotation));
		}
		
		GameConstants.CurrtEnemyNum ++;
	}

}

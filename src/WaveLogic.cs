/*
 * Turns a wave's placeholder points into hidden enemies at start, carries them leftward with the
 * wave once StageList.StageStart is set, and at GameConstants.WaveInstantiatePoint reveals them,
 * detaches them and destroys the wave. Each enemy created adds one to GameConstants.CurrtEnemyNum.
 */
using UnityEngine;

[AddComponentMenu("DragonHunter2/Wave")]
public class WaveLogic : MonoBehaviour
{
	public bool isSameType;
	public bool isFirstWave = false;
	public bool isLastWave = false;
	public static bool isDrawGizmos = true;
	public static bool isDebug = true;
	
	EnemyList enemyList;
	private MusicManager musicManager;
	
	GameObject enemy = null;
	GameObject enemySky = null;
	GameObject newEnemy = null;
	
	/// <summary>
	/// Holds the spawned enemies in point order so they can be detached before the wave is
	/// destroyed.
	/// </summary>
	GameObject[] lists ;
	
	int count = 0 ;
	
	void Awake()
	{
		enemyList = (EnemyList) Camera.main.GetComponent(typeof(EnemyList));
		musicManager = GameObject.FindGameObjectWithTag("MM").GetComponent<MusicManager>();
	}
	
	void Start()
	{
		DoInstantiateEnemy ();
	}
	
	void Update(){
		if(StageList.StageStart == false)
			return ;
		transform.Translate(-GameConstants.WavePointMoveSpeed  * Time.deltaTime, 0 , 0);
		if(transform.position.x <= GameConstants.WaveInstantiatePoint){
			if(isFirstWave)
				musicManager.PlaySound(MusicManager.GAME_WAVESTART, 1f);
			// By now the children are the spawned enemies, because the points were destroyed in
			// the frame Start ran.
			int num = transform.GetChildCount();
			for (int i = 0 ; i < num ; i ++){
				GameObject tmpNew = transform.GetChild(i).gameObject;
				if(tmpNew != null){
					tmpNew.GetComponent<EnemyAI2d>().enabled = true;
					tmpNew.collider.enabled = true;
					tmpNew.renderer.enabled = true;
					
				}
			}
			for(int i = 0 ; i < count ; i ++){
				lists[i].transform.parent = null;
			}
			Destroy(gameObject);
		}
	}
	
	private void DoInstantiateEnemy(){
		enemy = null;
		enemySky = null;
		newEnemy = null;
		
		count = transform.childCount;
		
		lists = new GameObject[count];
		// With isSameType, one sky prefab and one land prefab are drawn for the whole wave;
		// otherwise each default point draws its own.
		if(isSameType == true){
			enemySky = enemyList.GetRandomSkyList();
			enemy = enemyList.GetRandomLandList();
			for(int i = 0 ; i < count ; i ++){
				WavePointLogic target = (WavePointLogic)transform.GetChild(i).gameObject.GetComponent( typeof( WavePointLogic ) );
				if(target.type != WavePointLogic.Type_Default){
					newEnemy = (GameObject)Instantiate(enemyList.GetEnemyByType(target.type));
				}else{
					// A point at or above GameConstants.SkyLine gets a sky enemy and one below it
					// gets a land enemy; a point with a non-default type gets that type either
					// way.
					if(transform.GetChild(i).position.y >= GameConstants.SkyLine){
						newEnemy = (GameObject)Instantiate(enemySky);
					}else{
						newEnemy = (GameObject)Instantiate(enemy);
					}
				}
				newEnemy.transform.position = new Vector3(transform.GetChild(i).position.x, transform.GetChild(i).position.y, transform.GetChild(i).position.z);
				newEnemy.GetComponent<EnemyAI2d>().enabled = false;
				newEnemy.renderer.enabled = false;
				lists[i] = newEnemy;
				GameConstants.CurrtEnemyNum ++ ;
			}
		}else{
			for(int i = 0 ; i < count ; i ++){
				WavePointLogic target = (WavePointLogic)transform.GetChild(i).gameObject.GetComponent( typeof( WavePointLogic ) );
				if(target.type != WavePointLogic.Type_Default){
					newEnemy = (GameObject)Instantiate(enemyList.GetEnemyByType(target.type));
				}else{
					if(transform.GetChild(i).position.y >= GameConstants.SkyLine){
						enemy = enemyList.GetRandomSkyList();
					}else{
						enemy = enemyList.GetRandomLandList();
					}
					newEnemy = (GameObject)Instantiate(enemy);
				}
				
				newEnemy.transform.position = new Vector3(transform.GetChild(i).position.x, transform.GetChild(i).position.y, transform.GetChild(i).position.z);
				newEnemy.GetComponent<EnemyAI2d>().enabled = false;
				newEnemy.renderer.enabled = false;
				lists[i] = newEnemy;
				GameConstants.CurrtEnemyNum ++ ;
			}
		}
		
		// Destroy is deferred to the end of the frame, so GetChild(i) still returns the original
		// points here; the enemies are parented afterwards so they move with the wave.
		for(int i = 0 ; i < count ; i ++){		
			Destroy(transform.GetChild(i).gameObject);
		}
		for(int i = 0 ; i < count ; i ++){
			lists[i].transform.parent = transform;
		}
	}
}

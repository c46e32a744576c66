using UnityEngine;

/// <summary>
/// The enemy prefabs a stage's waves draw from. It sits on the main camera.
/// </summary>
public class EnemyList : MonoBehaviour {
	public GameObject[] skyList;
	public GameObject[] landList;
	/// <summary>
	/// Indexed by WavePointLogic.type.
	/// </summary>
	public GameObject[] enemyTypes;
	
	public GameObject GetRandomSkyList(){
		return skyList[Random.Range(0, skyList.Length)];
	}
	
	public GameObject GetRandomLandList(){
		return landList[Random.Range(0, landList.Length)];
	}
	
	public GameObject GetEnemyByType(int type){
		return enemyTypes[type];
	}
}

/*
 * Tracks one stage's waves. Awake resets the shared enemy counters, counts the enemy points in
 * each wave child, and derives the per-kill bonus and the time the waves need to travel; Update
 * starts the progress bar once StageList.StageStart is set. When every wave is gone and no enemies
 * remain, or the castle dies, it records the results once and then hands off to the game-over
 * scene, the story manager or the end animation scene.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("DragonHunter2/Stage")]
public class StageLogic : MonoBehaviour
{
	Castle castle;
	
	public bool isDebug = true;
	
	float startPos = 0;
	float endPos = 0;
	
	bool isOver = false;
	
	float progressTime = 0;
	
	bool isStarted;
	
	void Awake()
	{
		castle = (Castle) Camera.main.GetComponent(typeof(Castle));
		
		GameConstants.TotalEnemyNum = 0 ;
		GameConstants.CurrtEnemyNum = 0 ;
		GameConstants.KillEnemyNum = 0;
		GameConstants.KillBonus = 0;
		
		for (int i = 0;i<transform.childCount;i++){
			// Each child is a wave whose own children are its enemy points; WaveLogic replaces
			// those points only in its Start, after this Awake, so this counts points.
			GameConstants.TotalEnemyNum += transform.GetChild(i).childCount ;
			WaveLogic target = (WaveLogic)transform.GetChild(i).gameObject.GetComponent( typeof( WaveLogic ) );
			if(target != null){
				if(target.isFirstWave){
					startPos = target.transform.position.x;
				}		
				if(target.isLastWave){
					endPos = target.transform.position.x;
				}
			}
		}
		
		if(GameConstants.TotalEnemyNum != 0){
			if (GameConstants.Stage <= 180){
				// Integer division: stage 10 with 20 enemies gives (205 + 250) / 20 = 22.
				GameConstants.KillBonus = (205 + 25 * GameConstants.Stage)/GameConstants.TotalEnemyNum;
			}else{
				GameConstants.KillBonus = (4000 + 5 * GameConstants.Stage)/GameConstants.TotalEnemyNum;
			}
		}
		
		progressTime = (endPos - startPos) / GameConstants.WavePointMoveSpeed ;
		
		isStarted = false;
	}
	
	void StartProgress(){
		StageProgressBar stageProgress = (StageProgressBar)Camera.main.GetComponent(typeof(StageProgressBar));
		stageProgress.StartProgress(progressTime + 5);		
	}
	
	void Update(){
		
		if(StageList.StageStart && !isStarted){
			isStarted = true;
			StartProgress();
		}
		
		if(IsEnd () || castle.IsDied ()){
			
			// isOver makes the result handling run only once, even though the end condition keeps
			// holding on later frames.
			if(isOver){
				return ;
			}
			
			isOver = true;
			
			GameObject.FindGameObjectWithTag("MainCamera").GetComponent<UICtr>().isOver = true;

			EndPageCtr.SetData(GameConstants.Stage, GameConstants.KillEnemyNum, castle.life * 1.0f / castle.totalLife, Time.timeSinceLevelLoad, false);
			
			if(IsEnd()){
				StartCoroutine(OpenGameOverImmediately());
			}else{
				Time.timeScale = 0;
				if (GameConstants.Stage == 0){
					StoryLevelManager storyLevel = GameObject.FindGameObjectWithTag("StoryLevelManager").GetComponent<StoryLevelManager>();
					storyLevel.StoryEnd();
				}else{
					Application.LoadLevelAdditiveAsync("EndAnimUI");
				}
				Destroy(gameObject);
			}
		}
	}
	
	IEnumerator OpenGameOverImmediately(){
		yield return new WaitForSeconds(1);
		
		Time.timeScale = 0;
		Application.LoadLevelAsync("GameOverUI");
		
		Destroy(gameObject);
	}
	
	public bool IsEnd(){
		
		if(transform.childCount != 0)
			return false;
		
		return GameConstants.CurrtEnemyNum == 0 ;
	}
	
}

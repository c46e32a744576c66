/*
 * Sets up the stage scene: Awake finds or creates the music manager, clears StageStart and adds
 * the story manager on stage 0. Start then loads the current stage's layout or the final boss from
 * Resources and starts the matching background music.
 */
using UnityEngine;

public class StageList : MonoBehaviour {

	public int stageNum;
	private MusicManager musicManager;
	
	public static bool StageStart = false;

	void Awake(){
		GameObject obj = GameObject.FindGameObjectWithTag("MM");
		if(obj == null){
			GameObject newObj = (GameObject)Instantiate(Resources.Load("Audios/MusicManagerGame", typeof(GameObject)));
			musicManager = newObj.GetComponent<MusicManager>();
		}
		else{
			musicManager = obj.GetComponent<MusicManager>();
		}
		StageStart = false;
		
		if (GameConstants.Stage == 0){
			Instantiate(Resources.Load("Others/StoryLevelManager", typeof(GameObject)));
		}
	}

	// Use this for initialization
	void Start () {
		InitStage();
		
	}
	
	public void InitStage(){
		if (GameConstants.Stage <= stageNum){
			// Stages 25, 55, 85 and so on get the final boss instead of a layout: for stage 55,
			// (55 - 25) % 30 is 0.
			if ((GameConstants.Stage - 25) % 30 == 0){
				Instantiate(Resources.Load("Enemys/HZFinalBoss", typeof(GameObject)));
				musicManager.PlayGameBgBoss();
			}else{
				Instantiate(Resources.Load("Stages/stage" + GameConstants.Stage, typeof(GameObject)));
				musicManager.PlayGameBg();
			}
			
			if(GameConstants.Stage == 15){
				Instantiate(Resources.Load("Others/GJ_15_Bonus", typeof(GameObject)));
			}
			else if(GameConstants.Stage == 20){
				Instantiate(Resources.Load("Others/QB_20_Bonus", typeof(GameObject)));
			}
		}
		else{
			if ((GameConstants.Stage - 25) % 30 == 0){
				Instantiate(Resources.Load("Enemys/HZFinalBoss", typeof(GameObject)));
				musicManager.PlayGameBgBoss();
			}else{
				// Past stageNum a random layout is used; the int Random.Range excludes 301, so
				// stage251 to stage300 can load.
				Instantiate(Resources.Load("Stages/stage" + Random.Range(251, 301), typeof(GameObject)));
				musicManager.PlayGameBg();
			}
		}
	}
}

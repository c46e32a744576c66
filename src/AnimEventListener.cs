/*
 * Reacts to animation events from a boss. Each walk event plays the walk sound, turns on one of
 * two smoke emitters, schedules it to stop 0.8 seconds later and shakes the camera. The cast event
 * plays the magic sound and spawns a copy of hzRouQiu at hzRouQiuPoint. Every handler does nothing
 * until StageList.StageStart is true.
 */
using UnityEngine;
using System.Collections;

public class AnimEventListener : MonoBehaviour {
	
	public ParticleEmitter smokeIn;
	public ParticleEmitter smokeOut;
	public Transform hzRouQiuPoint;
	public GameObject hzRouQiu;
	
	private CameraCtr cameraCtr;
	
	private MusicManager musicManager;
	private GameObject rouQiu;
	
	// Use this for initialization
	void Start () {
		musicManager = GameObject.FindGameObjectWithTag("MM").GetComponent<MusicManager>();
		cameraCtr = Camera.main.GetComponent<CameraCtr>();
		// Both emitters begin off, so smoke shows only after a walk event turns it on.
		smokeIn.emit = false;
		smokeOut.emit = false;
	}
	
	private void WalkEventIn(){
		if(StageList.StageStart){
			musicManager.PlaySound(MusicManager.GAME_BOSS_WALK,0.8f);
			smokeIn.emit = true;
			StartCoroutine(StopEmitIn());
			cameraCtr.ShakeCamera2();
		}
	}
	
	private void WalkEventOut(){
		if(StageList.StageStart){
			musicManager.PlaySound(MusicManager.GAME_BOSS_WALK,0.8f);
			smokeOut.emit = true;
			StartCoroutine(StopEmitOut());
			cameraCtr.ShakeCamera2();
		}
	}
	
	private void HzBossCastle(){
		if(StageList.StageStart){
			musicManager.PlaySound(MusicManager.GAME_BOSS_MAGIC, 0.7f);
			rouQiu = (GameObject)Instantiate(hzRouQiu);
			rouQiu.transform.position = hzRouQiuPoint.position;
		}
	}
	
	IEnumerator StopEmitIn(){
		yield return new WaitForSeconds(0.8f);
		smokeIn.emit = false;
	}
	
	IEnumerator StopEmitOut(){
		yield return new WaitForSeconds(0.8f);
		smokeOut.emit = false;
	}
}

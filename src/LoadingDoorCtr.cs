using UnityEngine;
using System.Collections;

/// <summary>
/// The door over a scene change. It opens when its scene starts and closes before the next one
/// loads.
/// </summary>
public class LoadingDoorCtr : MonoBehaviour {
	public string levelName = "MainMenuUI";
	public float openTime = 1f;
	public bool levelLoadEnd = false;
	
	private MusicManager musicManager;
	
	IEnumerator Start(){
		musicManager = GameObject.FindGameObjectWithTag("MM").GetComponent<MusicManager>();
		musicManager.PlayDoorOpen();
		yield return new WaitForSeconds(openTime);
		levelLoadEnd = true;
		gameObject.SetActive(false);
	}
	
	public void DoClose(){
		gameObject.SetActive(true);
		musicManager.PlayDoorClose();
		// The levels are cached before the next scene reads them.
		GameConstants.GetCurrtData();
		// A pause or a skipped story leaves time stopped, and the next scene must run.
		Time.timeScale = 1;
		Application.LoadLevelAsync(levelName);
	}
}

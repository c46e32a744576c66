/*
 * Shows the failure screen: it stops the current music and plays the fail sound. Once ShowContinue
 * enables clicking, ClickScreen loads the GameOverUI scene asynchronously.
 */
using UnityEngine;
using System.Collections;

public class EndAnim : MonoBehaviour {
    public GameObject tapToContinue;
    bool canClick = false;
    MusicManager musicManager;
	
    void Awake()
    {
        musicManager = GameObject.FindGameObjectWithTag("MM").GetComponent<MusicManager>();
        musicManager.audio.Stop();
    }

	void Start () {
        musicManager.PlaySound(MusicManager.GAME_FAIL);
	}

    void ShowContinue()
    {
        tapToContinue.active = true;
        canClick = true;
    }

    IEnumerator ClickScreen()
    {
        // Skips the tap while any level is already loading.
        if (Application.isLoadingLevel)
            yield break;
        if (canClick)
        {
            AsyncOperation async = Application.LoadLevelAsync("GameOverUI");
            yield return async;
        }
    }
	
}

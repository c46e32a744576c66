/*
 * Keeps a popup list and GameConstants.ParticleLevel in step, mapping levels 4 to 1 onto the
 * labels Fantastic, Good, Simple and Fastest, and stores the choice under the ParticleLevel key.
 */
using UnityEngine;

public class ParticleEffectsSelection : MonoBehaviour {
    UIPopupList popuplist;
    private static string Fantastic = "Fantastic";
    private static string Good = "Good";
    private static string Simple = "Simple";
    private static string Fastest = "Fastest";

	// Use this for initialization
    void Awake()
    {
        popuplist = GetComponent<UIPopupList>();
        // A level outside 1 to 4 leaves the popup's selection as it was.
        switch(GameConstants.ParticleLevel)
        {
            case 4:
                popuplist.selection = Fantastic;
                break;
            case 3:
                popuplist.selection = Good;
                break;
            case 2:
                popuplist.selection = Simple;
                break;
            case 1:
                popuplist.selection = Fastest;
                break;
        }
    }

    void OnSelectionChange(string val)
    {
        switch (val)
        {
            case "Fantastic":
                GameConstants.ParticleLevel = 4;
                break;
            case "Good":
                GameConstants.ParticleLevel = 3;
                break;
            case "Simple":
                GameConstants.ParticleLevel = 2;
                break;
            case "Fastest":
                GameConstants.ParticleLevel = 1;
                break;
        }
        // This runs even when val matched no label, in which case the unchanged level is written
        // back.
        PlayerPrefs.SetInt("ParticleLevel", GameConstants.ParticleLevel);
    }
}

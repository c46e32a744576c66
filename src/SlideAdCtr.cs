/*
 * On load, shows the slide ad after a win and hides it after a loss, only when
 * GameConstants.isAdFree is 0, using the win flag that the results screen stored.
 */
using UnityEngine;

public class SlideAdCtr : MonoBehaviour {
    FTSlideAd slideAd;

	// Use this for initialization
	void Awake () {
        try
        {
            slideAd = GetComponent<FTSlideAd>();

            if (GameConstants.isAdFree == 0)
            {
                if (EndPageCtr.isWin)
                {
                    slideAd.Show();
                }
                else
                {
                    slideAd.Hide();
                }
            }
        }
        catch (System.Exception)
        {
        }
	}
}

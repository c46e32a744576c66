/*
 * Fetches a plain-text ad configuration once on Start, shows the raw text in this object's
 * UILabel, and parses it into static settings: an AdMob id, two offer-wall shares, a discount
 * string and three full-screen ad shares. A download error is only logged and leaves every setting
 * at its default.
 */
using UnityEngine;
using Lantevan.GlobalKnowledge;
using System.Collections;
using System;
using System.Globalization;

public class QuasaRixAdsServerCtr : MonoBehaviour
{
    private string url = "http://ads.example:8080/ads-server/felad?pname=com.example.game";
    public static string ADMOB_ID = string.Empty;
    public static string DISCOUNT_STR = string.Empty;
    private static float OFFERWALL_TJ_PER = 1f;
    private static float OFFERWALL_SP_PER = 0f;
    private static float AD_FTGAMES_PER = 1f;
    private static float AD_CHARTBOOST_PER = 0f;
    private static float AD_APPLOVIN_PER = 0;
    private char[] separator1 = new char[] { '\n' };
    private char[] separator2 = new char[] { ';' };
    private char[] separator3 = new char[] { ':' };

    IEnumerator Start ()
    {
        WWW www = new WWW (url);
        yield return www;
        if (www.error != null) {
            Debug.Log (www.error);
        } else {
            string text = www.text;
            GetComponent<UILabel> ().text = text;

            // Empty lines are dropped before indexing, so entries 2 to 5 are the third to sixth
            // non-empty lines. Entry 2 yields its second colon-separated piece, and entries 3 and
            // 5 hold semicolon-separated numbers; for example, "0.7;0.3" sets the offer-wall
            // shares to 0.7 and 0.3.
            string[] strs = text.Split (separator1, StringSplitOptions.RemoveEmptyEntries);
            try {
                //解析admob
                ADMOB_ID = strs [2].Split (separator3, StringSplitOptions.RemoveEmptyEntries) [1];
                //解析offerwall
                OFFERWALL_TJ_PER = float.Parse (strs [3].Split (separator2, StringSplitOptions.RemoveEmptyEntries) [0], CultureInfo.InvariantCulture);
                OFFERWALL_SP_PER = float.Parse (strs [3].Split (separator2, StringSplitOptions.RemoveEmptyEntries) [1], CultureInfo.InvariantCulture);
                //解析discount
                DISCOUNT_STR = strs [4];
                //解析fullscreenad
                AD_FTGAMES_PER = float.Parse (strs [5].Split (separator2, StringSplitOptions.RemoveEmptyEntries) [0], CultureInfo.InvariantCulture);
                AD_CHARTBOOST_PER = float.Parse (strs [5].Split (separator2, StringSplitOptions.RemoveEmptyEntries) [1], CultureInfo.InvariantCulture);
                AD_APPLOVIN_PER = float.Parse (strs [5].Split (separator2, StringSplitOptions.RemoveEmptyEntries) [2], CultureInfo.InvariantCulture);

            } catch (IndexOutOfRangeException err) {
                Debug.Log (err);
            }
        }
    }
	
	public static void ShowFullScreenAD(){

	}
	
	public static void ShowOfferWall(){

			
	}
}

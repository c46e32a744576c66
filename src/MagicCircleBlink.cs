using UnityEngine;


public class MagicCircleBlink : MonoBehaviour {
	tk2dSprite magicCircle;
	float lerp;
	public float blinkTime = 1f;
	Color colorStart = Color.white;
	Color colorEnd = new Color(255f, 255f, 255f, 0.3f);

	// Use this for initialization
	void Start () {
		magicCircle = GetComponent<tk2dSprite> ();
	}
	
	// Update is called once per frame
	void Update () {
		if (gameObject.renderer.enabled) {
			// Ratio runs 0→1→0, each fade taking blinkTime seconds; blinkTime must be above zero.
			lerp = Mathf.PingPong (Time.time, blinkTime) / blinkTime;
			magicCircle.color = Color.Lerp (colorStart, colorEnd, lerp);
		}
	}
}

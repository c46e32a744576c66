using UnityEngine;

public class ProgressThumb : MonoBehaviour {
	public UIFilledSprite ProgressBar;
	float currentPos;
	float ratio;
	// Update is called once per frame
	void Update () {
		currentPos = transform.localPosition.x + 270;
		ratio = currentPos / 245;
		// Thumb at x = -270 gives fill 0.9; at x = -25, fill 0.1.
		ProgressBar.fillAmount = 0.9f - ratio * 0.8f;
	}
}

using UnityEngine;

/// <summary>
/// Blinks the colour of the UI widget it sits on between white and blinkColor.
/// </summary>
public class NguiColorAnim : MonoBehaviour {
	public Color blinkColor = new Color(1f, 0.2f, 0.2f, 1f);
	public float blinkTime = 0.5f;
	
	private UIWidget widget;
	private bool isAnim = false;
	private float timer = 0f;
	
	void Awake(){
		widget = GetComponent<UIWidget>();
	}
	
	/// <summary>
	/// Called every frame while the bar is low, so a running blink goes on.
	/// </summary>
	public void DoAnim(){
		isAnim = true;
	}
	
	public void EnAnim(){
		isAnim = false;
		timer = 0f;
		widget.color = Color.white;
	}
	
	void Update(){
		if(!isAnim)
			return;
		timer += Time.deltaTime;
		widget.color = Color.Lerp(Color.white, blinkColor, Mathf.PingPong(timer, blinkTime) / blinkTime);
	}
}

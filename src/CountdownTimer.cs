using UnityEngine;
using UnityEngine.UI;
public class CountdownTimer : MonoBehaviour {
	
	private const int TIME_STEP1 = 90;
	private const int TIME_STEP2 = 210;
	private const int TIME_STEP3 = 450;
	private const int TIME_STEP4 = 810;
	private const int TIME_STEP5 = 1200;
	
	/// <summary>
	/// The state is static and the object survives scene loads, so the countdown carries across
	/// scenes. Only the first object starts it; a copy from a later load of its scene is destroyed.
	/// </summary>
	private static CountdownTimer instance;
	private static bool isStart;
	private static float timer = 0;
	private static bool isCompleted;
	private static int step;
	private static float frame = 0;
	void Awake () {
		if (instance != null) {
			Destroy (gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad (gameObject);
		DoStart ();
	}
	
	void Update(){
		if (!isStart)
			return;
		
		frame += Time.deltaTime;
		// Counts down in whole seconds, at most one per frame. Resetting to 0 drops the overshoot,
		// so a stage runs slightly longer than its nominal seconds.
		if (frame >= 1.0f) {
			frame = 0.0f;
			timer -= 1;
		}
		
		if(timer <= 0){
			timer = 0;
			isStart = false;
			// isCompleted stays true until the next DoStart.
			isCompleted = true;
		}
	}
	
	public static void DoStart(){
		step ++;
		// Stages cycle 1 to 5 with 90, 210, 450, 810 and 1200 seconds.
		if(step >= 6){
			step = 1;
		}
		frame = 0.0f;
		isStart = true;
		isCompleted = false;
		switch(step){
		case 1:
		default:
			timer = TIME_STEP1;
			break;
		case 2:
			timer = TIME_STEP2;
			break;
		case 3:
			timer = TIME_STEP3;
			break;
		case 4:
			timer = TIME_STEP4;
			break;
		case 5:
			timer = TIME_STEP5;
			break;
		}
	}
	
	public static bool IsEnd(){
		return isCompleted;
	}
	public static int StepNum(){
		return step;
	}

	public static float GetTime(){
		return timer;
	}
}

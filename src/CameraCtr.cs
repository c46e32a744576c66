using UnityEngine;

/// <summary>
/// Shakes the main camera: ShakeCamera lightly, ShakeCamera2 harder, ShakeCamera3 hardest.
/// </summary>
public class CameraCtr : MonoBehaviour {
	
	public void ShakeCamera(){
		Shake(0.01f, 0.2f);
	}
	
	public void ShakeCamera2(){
		Shake(0.02f, 0.3f);
	}
	
	public void ShakeCamera3(){
		Shake(0.04f, 0.5f);
	}
	
	void Shake(float amount, float time){
		iTween.ShakePosition(gameObject, iTween.Hash(Tags.ITWEEN_AMOUNT, new Vector3(amount, amount, 0),
		                                             Tags.ITWEEN_TIME, time));
	}
}

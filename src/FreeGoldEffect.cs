using UnityEngine;

public class FreeGoldEffect : MonoBehaviour {
	Vector3 angle = new Vector3(0,0,-60);
	// Update is called once per frame
	void Update () {
		// Scaled by frame time: 60 degrees per second at any frame rate.
		transform.Rotate (angle * Time.deltaTime);
	}
}

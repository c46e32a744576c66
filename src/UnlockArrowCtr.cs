using UnityEngine;

/// <summary>
/// Only the stages at which a new weapon unlocks; the results screen shows the unlock arrow on
/// them.
/// </summary>
public class UnlockArrowCtr : MonoBehaviour {
	public static int[] stageList = { 3, 6, 10, 15, 20, 30, 40, 50, 60 };
}

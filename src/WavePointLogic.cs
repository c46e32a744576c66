using UnityEngine;

/// <summary>
/// Marks one enemy slot of a wave. A type other than Type_Default asks EnemyList for that enemy.
/// </summary>
public class WavePointLogic : MonoBehaviour {
	public const int Type_Default = -1;
	public int type = Type_Default;
}

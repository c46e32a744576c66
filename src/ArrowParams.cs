using UnityEngine;

/// <summary>
/// A weapon prefab's bonus levels. ArrowCtr.CalArrowParams adds them to the player's levels.
/// </summary>
public class ArrowParams : MonoBehaviour {
	public int StrengthLv;
	public int AgilityLv;
	public int RepelLv;
	public int FatalLv;
	public int PunctureLv;
	public int MultiLv;
	public int LuckyLv;
}

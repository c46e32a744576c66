using UnityEngine;

/// <summary>
/// Only the flag the results screen sets: the skill screen opens on the weapon tab when a new
/// weapon has been unlocked.
/// </summary>
public class SkillUICtr : MonoBehaviour {
	public static bool JumpToWeapon = false;
}

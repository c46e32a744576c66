using UnityEngine;

/// <summary>
/// The hungry or low-mana marker on a button: its object is shown or hidden.
/// </summary>
public class LowFoodManaAnim : MonoBehaviour {
	public bool isShow = false;
	
	public void Show(){
		isShow = true;
		gameObject.SetActive(true);
	}
	
	public void Hide(){
		isShow = false;
		gameObject.SetActive(false);
	}
}

using UnityEngine;

/// <summary>
/// The castle wall on the main camera. Its life grows with GameConstants.WallLv and is shown on
/// the blood bar.
/// </summary>
public class Castle : MonoBehaviour {
	public BarClipAnim bloodBar;
	
	public int life;
	public int totalLife;
	
	private CameraCtr cameraCtr;
	
	void Awake(){
		// WallLv 4 gives 300 + 50 * 4 = 500.
		totalLife = life = 300 + 50 * GameConstants.WallLv;
		cameraCtr = GetComponent<CameraCtr>();
	}
	
	void Start(){
		bloodBar.UpdateClipBar(life, totalLife);
	}
	
	public void BeInjured(int damage){
		BeInjuredNotShake(damage);
		cameraCtr.ShakeCamera();
	}
	
	public void BeInjuredNotShake(int damage){
		life -= damage;
		if(life < 0){
			life = 0;
		}
		bloodBar.UpdateClipBar(life, totalLife);
	}
	
	public bool IsDied(){
		return life <= 0;
	}
}

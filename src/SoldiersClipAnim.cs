using UnityEngine;

/// <summary>
/// Cooldown of a soldier button, the twin of CdAnim: isCoolDown is false while cooling and true
/// once the button is ready again.
/// </summary>
public class SoldiersClipAnim : MonoBehaviour {
	public float time = 5f;
	public bool isCoolDown = true;
	
	private float timer = 0f;
	private MusicManager musicManager;
	
	void Start(){
		musicManager = GameObject.FindGameObjectWithTag("MM").GetComponent<MusicManager>();
	}
	
	public void StartCD(){
		isCoolDown = false;
		timer = 0f;
	}
	
	void Update(){
		if(isCoolDown)
			return;
		timer += Time.deltaTime;
		if(timer >= time){
			isCoolDown = true;
			musicManager.PlaySound(MusicManager.GAME_SOD_COOL);
		}
	}
}

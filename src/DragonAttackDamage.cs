/*
 * After time seconds, calls BeInjured on the main camera's Castle with damage and plays the castle
 * explosion sound; isEmptyAttack only silences the tail sound played at Start, and the damage
 * still lands.
 */
using UnityEngine;
using System.Collections;

public class DragonAttackDamage : MonoBehaviour {
	
	public float time;
	public int damage;
	public bool isEmptyAttack;
	
	private Castle castle;

	private MusicManager musicManager;

	// Use this for initialization
	void Start () {
		musicManager = GameObject.FindGameObjectWithTag("MM").GetComponent<MusicManager>();
		
		if(!isEmptyAttack){
			musicManager.PlaySound(MusicManager.GAME_MAGIC_TAIL, 1f);
		}
		castle = Camera.main.GetComponent<Castle>();
		StartCoroutine(CalDamage());
	}
	
	IEnumerator CalDamage(){
		yield return new WaitForSeconds(time);
		
		castle.BeInjured(damage);
		musicManager.PlaySound(MusicManager.GAME_ATK_CASTLE_EXP,1f);
	}
}

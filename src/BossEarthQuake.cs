/*
 * Plays the boss earthquake sound, slides this object to x -0.75 while shrinking scaleObj to 0.4
 * over 0.8 seconds, and deals damage to Soldiers-tagged colliders it touches. When the move
 * finishes, iTween calls CleanUp, which stops the effects, ends further hits and destroys the
 * object 1.5 seconds later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BossEarthQuake : MonoBehaviour {
	public GameObject scaleObj;
	public ParticleEmitter hideParticle1;
	public ParticleEmitter hideParticle2;
	public GameObject deleteParticle3;
	public float damage = 99999f;

	private Vector3 position;
	private bool isDie;
	private MusicManager musicManager;
	private static string TAG_SOLDIERS = "Soldiers";
	
	void Awake () {
		musicManager = GameObject.FindGameObjectWithTag("MM").GetComponent<MusicManager> ();
	}
	
	void Start () {
		musicManager.PlaySound( MusicManager.GAME_BOSS_EARTH ,1f);
		// Only x changes; y and z are kept, so the move is purely horizontal.
		position = new Vector3(-0.75f , this.transform.position.y , this.transform.position .z);
		iTween.MoveTo(this.gameObject , iTween.Hash(Tags.ITWEEN_POSITION , position , Tags.ITWEEN_TIME , 0.8f , Tags.ITWEEN_EASETYPE , iTween.EaseType.linear ,Tags.ITWEEN_ONCOMPLETE ,"CleanUp") );
		
		iTween.ScaleTo(scaleObj , iTween.Hash( Tags.ITWEEN_SCALE , new Vector3(0.4f , 0.4f , 0.4f) , Tags.ITWEEN_TIME , 0.8f , Tags.ITWEEN_EASETYPE , iTween.EaseType.linear ));
	}
	
	void CleanUp(){
		scaleObj.SetActiveRecursively(false);
		hideParticle1.emit = false;
		hideParticle2.emit = false;
		
		Destroy(deleteParticle3);
		// Set before the delayed destroy, so triggers during the 1.5-second wait deal no damage.
		isDie = true;
		StartCoroutine(DestroyAll());
	}
	
	IEnumerator DestroyAll(){
		yield return new WaitForSeconds(1.5f);
		Destroy(this.gameObject);
	}
	
	void OnTriggerEnter (Collider other) {
		if(isDie){
			return;
		}

		if (other.CompareTag (TAG_SOLDIERS)) {
            other.GetComponent<SoldiersAI2d>().BeInjured(damage);
		} 
			
	}


}

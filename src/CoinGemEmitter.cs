using UnityEngine;
using System.Collections;

/// <summary>
/// Emits a short burst of coin or gem particles.
/// </summary>
public class CoinGemEmitter : MonoBehaviour {
	public float burstTime = 0.3f;
	
	private ParticleEmitter emitter;
	
	void Awake(){
		emitter = GetComponent<ParticleEmitter>();
		emitter.emit = false;
	}
	
	public void DoEmit(){
		emitter.emit = true;
		StartCoroutine(StopEmit());
	}
	
	IEnumerator StopEmit(){
		yield return new WaitForSeconds(burstTime);
		emitter.emit = false;
	}
}

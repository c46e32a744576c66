/*
 * Sends a tail projectile down and to the left by a random offset with iTween, then reveals its
 * explosion object at the landing point and destroys itself; with isDebug set, the move starts
 * only after waiting seconds.
 */
using UnityEngine;
using System.Collections;

public class DragonAttackTail : MonoBehaviour {
	public bool isLinear;
	
	public GameObject explorPab;
	public float time=0.5f;
	public float offsetX_min=0.3f;
	public float offsetX_max=1;
	public float offsetY_min=0.3f;
	public float offsetY_max=0.5f;
	
	public bool isDebug=true;
	public float waiting=2;
	
	private int damage=3;
	private Vector3 targetPosition=Vector3.zero;
	
	void Awake(){
		if(explorPab!=null){
			// Hidden here so the explosion shows only when CleanUp runs after the tail arrives.
			explorPab.SetActiveRecursively(false);
		}
	}

	// Use this for initialization
	void Start () {
		if(isDebug){
			StartCoroutine(DoWaiting());
		}else{
			DoMove();
		}
	}
	
	void DoMove(){
		// Starting at (5, 3) with the default ranges, the target has x between 4 and 4.7 and y
		// between 2.5 and 2.7, and z is unchanged.
		targetPosition=new Vector3(transform.position.x-Random.Range(offsetX_min,offsetX_max),
			 	transform.position.y-Random.Range(offsetY_min,offsetY_max),
				transform.position.z);
		if(explorPab!=null){
			explorPab.transform.position=targetPosition;
		}
		
		if(isLinear){
			iTween.MoveTo(gameObject,iTween.Hash(Tags.ITWEEN_POSITION, targetPosition,
				 								Tags.ITWEEN_TIME, time,
												Tags.ITWEEN_EASETYPE, iTween.EaseType.linear,
												Tags.ITWEEN_ONCOMPLETE, "CleanUp"));
		}else{
			iTween.MoveTo(gameObject,iTween.Hash(Tags.ITWEEN_POSITION, targetPosition,
				 								Tags.ITWEEN_TIME, time,
												Tags.ITWEEN_EASETYPE, iTween.EaseType.easeInQuad,
												Tags.ITWEEN_ONCOMPLETE, "CleanUp"));
		}
		
	}
	
	/// <summary>
	/// Reached only by name through the iTween oncomplete entry, so renaming it stops the explosion
	/// and the destroy.
	/// </summary>
	void CleanUp(){
		if(explorPab!=null){
			explorPab.SetActiveRecursively(true);
		}
		Object.Destroy(gameObject);
	}
	
	IEnumerator DoWaiting(){
		yield return new WaitForSeconds(waiting);
		DoMove();
	}
}

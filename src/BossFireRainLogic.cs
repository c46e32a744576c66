/*
 * Moves this object from a slightly jittered start to a fixed impact point along an eased path
 * lasting 0.8 s. On arrival it shows the explosion object at that spot, shakes the camera and
 * deals 3 damage to the castle. Camera.main must carry both a CameraCtr and a Castle component.
 */
using UnityEngine;

public class BossFireRainLogic : MonoBehaviour {
	
	//山体的爆炸效果
	public GameObject explorPrefab;
	
	private Vector3 targetPosition;
	private float time = 0.8f;
	private CameraCtr cameraCtr;
	private Castle castle;
	
	private Vector2 rainAttackPoint = new Vector2(-1.25f, -0.06f);
	
	// Use this for initialization
	void Awake () {
		if(explorPrefab != null)
			explorPrefab.SetActiveRecursively(false);
		cameraCtr = Camera.main.GetComponent<CameraCtr>();
		
		castle = Camera.main.GetComponent<Castle>();
		
		// One random offset shifts both the start and the target, so each drop falls on a parallel
		// path. For example, tmpX 0.1 moves the target x from -1.25 to -1.15.
		float tmpX = Random.Range(-0.25f, 0.25f);
		float tmpY = Random.Range(-0.20f, 0.20f);
		transform.position = new Vector3(transform.position.x + tmpX, transform.position.y + tmpY, transform.position.z);
		
		targetPosition = new Vector3(rainAttackPoint.x + tmpX, rainAttackPoint.y + tmpY, transform.position.z);
		iTween.MoveTo(this.gameObject, iTween.Hash(Tags.ITWEEN_POSITION, targetPosition, 
										Tags.ITWEEN_TIME, time, 
										Tags.ITWEEN_EASETYPE, iTween.EaseType.easeInQuad, 
										Tags.ITWEEN_ONCOMPLETE, "CleanUp"));
	}
	
	/// <summary>
	/// iTween calls this by name through the oncomplete hash entry when the move ends, so the
	/// method name must match that string.
	/// </summary>
	private void CleanUp()
	{
		if(explorPrefab != null)
		{
			explorPrefab.transform.position = transform.position;
			explorPrefab.SetActiveRecursively(true);
		}
		cameraCtr.ShakeCamera();
		castle.BeInjuredNotShake(3);
	}
}

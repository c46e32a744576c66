using UnityEngine;

/// <summary>
/// One shot arrow. It flies along its facing until it leaves the field, and hits live enemies on
/// the way. FatalLv is the chance, in percent, that a hit is fatal and deals double damage;
/// PunctureLv is how many enemies one arrow passes through before it stops in the next one.
/// </summary>
public class Arrow : MonoBehaviour {
	public const int TYPE_NORMAL = 0;
	public const int TYPE_NORMAL_UP = 1;
	public const int TYPE_NORMAL_DOWN = 2;
	
	public int type = TYPE_NORMAL;
	public float damage;
	public float speed = 3f;
	
	private bool isShoot = false;
	private bool isDied = false;
	private int hits = 0;
	
	public void Shoot(){
		isShoot = true;
	}
	
	void Update () {
		if(!isShoot)
			return;
		transform.Translate(new Vector3(speed * Time.deltaTime, 0, 0), Space.Self);
		// Past the right point, or as far from the bow as the left point in any other direction.
		Vector3 pos = transform.position;
		if(pos.x > GameConstants.ArrowDestroyPoint_Right || pos.x < -GameConstants.ArrowDestroyPoint_Left
			|| Mathf.Abs(pos.y) > GameConstants.ArrowDestroyPoint_Left){
			Destroy(gameObject);
		}
	}
	
	void OnTriggerEnter(Collider other){
		if(!isShoot || isDied)
			return;
		if(!other.gameObject.CompareTag(Tags.TAG_ENEMY) && !other.gameObject.CompareTag(Tags.TAG_DRAGON))
			return;
		EnemyAI2d enemy = other.gameObject.GetComponent<EnemyAI2d>();
		if(enemy == null || enemy.IsDied())
			return;
		bool isFatal = Random.Range(0, 100) < GameConstants.FatalLv;
		enemy.BeInjured(isFatal ? damage * 2 : damage);
		// Only the middle arrow sounds its hit, so a volley is heard once.
		enemy.HitByArrow(isFatal, type == TYPE_NORMAL);
		enemy.RepelByArrow();
		hits++;
		if(hits > GameConstants.PunctureLv){
			// Destroy waits for the end of the frame, so the flag stops further hits until then.
			isDied = true;
			Destroy(gameObject);
		}
	}
}

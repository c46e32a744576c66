/*
 * Flies along its own x axis at 5 units per second, removes itself on leaving a fixed box, and on
 * its first matching trigger damages the target's EnemyAI2d, hitting Dragon-tagged objects when
 * isAttackSky is set and Enemy-tagged ones otherwise.
 */
using UnityEngine;

public class ArrowMan_Arrow : MonoBehaviour {
    public float damage;
	
    /// <summary>
    /// Destroy runs at frame end, so this flag stops further triggers that frame from dealing
    /// damage again.
    /// </summary>
    bool isDied;
    public bool isAttackSky = true;
    void Update () {

        
        transform.Translate(new Vector3(5 * Time.deltaTime, 0, 0),Space.Self);
	}
    private void LateUpdate()
    {
        // Allowed region is x in [-2, 2] and y in [-1.3, 1.5].
        if (transform.position.x > 2||transform.position.x<-2||transform.position.y<-1.3f||transform.position.y>1.5f) { 
            
            Destroy (gameObject);
            
        }
    }
    void OnTriggerEnter(Collider other)
    {
        if (isDied) {
            return;
        }
        if (isAttackSky)
        {
            if (other.gameObject.tag == "Dragon")
            {
                EnemyAI2d enemy = other.gameObject.GetComponent<EnemyAI2d>();
                enemy.BeInjured(damage);
                Destroy(gameObject);
                isDied = true;
            }

        }
        else {
            if (other.gameObject.tag == "Enemy")
            {
                EnemyAI2d enemy = other.gameObject.GetComponent<EnemyAI2d>();
                enemy.BeInjured(damage);
                Destroy(gameObject);
                isDied = true;
            }
        }


    }
}

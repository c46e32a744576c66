/*
 * Delays a legacy particle emitter by waiting seconds and lets it emit for duration seconds. After
 * that it either stops emission or destroys its object, and it can also destroy root, counting it
 * as a killed enemy.
 */
using UnityEngine;
using System.Collections;

public class ParticleTimer : MonoBehaviour{

    public float waiting = 0.0f;
    public float duration;
    public bool isDestroy;
    public GameObject root;
    public bool isEnemy = false;

    ParticleEmitter emitter;

    //初始化
    void Awake()
    {
        emitter = GetComponent<ParticleEmitter>();
        if (emitter != null)
        {
            // Emission is switched off here so nothing shows during the delay; waiting 0.5 with
            // duration 2 emits from 0.5 s to 2.5 s after Start.
            emitter.emit = false;
        }
    }
    // Use this for initialization
    void Start()
    {
        StartCoroutine(DoWaiting());
    }

    IEnumerator DoWaiting()
    {
        yield return new WaitForSeconds(waiting);

        if (emitter != null)
        {
            emitter.emit = true;
        }

        StartCoroutine(DoDestroy());
    }

    IEnumerator DoDestroy()
    {
        yield return new WaitForSeconds(duration);
        if (isDestroy == false)
        {
            if (emitter != null)
            {
                emitter.emit = false;
            }
        }
        else
        {
            Destroy(gameObject);
        }

        if (root != null)
        {
            if (isEnemy)
            {
                GameConstants.CurrtEnemyNum--;
                GameConstants.KillEnemyNum++;
            }
            Destroy(root);
        }
    }
}

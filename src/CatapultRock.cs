/*
 * Flies a catapult rock to a random point near the castle, damages the castle on arrival, then
 * removes itself. Awake picks a random arc height and target and starts a linear move of the whole
 * object lasting `time` seconds, which calls CleanUp when it ends. At the same time the `core`
 * child rises for half of `time` and falls for the other half, which draws the arc. CleanUp
 * applies damage, stops the particles, spawns the explosion and plays a sound, then DoWaiting
 * destroys the object after `explorTime`.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// catapult attack sequential effect.
/// </summary>

public class CatapultRock : MonoBehaviour
{
    public float time = 1.6f;  //time in the air
    public float offsetX_min = -2;
    public float offsetX_max = -1;
    public float offsetY_min = -0.67f;
    public float offsetY_max = 0.18f;
    public float height_min = 0.5f;
    public float height_max = 1.2f;
    /// <summary>
    /// Awake randomizes only x and y, so z always stays 0.486.
    /// </summary>
    private Vector3 targetPosition = new Vector3(-1.389f, -0.393f, 0.486f);
    private Castle castle;
    private float height;
    public GameObject core;
    public int damage;
    public ParticleEmitter rock;
    public ParticleEmitter tail1;
    public ParticleEmitter tail2;
    public GameObject explorPab;
    public float explorTime;
    private MusicManager musicManager;

    private void Awake()
	{		
        musicManager = GameObject.FindGameObjectWithTag("MM").GetComponent<MusicManager>();     
        castle = Camera.main.GetComponent<Castle>();
        // For example, with height 1 and time 1.6, the core rises 1 unit over 0.8 s and then drops
        // 1 unit over the next 0.8 s.
        height = Random.Range(height_min, height_max);
        targetPosition.x = Random.Range(offsetX_min, offsetX_max);
        targetPosition.y = Random.Range(offsetY_min, offsetY_max);
        // The falling tween is delayed by time/2, so it starts as the rising one ends and the core
        // finishes at its starting offset.
        iTween.MoveTo(this.gameObject, iTween.Hash(Tags.ITWEEN_POSITION, targetPosition,
                                                    Tags.ITWEEN_TIME, time, Tags.ITWEEN_EASETYPE,
                                                    iTween.EaseType.linear, Tags.ITWEEN_ONCOMPLETE,
                                                    "CleanUp"));           
	    //go up
        iTween.MoveBy(core, iTween.Hash(Tags.ITWEEN_Y, height, Tags.ITWEEN_SPACE, Space.World,
                                                    Tags.ITWEEN_TIME, time/2, Tags.ITWEEN_EASETYPE,
                                                    iTween.EaseType.easeOutQuad));
        //go down
        iTween.MoveBy(core, iTween.Hash(Tags.ITWEEN_Y, -height, Tags.ITWEEN_SPACE, Space.World,
                                                    Tags.ITWEEN_TIME, time/2, Tags.ITWEEN_DELAY, time / 2,
                                                    Tags.ITWEEN_EASETYPE, iTween.EaseType.easeInQuad));
	}

    /// <summary>
    /// destory itself after hit the castle.
    /// </summary>
    private void CleanUp()
    {
        castle.BeInjured(damage);

        //stop emit and destory itself
        if (rock != null)
        {
           // This destroys only the emitter component; without a rock emitter, the whole core
           // object is destroyed instead.
           Destroy(rock);            
        }
        else
        {
            Destroy(core);

        }
        if (tail1 != null)
        {
            // Turning emit off stops new particles, while existing ones live on during the wait.
            tail1.emit = false;
        }
        if (tail2 != null) { 
            tail2.emit = false;
        }

        //play explored effect
        if (explorPab != null)
        {
            Instantiate(explorPab, transform.position, Quaternion.identity);
        }

        musicManager.PlaySound(MusicManager.GAME_ATK_CASTLE_EXP,1f);
      
        //wait to destory . need this, bc the particles are still exist...
        StartCoroutine(DoWaiting());
    }

    private IEnumerator DoWaiting()
    {
        yield return new WaitForSeconds(explorTime);
        Destroy(this.gameObject);
    }
}

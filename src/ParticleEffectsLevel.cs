/*
 * Shows or hides this object's renderer once, in Awake: it is visible only when
 * GameConstants.ParticleLevel is at least level, so level 3 is hidden at setting 2, and later
 * setting changes don't affect it.
 */
using UnityEngine;


[AddComponentMenu("Particle Effects Level")]
public class ParticleEffectsLevel : MonoBehaviour {
    public int level;
    ParticleSystem particle;

    void Awake()
    {
	    particle = GetComponent<ParticleSystem>();
	    if (particle == null)
	    {
		    if (GameConstants.ParticleLevel >= level) {
			    gameObject.renderer.enabled = true;
		    } else {
			    gameObject.renderer.enabled = false;
		    }
	    }
	    else
	    {
		    if (GameConstants.ParticleLevel >= level) {
			    particle.renderer.enabled = true;
		    } else {
			    particle.renderer.enabled = false;
		    }
	    }
    }
}

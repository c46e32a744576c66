/*
 * Shows a two-sprite health bar when Show is called, then fades and hides it over about a hundred
 * frames. Start records the inner sprite's full width, which Update scales by the given fraction.
 */
using UnityEngine;

public class BloodBar : MonoBehaviour {
    public tk2dSprite outter;
    public tk2dSprite inner;
    bool isShow = false;
    float a = 0;
    float scaleX = 0;
    float per = 1;
    Color color = new Color (1, 1, 1, 1);
    Vector3 scale = new Vector3 (1, 1, 1);
    void Start (){
        // Full inner width; the fill is this times per, so 2 with per 0.5 gives 1.
        scaleX = inner.transform.localScale.x;
        outter.renderer.enabled = false;
        inner.renderer.enabled = false;
    }

    void Update (){
        if (isShow) {
            // Loses 0.01 alpha per frame, so a fade from 1 lasts about 100 frames.
            a -= 0.01f;
            if (a <= 0) {
                a = 0;
                isShow = false;
                outter.renderer.enabled = false;
                inner.renderer.enabled = false;
            }
            color.a = a;
            inner.color = color;
            outter.color = color;
            scale.x = scaleX * per;
            inner.transform.localScale = scale;
        }
    }

    public void Show (float percent){
        isShow = true;
        a = 1;
        per = percent;
        // A negative percent gives an empty bar.
        if (per < 0) {
            per = 0;
        }
        outter.renderer.enabled = true;
        inner.renderer.enabled = true;
    }
}

/*
 * Drives an NGUI panel's clip rectangle as a health, food or mana bar, chosen by one of three
 * flags. Awake caches the panel's starting clipRange as the full-bar shape. UpdateClipBar rebuilds
 * the clip from a value/maximum ratio and updates the label and warning effects. In mana mode,
 * Update regenerates mana over time and eases the shown amount toward it, feeding UpdateClipBar
 * each frame.
 */
using UnityEngine;

public class BarClipAnim : MonoBehaviour {

    public bool isBlood = false;
    public bool isFood = false;
    public bool isMagic = false;

    public int magic = 0;

    public UILabel label;
    public NguiColorAnim colorAnimSprite;

    public GameObject bloodWarningL;
    public GameObject bloodWarningR;
    public GameObject bloodWarningT;
    public GameObject bloodWarningB;

    int totalMagic = 0;

    float per;
    UIPanel panel;
    Vector4 src;
    Vector4 range;
    float time = 0f;

    public float currtMana = 0;
    float velocity = 0;

	// Use this for initialization
	void Awake () {
        panel = GetComponent<UIPanel>();
        src = panel.clipRange;
        range = src;

        if (isMagic)
        {
            // Maximum mana grows with level: ManaLv 2 gives 20*2+100 = 140, and mana starts full.
            magic = totalMagic = 20 * GameConstants.ManaLv + 100;
            currtMana = magic;
            UpdateLabel("" + totalMagic);
        }
	}

    public void UpdateClipBar(float value1, float value2)
    {
        per = value1 / value2;

        if (isBlood)
        {
            // Health keeps the clip size and shifts its centre down by the lost fraction of the
            // height: per 0.25 with height 200 moves it down 150 units.
            range.y = src.y - (1 - per) * src.w;
            panel.clipRange = range;

            UpdateLabel("" + value1);
            if (per < 0.3f)
            {
                colorAnimSprite.DoAnim();
                bloodWarningL.active = true;
                bloodWarningR.active = true;
                bloodWarningT.active = true;
                bloodWarningB.active = true;
            }
            else
            {
                colorAnimSprite.EnAnim();
                bloodWarningL.active = false;
                bloodWarningR.active = false;
                bloodWarningT.active = false;
                bloodWarningB.active = false;
            }
        }
        else if (isFood)
        {
            // Width shrinks to per of full while the centre moves left by half the lost width,
            // which pins the left edge: x 0, width 200, per 0.5 gives width 100 and centre -50, so
            // the left edge stays at -100.
            range.z = src.z * per;
            range.x = src.x - (1 - per) * src.z * 0.5f;
            panel.clipRange = range;

            UpdateLabel("" + (int)value1);
            if (per < 1)
            {
                colorAnimSprite.DoAnim();
            }
            else
            {
                colorAnimSprite.EnAnim();
            }
        }
        else if (isMagic)
        {
            range.z = src.z * per;
            range.x = src.x - (1 - per) * src.z * 0.5f;
            panel.clipRange = range;

            UpdateLabel("" + (int)value1);
            if (per < 1)
            {
                colorAnimSprite.DoAnim();
            }
            else
            {
                colorAnimSprite.EnAnim();
            }
        }
    }

    public void UpdateLabel(string value1)
    {
        label.text = value1;
    }

    public bool IsManaFull()
    {
        return magic == totalMagic;
    }

    public void AddMana()
    {
        // Starting the displayed value from the old amount lets Update animate the refill; with a
        // maximum of 140 the gain is (int)(140*0.4) = 56, capped at the maximum.
        currtMana = magic;
        magic += (int)(totalMagic * 0.4f);
        if (magic > totalMagic)
        {
            magic = totalMagic;
        }
    }

    void Update()
    {
        if (isMagic)
        {
            if (magic < totalMagic)
            {
                time += Time.deltaTime;
                if (time > 1.5f)
                {
                    time = 0f;
                    magic ++;
                }
            }

            if (currtMana != magic)
            {
                currtMana = Mathf.SmoothDamp(currtMana, magic, ref velocity, 0.3f);

                // SmoothDamp only approaches its target, so once the shown value is within one
                // unit below it, it snaps to the exact value and the bar stops updating.
                if (currtMana > magic - 1 && currtMana < magic)
                {
                    currtMana = magic;
                }
                UpdateClipBar(currtMana, totalMagic);
            }
        }
    }
}

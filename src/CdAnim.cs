/*
 * Plays a two-half sweep cooldown for one of three magic slots, picked by type. Start sets the
 * unlock state and icon from GameConstants levels, then starts the sweep. Step1, Step2 and Step3
 * run in order through iTween completion callbacks on this object, each half taking time/2.
 * isCoolDown stays false until Step3 finishes.
 */
using UnityEngine;

public class CdAnim : MonoBehaviour {
    public int type;
    public GameObject L1;
    public GameObject R2;
    public UISprite R3;
    public float time;
    public bool isCoolDown = false;
    public CoinGemEmitter emitter;
    public GameObject locked;

    bool isUnlocked = false;
    public UISprite icon;

    MusicManager musicManager;

	void Start () {
        musicManager = GameObject.FindGameObjectWithTag("MM").GetComponent<MusicManager>();
        SetEnable();

        StartCD();
	}

    public void StartCD()
    {
        // A locked slot never starts the sweep, so isCoolDown keeps its current value.
        if (isUnlocked) Step1();
    }
    void Step1()
    {
        isCoolDown = false;
        L1.transform.GetChild(0).gameObject.active = true;
        R2.transform.GetChild(0).gameObject.active = true;
        iTween.RotateTo(R2, iTween.Hash(
            Tags.ITWEEN_TIME, time / 2,
            Tags.ITWEEN_ROTATION, new Vector3(0, 0, -180),
            Tags.ITWEEN_EASETYPE, iTween.EaseType.linear,
            Tags.ITWEEN_ONCOMPLETE_TARGET, gameObject,
            Tags.ITWEEN_ONCOMPLETE, "Step2"
            ));
    }

    void Step2()
    {
        // Raising R3's depth for the second half changes its NGUI draw order while L1 turns; Step3
        // sets it back to 16.
        R3.depth = 20;
        iTween.RotateTo(L1, iTween.Hash(
            Tags.ITWEEN_TIME, time / 2,
            Tags.ITWEEN_ROTATION, new Vector3(0, 0, -180),
            Tags.ITWEEN_EASETYPE, iTween.EaseType.linear,
            Tags.ITWEEN_ONCOMPLETE_TARGET, gameObject,
            Tags.ITWEEN_ONCOMPLETE, "Step3"
            ));
    }

    void Step3()
    {
        R3.depth = 16;
        L1.transform.GetChild(0).gameObject.active = false;
        R2.transform.GetChild(0).gameObject.active = false;
        // Angles are reset so the next StartCD rotates both halves from zero again.
        L1.transform.eulerAngles = new Vector3(0, 0, 0);
        R2.transform.eulerAngles = new Vector3(0, 0, 0);
        isCoolDown = true;
        emitter.DoEmit();

        musicManager.PlaySound(MusicManager.GAME_MAGIC_COOL);
    }

    void SetEnable()
    {
        // Slot 1 is always unlocked, while slots 2 and 3 unlock once their damage level is not
        // zero; any other type stays locked. Each upgraded icon appears at level 1 or more.
        if (type == 1)
        {
            isUnlocked = true;
            if (GameConstants.FireLv >= 1)
            {
                icon.spriteName = "ui_magic_1fire";
            }
        }
        else if (type == 2)
        {
            if (GameConstants.IceDmgLv == 0)
            {
                locked.active = true;
                isUnlocked = false;
            }
            else
            {
                locked.active = false;
                isUnlocked = true;
                if (GameConstants.IceLv >= 1)
                {
                    icon.spriteName = "ui_magic_1ice";
                }
            }
        }
        else if (type == 3)
        {
            if (GameConstants.LightDmgLv == 0)
            {
                locked.active = true;
                isUnlocked = false;
            }
            else
            {
                locked.active = false;
                isUnlocked = true;
                if (GameConstants.LightLv >= 1)
                {
                    icon.spriteName = "ui_magic_1thunder";
                }
            }
        }
    }
}

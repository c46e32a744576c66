/*
 * Runs the end-of-stage results screen. A caller stores the round's results through the static
 * SetData before this scene's Start reads them. Start fills the labels and picks the win or lose
 * titles, then ScoreAndBonus grades the run, pays coins and gems and saves progress. OnEnable
 * starts an iTween chain from Step2 through Step5, each step begun by the previous tween's
 * completion, which ends by making the screen tappable. TapToContinue then either shows the unlock
 * arrow or closes the loading door.
 */
using UnityEngine;
using System.Collections;

public class EndPageCtr : MonoBehaviour {

    public GameObject TitleWin;
    public GameObject TitleLose;
    public GameObject stageBar;
    public UILabel stageLabel;
    public GameObject lifeBar;
    public UILabel lifeLabel;
    public GameObject killsBar;
    public UILabel killLabel;
    public GameObject timeBar;
    public UILabel timeLabel;
    public GameObject ScoreS;
    public GameObject ScoreA;
    public GameObject ScoreB;
    public GameObject ScoreC;
    public GameObject ScoreD;
    public GameObject bonusCoin;
    public GameObject particleCoin;
    public UILabel coinLabel;
    public GameObject bonusGem;
    public UILabel gemLabel;

    public GameObject bonusGemBg;
    public GameObject tapToContinue;
    public ParticleEmitter smokeEmit;
    public LoadingDoorCtr loadingDoor;

    GameObject scoreTexs;
    bool isClickable = false;
    MusicManager musicManager;
    int bonus_Coin = 0;
    int bonus_Gem = 0;

    public GameObject UnlockArrowPrefab;

    /// <summary>
    /// Counts consecutive failed rounds: SetData increments it on a loss and resets it to zero on a
    /// win.
    /// </summary>
    public static int FailCount = 0;

    /// <summary>
    /// These statics carry one round's results across a scene load, so they hold whatever SetData
    /// last wrote.
    /// </summary>
    static int stage = 0;
    static int kills = 0;
    static int life = 0;
    static string time;
    public static bool isWin = false;
    static bool isBossStage = false;
    bool once = false;

    void Awake()
    {
        Time.timeScale = 1;
    }

	void Start () {
        
        musicManager = GameObject.FindGameObjectWithTag("MM").GetComponent<MusicManager>();
        musicManager.audio.Stop();

        stageLabel.text = "" + stage;
        lifeLabel.text = "" + life + "%";
        killLabel.text = "" + kills;
        timeLabel.text = time;

        if (isWin)
        {
            musicManager.PlaySound(MusicManager.SOUND_END_WIN);

            TitleWin.SetActiveRecursively(true);
            TitleLose.SetActiveRecursively(false);
            bonusGemBg.SetActiveRecursively(true);
        }
        else
        {
            TitleWin.SetActiveRecursively(false);
            TitleLose.SetActiveRecursively(true);
            bonusGemBg.SetActiveRecursively(false);
        }

        ScoreAndBonus();
	}

    private void ScoreAndBonus()
    {
        float baseCoin;
        // Base coins rise faster up to stage 180: stage 10 gives 200+180 = 380, and stage 200
        // gives 3000+800 = 3800.
        if (GameConstants.Stage <= 180)
        {
            baseCoin = 200 + GameConstants.Stage * 18;
        }
        else
        {
            baseCoin = 3000 + GameConstants.Stage * 4;
        }
        if (isWin)
        {
            // Grades by remaining life: 100 is S at 1.5x, 80-99 is A at 0.8x, 50-79 is B at 0.6x,
            // and anything lower is C at 0.4x. Stage 10 with life 90 pays (int)(380*0.8) = 304.
            if (life == 100)
            {
                scoreTexs = ScoreS;
                baseCoin *= 1.5f;
            }
            else if (life >= 80)
            {
                scoreTexs = ScoreA;
                baseCoin *= 0.8f;
            }
            else if (life >= 50)
            {
                scoreTexs = ScoreB;
                baseCoin *= 0.6f;
            }
            else
            {
                scoreTexs = ScoreC;
                baseCoin *= 0.4f;
            }

            bonus_Coin = (int)baseCoin;

            if (GameConstants.Stage % 5 == 0)
            {
                // Every fifth stage pays 3 to 5 gems, since the int upper bound of Random.Range is
                // exclusive.
                bonus_Gem = Random.Range(3, 6);
            }
            else
            {
                bonus_Gem = 2;
            }

            // Incremented after the reward is computed, so later checks on this screen, such as
            // the unlock list in TapToContinue, see the next stage number.
            GameConstants.Stage++;
            GameConstants.stageThisSession++;
            if (DailyTaskManager.isTask1_Complete_Stage()) DailyTaskManager.task1Counter++;

        }
        else
        {
            scoreTexs = ScoreD;
            // A loss pays two coins per kill and no gems, since bonus_Gem is only set on a win.
            bonus_Coin = kills*2;
            DataAnalysis.GameFailed();
        }

        if (isBossStage)
        {
            // Boss stages quadruple coins and double gems, applied after the grade or loss rule.
            bonus_Coin *= 4;
            bonus_Gem *= 2;
        }
        coinLabel.text = "" + bonus_Coin;
        gemLabel.text = "" + bonus_Gem;
        GameConstants.AddCoin(bonus_Coin);
        GameConstants.AddGem(bonus_Gem);
        GameConstants.SaveStageMoney();

        // An S grade counts toward the daily task when isTask1_Get_3s returns true; progress is
        // saved either way.
        if (scoreTexs == ScoreS)
        {
            if (DailyTaskManager.isTask1_Get_3s())
            {
                DailyTaskManager.task1Counter++;
            }
        }
        DailyTaskManager.SaveTaskProgress();
    }

    public static void SetData(int currtStage, int totalKills, float currtLife, float costTime, bool isBoss)
    {
        isWin = true;
        stage = currtStage;
        kills = totalKills;
        // A life of exactly zero marks the round lost; any other value counts as a win.
        if (currtLife == 0)
        {
            isWin = false;
            FailCount++;
        }
        else
        {
            EndPageCtr.FailCount = 0;
        }
        // currtLife is scaled by 100 and truncated, so 0.856 becomes 85.
        life = (int)(currtLife * 100);
        // Time is formatted as minutes'seconds''hundredths: 125.37 seconds becomes 2'5''37, with
        // seconds not zero-padded.
        int min = (int)costTime / 60;
        int sec = (int)costTime % 60;
        string mSec = ((costTime - (int)costTime) * 100).ToString("0");
        time = min + "'" + sec + "''" + mSec;
        isBossStage = isBoss;
    }
	
    void OnEnable()
    {
        isClickable = false;
        // Scales in from 3x over 0.6 s. With no completion target given, Step2 is called on this
        // object, which is the one being tweened. Start has run by then, so musicManager is set
        // for the slide sounds.
        iTween.ScaleFrom(gameObject, iTween.Hash(
            Tags.ITWEEN_SCALE, new Vector3(3, 3, 0),
            Tags.ITWEEN_TIME, 0.6,
            Tags.ITWEEN_ONCOMPLETE, "Step2"
            ));
    }

    void Step2()
    {
        stageBar.SetActiveRecursively(true);
        lifeBar.SetActiveRecursively(true);
        killsBar.SetActiveRecursively(true);
        timeBar.SetActiveRecursively(true);

        // The four bars slide in from x -8, staggered 0.1 s apart, and each plays the slide sound
        // as it starts; only the last one continues the chain to Step3.
        iTween.MoveFrom(stageBar, iTween.Hash(
            Tags.ITWEEN_X, -8,
            Tags.ITWEEN_DELAY, 0.1,
            Tags.ITWEEN_ONSTART, "SlideStart",
            Tags.ITWEEN_ONSTART_TARGET, gameObject
            ));
        iTween.MoveFrom(killsBar, iTween.Hash(
            Tags.ITWEEN_X, -8,
            Tags.ITWEEN_DELAY, 0.2,
            Tags.ITWEEN_ONSTART, "SlideStart",
            Tags.ITWEEN_ONSTART_TARGET, gameObject
            ));
        iTween.MoveFrom(lifeBar, iTween.Hash(
            Tags.ITWEEN_X, -8,
            Tags.ITWEEN_DELAY, 0.3,
            Tags.ITWEEN_ONSTART, "SlideStart",
            Tags.ITWEEN_ONSTART_TARGET, gameObject
            ));
        iTween.MoveFrom(timeBar, iTween.Hash(
            Tags.ITWEEN_X, -8,
            Tags.ITWEEN_DELAY, 0.4,
            Tags.ITWEEN_ONCOMPLETE, "Step3",
            Tags.ITWEEN_ONCOMPLETE_TARGET, gameObject,
            Tags.ITWEEN_ONSTART, "SlideStart",
            Tags.ITWEEN_ONSTART_TARGET, gameObject
            ));
    }

    void SlideStart()
    {
        musicManager.PlaySound(MusicManager.SOUND_END_SLIDE);
    }
    void BonusStart()
    {
        musicManager.PlaySound(MusicManager.SOUND_END_BONUS);
    }

    void Step3()
    {
        musicManager.PlaySound(MusicManager.SOUND_END_STAMP);
        smokeEmit.emit = true;
        scoreTexs.SetActiveRecursively(true);
        // Stamps the grade in from a large scale with an elastic ease, then moves on to Step4.
        iTween.ScaleFrom(scoreTexs, iTween.Hash(
            Tags.ITWEEN_SCALE, new Vector3(295, 359, 0),
            Tags.ITWEEN_TIME, 0.6,
            Tags.ITWEEN_EASETYPE, iTween.EaseType.easeOutElastic,
            Tags.ITWEEN_ONCOMPLETE, "Step4",
            Tags.ITWEEN_ONCOMPLETE_TARGET, gameObject
            )
        );
    }

    void Step4()
    {
        musicManager.PlaySound(MusicManager.SOUND_END_COIN);

        bonusCoin.SetActiveRecursively(true);
        // With no coin reward, the coin particles are hidden.
        if (bonus_Coin == 0) particleCoin.SetActiveRecursively(false);
        // On a win, the gem reward pops in 0.3 s after the coins and its tween leads to Step5; on
        // a loss, only the coin tween leads there.
        if (isWin)
        {
            iTween.ScaleFrom(bonusCoin, iTween.Hash(
                Tags.ITWEEN_SCALE, new Vector3(0, 0, 0),
                Tags.ITWEEN_TIME, 0.6,
                Tags.ITWEEN_DELAY, 0.1,
                Tags.ITWEEN_EASETYPE, iTween.EaseType.easeOutElastic,
                Tags.ITWEEN_ONSTART, "BonusStart",
                Tags.ITWEEN_ONSTART_TARGET, gameObject
                ));
            
            bonusGem.SetActiveRecursively(true);
            iTween.ScaleFrom(bonusGem, iTween.Hash(
                Tags.ITWEEN_SCALE, new Vector3(0, 0, 0),
                Tags.ITWEEN_TIME, 0.6,
                Tags.ITWEEN_DELAY, 0.4,
                Tags.ITWEEN_EASETYPE, iTween.EaseType.easeOutElastic,
                Tags.ITWEEN_ONCOMPLETE, "Step5",
                Tags.ITWEEN_ONCOMPLETE_TARGET, gameObject,
                Tags.ITWEEN_ONSTART, "BonusStart",
                Tags.ITWEEN_ONSTART_TARGET, gameObject
                ));
        }
        else
        {
            iTween.ScaleFrom(bonusCoin, iTween.Hash(
                Tags.ITWEEN_SCALE, new Vector3(0, 0, 0),
                Tags.ITWEEN_TIME, 0.6,
                Tags.ITWEEN_DELAY, 0.1,
                Tags.ITWEEN_EASETYPE, iTween.EaseType.easeOutElastic,
                Tags.ITWEEN_ONCOMPLETE, "Step5",
                Tags.ITWEEN_ONCOMPLETE_TARGET, gameObject,
                Tags.ITWEEN_ONSTART, "BonusStart",
                Tags.ITWEEN_ONSTART_TARGET, gameObject
                ));
        }
    }

    void Step5()
    {
        
        tapToContinue.SetActiveRecursively(true);
        isClickable = true;
    }
    void TapToContinue()
    {
        if (isClickable)
        {
            // Cleared before any branch, so repeated taps during the door close or the arrow delay
            // are ignored until clicking is re-enabled.
            isClickable = false;
            // A second tap after an unlock arrow only closes the door.
            if (once)
            {
                if (loadingDoor != null)
                    loadingDoor.DoClose();
                return;
            }

            if (isWin)
            {
                
                // Stage was already advanced in ScoreAndBonus, so this compares the next stage
                // number. The first match shows the arrow, flags the skill screen to jump to
                // weapons, and re-enables tapping after two seconds.
                foreach (int stageNum in UnlockArrowCtr.stageList)
                {
                    if (GameConstants.Stage == stageNum)
                    {
                        Instantiate(UnlockArrowPrefab);
                        once = true;
                        SkillUICtr.JumpToWeapon = true;
                        StartCoroutine(Delay());
                        return;
                    }
                }

                // This shows an ad on every tenth stage cleared this session, counted by
                // stageThisSession in ScoreAndBonus.
                if (GameConstants.stageThisSession % 10 == 0 && GameConstants.isAdFree == 0 && GameConstants.hasShowedVungleThisSession <= 2 && Heyzap.HZIncentivizedAd.IsAvailable())
                {
                    Heyzap.HZIncentivizedAd.Show();
                }
                
                
            }
            
            // Losses, and wins with no unlock arrow, close the loading door if one is assigned.
            if (loadingDoor != null)
                loadingDoor.DoClose();
            
        }
        
    }

    IEnumerator Delay()
    {
        yield return new WaitForSeconds(2f);
        isClickable = true;
    }

    void OnDestroy()
    {
        // Writes pending PlayerPrefs changes to disk as the screen is destroyed.
        PlayerPrefs.Save();
    }
}

/*
 * Plays sound effects and background music through this object's AudioSource. Clips are picked by
 * integer index into the clips array, or two background tracks are loaded from Resources by path.
 * Effect methods play only when GameConstants.EffectSoundOn is 1, and background methods only when
 * GameConstants.BgSoundOn is 1. The static ints name indexes into clips, but their groups reuse
 * the same values, so an index names a clip only relative to the array this instance was given.
 */
using UnityEngine;

public class MusicManager : MonoBehaviour
{
	/// <summary>
	/// When set, Awake keeps this object and its AudioSource alive across scene loads.
	/// </summary>
	public bool dontDestroyOnLoad;
	public AudioClip doorOpen;
	public AudioClip doorClose;
	public AudioClip[] clips;
	
	// 基本背景音乐存储位置
	public static int SOUND_MAIN_EFFECT1 = 1;
	public static int SOUND_MAIN_EFFECT2 = 2;
	public static int SOUND_MAIN_BG = 3;
	
	// 升级界面背景音乐存储位置  
	public static int SOUND_SKILL_TAB_CLICK = 0;
	public static int SOUND_SKILL_CLICK = 1;
	public static int SOUND_SKILL_UPGRADE = 2;
	public static int SOUND_SKILL_EQUIP = 3;
	public static int SOUND_SKILL_REWARD = 4;
	
	// 游戏界面背景音乐存储位置  
	public static int GAME_BOW_SHOOT = 0;
	public static int GAME_MAGIC_TAIL = 1;
	public static int GAME_FIRE_EXP = 2;
	public static int GAME_ICE_EXP = 3;
	public static int GAME_LIGHT_EXP = 4;
	public static int GAME_SOD_HORN = 5;
	public static int GAME_SOD_ARROW = 6;
	public static int GAME_SOD_ATK1 = 7;
	public static int GAME_SOD_ATK2 = 8;
	public static int GAME_SOD_DIE1 = 9;
	public static int GAME_SOD_DIE2 = 10;
	public static int GAME_SOD_DIE3 = 11;
	public static int GAME_SOD_DIE4 = 12;
	public static int GAME_ATK_CASTLE = 13;
	public static int GAME_ATK_CASTLE_EXP = 14;
	public static int GAME_DIE_BGL = 15;
	public static int GAME_DIE_CATAPULT = 16;
	public static int GAME_DIE_DOG = 17;
	public static int GAME_DIE_DRAGON = 18;
	public static int GAME_DIE_DUYAN = 19;
	public static int GAME_DIE_NAJA = 20;
	public static int GAME_DIE_RM = 21;
	public static int GAME_DIE_YUREN = 22;
	public static int GAME_BOW_HIT = 23;
	public static int GAME_WARNING = 24;
	public static int GAME_BOSS_ATK = 25;
	public static int GAME_BOSS_DIE = 26;
	public static int GAME_BOSS_EARTH = 27;
	public static int GAME_BOSS_MAGIC = 28;
	public static int GAME_BOSS_ROAR = 29;
	public static int GAME_BOSS_WALK = 30;
	public static int GAME_SOD_COOL = 31;
	public static int GAME_FAIL = 32;
	public static int GAME_WAVESTART = 33;
	
	// 游戏结束背景
	public static int SOUND_END_SLIDE = 34;
	public static int SOUND_END_STAMP = 35;
	public static int SOUND_END_BONUS = 36;
	public static int SOUND_END_COIN = 37;
	public static int SOUND_END_WIN = 38;
	public static int SOUND_END_NEW_WEAPON = 39;
	//点击
	public static int SOUND_MAIN_CLICK = 0;
	
	//魔能充满
	public static int GAME_MAGIC_COOL = 40;
	//boss死亡
	public static int GAME_BOSS_DIE_2 = 41;
		
	void Awake ()
	{
		if (dontDestroyOnLoad) {
			DontDestroyOnLoad (gameObject);
		}
	}
	
	public void Play ()
	{
		this.audio.Play ();
	}
	
	/// <summary>
	/// PlayOneShot sounds over whatever is playing and leaves audio.clip untouched. clipId must lie
	/// inside clips, or the indexing throws; for example, 42 fails with 42 clips.
	/// </summary>
	public void PlaySound (int clipId, float volume = 1f)
	{
		if (GameConstants.EffectSoundOn == 1) {
			this.audio.PlayOneShot (clips [clipId], volume);
		}
	}
	
	public void PlayBG (int clipId)
	{
		// The clip is assigned even when background sound is off, so a later call to Play() starts
		// this track.
		this.audio.clip = clips [clipId];
		if (GameConstants.BgSoundOn == 1) {
			this.audio.Play ();
		}
	}
	
	public void Pause ()
	{
		this.audio.Pause ();
	}
	
	public void PlayGameBg ()
	{
		// The clip is loaded from Resources on every call. A missing path yields null, and then
		// nothing plays.
		this.audio.clip = (AudioClip)Resources.Load ("Audios/GAME_BG", typeof(AudioClip));
		if (GameConstants.BgSoundOn == 1) {
			this.audio.Play ();
		}
	}
	
	public void PlayGameBgBoss ()
	{
		this.audio.clip = (AudioClip)Resources.Load ("Audios/BOSS_BG", typeof(AudioClip));
		if (GameConstants.BgSoundOn == 1) {
			this.audio.Play ();
		}
	}
	
	public void PlayDoorOpen ()
	{
		if (GameConstants.EffectSoundOn == 1) {
			// Door sounds come from their own fields rather than from clips, and play at half
			// volume.
			this.audio.PlayOneShot (doorOpen, 0.5f);
		}
	}
	
	public void PlayDoorClose ()
	{
		if (GameConstants.EffectSoundOn == 1) {
			this.audio.PlayOneShot (doorClose, 0.5f);
		}
	}
}

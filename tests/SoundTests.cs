/*
 * Drives the music manager directly or through whole battles and checks which clips it picks and
 * plays. Two GameConstants flags gate the output: EffectSoundOn for effects and door sounds, and
 * BgSoundOn for background music. A background clip is still assigned while BgSoundOn is off.
 * Played records sound names in the order they play, so the tests compare it with exact sequences.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Job 21: the music manager's effects, background music, door sounds and lifetime.</summary>
public class SoundTests : GameTest
{
	static MusicManager Music() => Scenes.Music("MusicManager", false).GetComponent<MusicManager>();

	[Fact]
	public void A_battle_plays_the_game_music_and_the_final_boss_stage_the_boss_music()
	{
		Battle(3);
		// The music manager is found by its "MM" tag. Battle 3 expects the game track, and battle
		// 25 switches the same source to the boss track.
		AudioSource audio = GameObject.FindGameObjectWithTag("MM").GetComponent<AudioSource>();
		Assert.Equal("GAME_BG", audio.clip.name);
		Assert.True(audio.isPlaying);
		Battle(25);
		Assert.Equal("BOSS_BG", audio.clip.name);
		Assert.True(audio.isPlaying);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void Effects_and_door_sounds_play_only_while_effect_sound_is_on()
	{
		MusicManager music = Music();
		GameConstants.EffectSoundOn = 0;
		GameConstants.BgSoundOn = 1;
		music.PlaySound(MusicManager.GAME_WARNING);
		music.PlayDoorOpen();
		music.PlayDoorClose();
		Assert.Empty(Played);
		GameConstants.EffectSoundOn = 1;
		GameConstants.BgSoundOn = 0;
		music.PlaySound(MusicManager.GAME_WARNING);
		music.PlayDoorOpen();
		music.PlayDoorClose();
		Assert.Equal(new[] { "sound24", "doorOpen", "doorClose" }, Played);
	}

	[Fact]
	public void Background_music_is_set_but_plays_only_while_background_sound_is_on()
	{
		MusicManager music = Music();
		GameConstants.EffectSoundOn = 1;
		GameConstants.BgSoundOn = 0;
		music.PlayBG(MusicManager.SOUND_MAIN_BG);
		Assert.Equal("sound3", music.audio.clip.name);
		music.PlayGameBg();
		Assert.Equal("GAME_BG", music.audio.clip.name);
		music.PlayGameBgBoss();
		Assert.Equal("BOSS_BG", music.audio.clip.name);
		// With background sound off, all three calls still change the clip, but nothing plays and
		// nothing is recorded.
		Assert.False(music.audio.isPlaying);
		Assert.Empty(Played);
		GameConstants.BgSoundOn = 1;
		music.PlayBG(MusicManager.SOUND_MAIN_BG);
		music.PlayGameBg();
		music.PlayGameBgBoss();
		Assert.True(music.audio.isPlaying);
		Assert.Equal(new[] { "sound3", "GAME_BG", "BOSS_BG" }, Played);
	}

	[Fact]
	public void Only_a_manager_marked_to_stay_outlives_a_scene_load()
	{
		Seed();
		EngineHost.LoadScene("MainMenuUI");
		GameObject menu = GameObject.FindGameObjectWithTag("MM");
		Battle(3);
		GameObject game = GameObject.FindGameObjectWithTag("MM");
		// This uses == rather than Assert.Null because a destroyed Unity object equals null only
		// through Unity's overloaded operator. The menu's manager is gone, while the battle's
		// clone survives the next scene load.
		Assert.True(menu == null);
		Assert.Equal("MusicManagerGame(Clone)", game.name);
		EngineHost.LoadScene("GameOverUI");
		Assert.True(game != null);
		Assert.Single(FindAll<MusicManager>());
	}
}

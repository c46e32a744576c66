/*
 * Loads the boot scene on empty and on saved prefs and checks the values GameConstants seeds,
 * saves and reads back. This covers the encoded coin and gem prefs and the debug editor that
 * writes them. Saved state is checked across EngineHost.ReloadPrefs, mostly after the in-memory
 * SkillItems and WeaponItems are cleared, so only the saved copy can supply a value.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>Jobs 1 and 2: the boot scene and the progress and currency store.</summary>
public class BootAndDataTests : GameTest
{
	[Fact]
	public void Boot_seeds_a_first_run_loads_the_menu_and_ends_its_wait_by_five_seconds()
	{
		var log = new StringWriter();
		// Console output is captured so the boot's "network load finish" line can be waited on.
		Console.SetOut(log);
		EngineHost.LogToConsole = true;
		try
		{
			EngineHost.LoadScene("FirstLoad");
			Assert.Equal(0, GameConstants.Stage);
			Assert.Equal(1500, GameConstants.GetCoin());
			Assert.Equal(8, GameConstants.GetGem());
			Assert.Equal(1, (int)GameConstants.SkillItems[15]);
			Assert.Equal(1, GameConstants.EffectSoundOn);
			Assert.Equal(1, GameConstants.BgSoundOn);
			Assert.Equal(1, GameConstants.isAutoShoot);
			Assert.True(RunUntil(() => Application.loadedLevelName == "MainMenuUI", 1));
			Assert.True(RunUntil(() => log.ToString().Contains("network load finish"), 5));
			Assert.False(GameConstants.isDiscount);
			// Discount stays off until the ad setting's cutoff becomes "1", and one frame later
			// the flag is on.
			Lantevan.Transport.FTAdSetting.cutoff = "1";
			Run(Frame);
			Assert.True(GameConstants.isDiscount);
		}
		finally
		{
			// A fresh auto-flushing writer on standard output replaces the capture, so later tests
			// no longer write into this buffer.
			Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
		}
	}

	[Fact]
	public void A_later_boot_reads_the_saved_values()
	{
		EngineHost.LoadScene("FirstLoad");
		GameConstants.Stage = 7;
		// The 1500 seeded coins minus 500 are saved as 1000.
		GameConstants.AddCoin(-500);
		GameConstants.SaveStageMoney();
		GameConstants.WeaponItems[3] = 2;
		GameConstants.SaveWpData(3);
		GameConstants.CurrtWeaponID = 3;
		GameConstants.SaveCurtWp();
		GameConstants.isAutoShoot = 0;
		GameConstants.SaveAutoShoot();

		GameConstants.SkillItems.Clear();
		GameConstants.WeaponItems.Clear();
		EngineHost.ReloadPrefs();
		EngineHost.LoadScene("FirstLoad");
		Assert.False(GameConstants.isFirstInit);
		Assert.Equal(7, GameConstants.Stage);
		Assert.Equal(1000, GameConstants.GetCoin());
		Assert.Equal(2, (int)GameConstants.WeaponItems[3]);
		Assert.Equal(3, GameConstants.CurrtWeaponID);
		Assert.Equal(0, GameConstants.isAutoShoot);
	}

	[Fact]
	public void Coins_and_gems_keep_their_encoding_across_a_prefs_reload()
	{
		Seed();
		GameConstants.AddCoin(10);
		GameConstants.SaveCoin();
		GameConstants.AddGem(-3);
		GameConstants.SaveGem();
		EngineHost.ReloadPrefs();
		// The stored prefs differ from the plain 1510 coins and 5 gems, and a fresh Seed reads
		// them back as those amounts.
		Assert.Equal(3023, PlayerPrefs.GetInt("Bak1"));
		Assert.Equal(13, PlayerPrefs.GetInt("Bak2"));
		GameConstants.SkillItems.Clear();
		GameConstants.WeaponItems.Clear();
		Seed();
		Assert.Equal(1510, GameConstants.GetCoin());
		Assert.Equal(5, GameConstants.GetGem());
	}

	[Fact]
	public void GetCurrtData_takes_the_story_preset_at_stage_0_the_saved_levels_later_and_nothing_unloaded()
	{
		GameConstants.StrengthLv = 9;
		// Nothing is loaded yet, so StrengthLv keeps its 9.
		GameConstants.GetCurrtData();
		Assert.Equal(9, GameConstants.StrengthLv);

		Seed();
		GameConstants.GetCurrtData();
		Assert.Equal(20, GameConstants.AgilityLv);
		Assert.Equal(3, GameConstants.FireLv);

		// From stage 4 on, the saved levels replace the story preset, so Agility becomes the saved
		// 6 and FireLv drops to 0.
		GameConstants.Stage = 4;
		GameConstants.SkillItems[1] = 6;
		GameConstants.SaveData(1);
		GameConstants.GetCurrtData();
		Assert.Equal(6, GameConstants.AgilityLv);
		Assert.Equal(1, GameConstants.FireDmgLv);
		Assert.Equal(0, GameConstants.FireLv);
		EngineHost.ReloadPrefs();
		Assert.Equal(6, PlayerPrefs.GetInt("Agility"));
	}

	[Fact]
	public void The_debug_editor_saves_typed_values_and_its_reset_seeds_again()
	{
		Seed();
		// Typing and clicks are queued by rectangle and take effect when DebugGUI runs. The coin
		// field yields 1234567 from the nine typed digits.
		EngineHost.TypeGUI(new Rect(250, 120, 100, 20), "123456789");
		EngineHost.ClickGUI(new Rect(360, 120, 50, 20));
		EngineHost.TypeGUI(new Rect(250, 80, 100, 20), "12");
		EngineHost.ClickGUI(new Rect(360, 80, 50, 20));
		GameConstants.DebugGUI();
		Assert.Equal(1234567, GameConstants.GetCoin());
		Assert.Equal(2469137, PlayerPrefs.GetInt("Bak1"));
		Assert.Equal(12, PlayerPrefs.GetInt("Stage"));

		// The reset button clears the skills and their prefs, so the next Seed runs as a first
		// start.
		EngineHost.ClickGUI(new Rect(100, 80, 50, 50));
		GameConstants.DebugGUI();
		Assert.Empty(GameConstants.SkillItems);
		Assert.Equal(0, PlayerPrefs.GetInt("Fire Ball"));
		Seed();
		Assert.True(GameConstants.isFirstInit);
		Assert.Equal(1500, GameConstants.GetCoin());

		// Saving an empty field makes DebugGUI throw FormatException.
		EngineHost.TypeGUI(new Rect(250, 160, 100, 20), "");
		EngineHost.ClickGUI(new Rect(360, 160, 50, 20));
		Assert.Throws<FormatException>(() => GameConstants.DebugGUI());
	}
}

/*
 * Checks particle quality handling: the popup that reads and saves ParticleLevel, effects hidden
 * when their level is above the chosen one, and ParticleTimer's delayed emit and removal. Popup
 * builds a bare quality popup object, and Timer builds a smoke emitter whose timer removes a given
 * root object. Timing tests step the engine in chunks that fall on either side of each threshold.
 * The mapping expected in both directions is Fastest, Simple, Good and Fantastic for levels 1 to
 * 4.
 */
using UnityEngine;
using Xunit;

/// <summary>Job 19: the particle quality popup, effects hidden above it, and timed effects.</summary>
public class ParticleTests : GameTest
{
	static UIPopupList Popup()
	{
		GameObject go = Scenes.Obj("ParticleQuality");
		// UIPopupList is added before ParticleEffectsSelection, so the popup already exists when
		// the selection component is added.
		UIPopupList popup = go.AddComponent<UIPopupList>();
		go.AddComponent<ParticleEffectsSelection>();
		return popup;
	}

	static ParticleTimer Timer(GameObject root, bool isEnemy)
	{
		GameObject go = Scenes.Drawn("Smoke");
		go.AddComponent<ParticleEmitter>();
		ParticleTimer timer = go.AddComponent<ParticleTimer>();
		// With a 0.5 s duration, the tests' Run(0.2) and Run(0.4) fall before and after the end.
		timer.duration = 0.5f;
		timer.root = root;
		timer.isEnemy = isEnemy;
		return timer;
	}

	[Fact]
	public void The_menu_popup_shows_the_saved_level_and_a_choice_is_saved_for_the_next_run()
	{
		Seed();
		EngineHost.LoadScene("MainMenuUI");
		UIPopupList popup = Find<UIPopupList>();
		Assert.Equal("Fantastic", popup.selection);
		popup.selection = "Fastest";
		// Choosing "Fastest" saves level 1 at once, with no further frame needed.
		Assert.Equal(1, PlayerPrefs.GetInt("ParticleLevel"));

		GameConstants.SkillItems.Clear();
		GameConstants.WeaponItems.Clear();
		// The static level is forced back to 4 (Fantastic) so that only the saved preference can
		// make the fresh menu show "Fastest".
		GameConstants.ParticleLevel = 4;
		Seed();
		EngineHost.LoadScene("MainMenuUI");
		Assert.Equal("Fastest", Find<UIPopupList>().selection);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void Each_level_and_its_popup_name_map_both_ways()
	{
		string[] names = { "Fastest", "Simple", "Good", "Fantastic" };
		for (int level = 1; level <= 4; level++)
		{
			GameConstants.ParticleLevel = level;
			Assert.Equal(names[level - 1], Popup().selection);
		}
		UIPopupList popup = Popup();
		for (int level = 1; level <= 4; level++)
		{
			popup.selection = names[level - 1];
			Assert.Equal(level, GameConstants.ParticleLevel);
			Assert.Equal(level, PlayerPrefs.GetInt("ParticleLevel"));
		}
	}

	[Fact]
	public void An_effect_above_the_chosen_level_appears_hidden_and_one_at_it_drawn()
	{
		GameConstants.ParticleLevel = 2;
		foreach (bool system in new[] { false, true })
			for (int level = 2; level <= 3; level++)
			{
				bool shown = level == 2;
				GameObject prefab = EngineHost.Prefab(() =>
				{
					GameObject go = Scenes.Drawn("Spark");
					// The renderer starts in the opposite of the expected state, so the assert
					// passes only if ParticleEffectsLevel changed it; this is checked both with
					// and without a ParticleSystem.
					go.renderer.enabled = !shown;
					if (system) go.AddComponent<ParticleSystem>();
					go.AddComponent<ParticleEffectsLevel>().level = level;
					return go;
				});
				var effect = (GameObject)Object.Instantiate(prefab);
				Assert.Equal(shown, effect.renderer.enabled);
			}
	}

	[Fact]
	public void A_timed_effect_emits_after_its_wait_and_removes_itself_after_its_duration()
	{
		GameObject effect = Scenes.Effect("Explosion", 0.5f);
		effect.GetComponent<ParticleTimer>().waiting = 0.3f;
		ParticleEmitter emitter = effect.GetComponent<ParticleEmitter>();
		// The 0.3 s wait places the first emit between 0.2 and 0.4 s. Removal comes at 0.3 + 0.5 =
		// 0.8 s, so the effect is still there at 0.7 s and gone by 1.0 s.
		Run(0.2f);
		Assert.False(emitter.emit);
		Run(0.2f);
		Assert.True(emitter.emit);
		Run(0.3f);
		Assert.True(effect != null);
		Run(0.3f);
		Assert.True(effect == null);
	}

	[Fact]
	public void A_kept_effect_only_stops_and_its_root_goes_counted_as_a_kill_only_for_an_enemy()
	{
		GameConstants.CurrtEnemyNum = 5;
		GameObject enemy = Scenes.Drawn("Enemy"), wreck = Scenes.Drawn("Wreck");
		// Both timers end at 0.5 s, and each removes its own root; only the one marked as an enemy
		// adjusts the kill counters.
		Timer(enemy, true);
		ParticleTimer smoke = Timer(wreck, false);
		Run(0.2f);
		Assert.True(smoke.GetComponent<ParticleEmitter>().emit);
		Run(0.4f);
		Assert.True(enemy == null);
		Assert.True(wreck == null);
		Assert.True(smoke != null);
		Assert.False(smoke.GetComponent<ParticleEmitter>().emit);
		// CurrtEnemyNum drops from 5 to 4 and KillEnemyNum rises to 1, for the enemy root only;
		// the wreck changes neither count.
		Assert.Equal(4, GameConstants.CurrtEnemyNum);
		Assert.Equal(1, GameConstants.KillEnemyNum);
	}
}

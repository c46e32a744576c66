// The start: does the engine's part (loads the scenes, steps the frames, gives the input) and plays
// one battle as a player would, printing one line per event worth seeing.
// Usage: dotnet run --project example [stage]
using System;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Program
{
	/// <summary>
	/// Game time for one step; each Watcher.Step advances the host by this much, so a 30-second
	/// wait is about 900 steps.
	/// </summary>
	public const float Frame = 1f / 30f;

	/// <summary>
	/// Exits with 0 only when Play got back to the main menu after the results and the host
	/// recorded no script errors; otherwise it exits with 1.
	/// </summary>
	public static int Main(string[] args)
	{
		EngineHost.LogToConsole = false;
		// The builders are registered before the first load, so LoadScene can find "FirstLoad" by
		// name.
		Scenes.Register();
		EngineHost.LoadScene("FirstLoad");
		Console.WriteLine("scene loaded: FirstLoad (stage " + GameConstants.Stage + ", " + GameConstants.GetCoin() + " coins, " + GameConstants.GetGem() + " gems)");
		// The optional stage argument is applied after FirstLoad has loaded and before the menu is
		// played.
		if (args.Length > 0) SetStage(args[0]);
		bool played = Play(Console.WriteLine);
		if (!played) Console.WriteLine("the game did not reach the results");
		if (EngineHost.Errors.Count > 0) Console.WriteLine(EngineHost.Errors.Count + " script errors");
		return played && EngineHost.Errors.Count == 0 ? 0 : 1;
	}

	/// <summary>The game's own debug editor, as an OnGUI would draw it: the stage typed in and saved.</summary>
	public static void SetStage(string stage)
	{
		// The text and the click are set first, so the DebugGUI call that follows runs with them
		// as its frame's input.
		EngineHost.TypeGUI(new Rect(250, 80, 100, 20), stage);
		EngineHost.ClickGUI(new Rect(360, 80, 50, 20));
		GameConstants.DebugGUI();
	}

	/// <summary>From the main menu through one battle to its results and back to the menu.</summary>
	public static bool Play(Action<string> say)
	{
		// The Watcher takes the current scene count, so FirstLoad, which Main has already printed,
		// is not printed again.
		var watch = new Watcher(say);
		// Waits up to 30 seconds of game time for the menu scene and for its loading door to
		// report levelLoadEnd.
		if (!watch.Until(() => Application.loadedLevelName == "MainMenuUI" && Find<LoadingDoorCtr>().levelLoadEnd, 30)) return false;
		say("main menu: play pressed, the door closes");
		// Scenes.MainMenu builds this door with Scenes.Battle as its level, so closing it leads
		// into the battle.
		Find<LoadingDoorCtr>().SendMessage("DoClose");
		if (!watch.Until(() => Application.loadedLevelName == Scenes.Battle, 10)) return false;
		say(GameConstants.Stage == 0 ? "story mode (stage 0)" : "stage " + GameConstants.Stage);
		if (!Battle(watch, say)) return false;
		// EndAnimUI is the defeat path; its banner tween calls ShowContinue after 2 seconds, well
		// within the 10-second wait.
		if (EngineHost.LoadedScenes.Last() == "EndAnimUI")
		{
			if (!watch.Until(() => Find<EndAnim>().tapToContinue.activeSelf, 10)) return false;
			Find<EndAnim>().SendMessage("ClickScreen");
			if (!watch.Until(() => Application.loadedLevelName == "GameOverUI", 10)) return false;
		}
		if (Application.loadedLevelName == "GameOverUI")
		{
			EndPageCtr page = Find<EndPageCtr>();
			if (!watch.Until(() => page.tapToContinue.activeSelf, 20)) return false;
			// The grade comes from the first active Score object. Wire names each child after its
			// field, so "ScoreS".Substring(5) gives "S".
			string grade = new[] { page.ScoreS, page.ScoreA, page.ScoreB, page.ScoreC, page.ScoreD }.First(s => s.activeSelf).name.Substring(5);
			say($"results: {(EndPageCtr.isWin ? "win" : "defeat")}, grade {grade}, life {page.lifeLabel.text}, kills {page.killLabel.text}, time {page.timeLabel.text}, +{page.coinLabel.text} coins, +{page.gemLabel.text} gems, next stage {GameConstants.Stage}");
			page.SendMessage("TapToContinue");
			// Instantiated copies carry the "(Clone)" suffix. The check finds the page's
			// UnlockArrowPrefab, which is then left for 2.1 seconds before the second tap.
			if (GameObject.Find("UnlockArrow(Clone)") != null)
			{
				say("a new weapon unlocks");
				// The condition never becomes true, so this call simply steps frames for the full
				// 2.1 seconds.
				watch.Until(() => false, 2.1f);
				page.SendMessage("TapToContinue");
			}
		}
		if (!watch.Until(() => Application.loadedLevelName == "MainMenuUI", 15)) return false;
		say($"saved: stage {PlayerPrefs.GetInt("Stage")}, {GameConstants.GetCoin()} coins, {GameConstants.GetGem()} gems");
		return true;
	}

	/// <summary>Starts the battle, aims once for auto-shoot, trains soldiers and casts fire when it can.</summary>
	static bool Battle(Watcher watch, Action<string> say)
	{
		// Loading any further scene, such as EndAnimUI or GameOverUI, ends the loop.
		int scenes = EngineHost.LoadedScenes.Count;
		UICtr ui = Camera.main.GetComponent<UICtr>();
		bool story = GameConstants.Stage == 0;
		// Soldiers are first trained at 3 seconds and the spell is first tried at 6; nothing acts
		// in story mode.
		float nextTrain = 3, nextSpell = 6;
		bool aimed = false;
		for (float t = 0; t < 600; t += Frame)
		{
			if (EngineHost.LoadedScenes.Count > scenes) return true;
			if (!story && ui != null && StageList.StageStart && !aimed)
			{
				aimed = true;
				say("the battle starts");
				// A press at one screen point, one frame, then a release: a single tap.
				EngineHost.SetMouse(new Vector3(800, 220), true);
				watch.Step();
				EngineHost.SetMouse(new Vector3(800, 220), false);
			}
			if (!story && StageList.StageStart && ui != null && t >= nextTrain)
			{
				nextTrain = t + 4;
				// The button cycles through the four soldiers. Training happens at about t=3, 7,
				// 11, 15 and 19, so (int)(t/4)%4 gives 0, 1, 2, 3 and 0: BB, GJ, FT, QB, BB.
				ui.SendMessage(new[] { "ClickBB", "ClickGJ", "ClickFT", "ClickQB" }[(int)(t / 4) % 4]);
			}
			if (!story && StageList.StageStart && ui != null && t >= nextSpell && ui.CD1.isCoolDown)
			{
				// Retried every second while CD1.isCoolDown holds, whether or not an enemy was
				// found.
				nextSpell = t + 1;
				// Among enabled, living enemies left of x 1.8, this takes the one with the
				// smallest x.
				EnemyAI2d front = Object.FindObjectsOfType(typeof(EnemyAI2d)).Cast<EnemyAI2d>()
					.Where(e => e.enabled && !e.IsDied() && e.transform.position.x < 1.8f).OrderBy(e => e.transform.position.x).FirstOrDefault();
				if (front != null)
				{
					// The touch position is set before the press, so the spell is placed on that
					// enemy's screen point.
					UICamera.lastTouchPosition = Camera.main.WorldToScreenPoint(front.transform.position);
					ui.SendMessage("PressMagicFire");
					watch.Step();
					ui.SendMessage("ReleaseMagicFire");
				}
			}
			watch.Step();
		}
		// No scene loaded within 600 seconds of game time.
		return false;
	}

	/// <summary>
	/// Returns the first component of type T the host reports, or null when there is none.
	/// </summary>
	public static T Find<T>() where T : Component => EngineHost.FindAll<T>().FirstOrDefault();
}

/// <summary>Steps frames and prints what changed: scenes, waves, soldiers, spells, kills, castle hits.</summary>
public class Watcher
{
	readonly Action<string> say;
	/// <summary>
	/// These are the readings from the last Step. A value of -1 for castleLife or mana means there
	/// was no reading, so the first one seen never counts as a drop.
	/// </summary>
	int scenes, waves, soldiers, kills, castleLife = -1, bosses, mana = -1;

	public Watcher(Action<string> say) { this.say = say; scenes = EngineHost.LoadedScenes.Count; }

	/// <summary>
	/// The condition is checked before each step and once more after the last. A condition already
	/// true takes no step, and seconds &lt;= 0 only checks it.
	/// </summary>
	public bool Until(Func<bool> done, float seconds)
	{
		for (float t = 0; t < seconds; t += Program.Frame)
		{
			if (done()) return true;
			Step();
		}
		return done();
	}

	public void Step()
	{
		EngineHost.Step(Program.Frame);
		while (scenes < EngineHost.LoadedScenes.Count) say("scene loaded: " + EngineHost.LoadedScenes[scenes++]);
		int w = Count<WaveLogic>(), s = Count<SoldiersAI2d>(), b = Count<BossAI3d>();
		// A drop in the WaveLogic count is reported as a wave leaving; a rise is not printed.
		if (w < waves) say("wave released (" + w + " to come)");
		// Only rises are printed, but the stored count follows every change, so soldiers dying and
		// new ones marching out in one step can cancel out.
		if (s > soldiers) say("soldiers trained: " + (s - soldiers) + " march out");
		if (b > bosses) say("a boss appears");
		waves = w;
		soldiers = s;
		bosses = b;
		if (GameConstants.KillEnemyNum > kills) say("enemy killed (" + GameConstants.KillEnemyNum + (GameConstants.TotalEnemyNum > 0 ? " of " + GameConstants.TotalEnemyNum : "") + ")");
		kills = GameConstants.KillEnemyNum;
		// Outside the battle there is no Castle on the main camera, and castleLife resets to -1.
		Castle castle = Camera.main?.GetComponent<Castle>();
		if (castle != null && castleLife >= 0 && castle.life < castleLife) say("castle hit: life " + castle.life + " of " + castle.totalLife);
		castleLife = castle != null ? castle.life : -1;
		BarClipAnim bar = Camera.main?.GetComponent<UICtr>()?.magicBar;
		// Only drops of more than 1 are printed. A reading of 50 then 30 prints "spell cast for 20
		// mana", while 50 then 49 prints nothing.
		if (bar != null && mana >= 0 && bar.magic < mana - 1) say("spell cast for " + (mana - bar.magic) + " mana");
		mana = bar != null ? bar.magic : -1;
	}

	static int Count<T>() where T : Component => Object.FindObjectsOfType(typeof(T)).Length;
}

using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine stand-in's state is static: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Every test starts from a fresh engine, fresh PlayerPrefs in a file of its own, the scenes
/// registered as the example registers them, and the game's static fields as they were at start.
/// </summary>
public abstract class GameTest : IDisposable
{
	static readonly List<(FieldInfo field, object value)> initial = typeof(GameConstants).Assembly.GetTypes()
		.Where(t => !t.IsGenericTypeDefinition)
		.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
		.Where(f => !f.IsLiteral && !f.IsInitOnly)
		.Select(f => (f, Copy(f.GetValue(null)))).ToList();

	protected const float Frame = Program.Frame;

	protected GameTest()
	{
		EngineHost.Reset();
		EngineHost.LogToConsole = false;
		EngineHost.PrefsFile = Path.Combine(Path.GetTempPath(), "castle-defence-test-" + Guid.NewGuid() + ".json");
		foreach (var (field, value) in initial) field.SetValue(null, Copy(value));
		ThirdPartUtil.Calls.Clear();
		Lantevan.Transport.FTAdSetting.cutoff = "";
		UICamera.lastTouchPosition = new Vector2(0, 0);
		UICamera.lastHit = new RaycastHit();
		Scenes.Register();
	}

	public void Dispose() => File.Delete(EngineHost.PrefsFile);

	static object Copy(object value) => value is ICloneable c && !(value is string) ? c.Clone() : value;

	/// <summary>GameConstants wakes as on a first run and seeds the defaults.</summary>
	protected static void Seed() => new GameObject("GameConstants").AddComponent<GameConstants>();

	/// <summary>The battle scene for a stage, loaded after the levels are cached as the door does.</summary>
	protected static UICtr Battle(int stage)
	{
		if (GameConstants.SkillItems.Count == 0) Seed();
		GameConstants.Stage = stage;
		GameConstants.GetCurrtData();
		EngineHost.LoadScene(Scenes.Battle);
		// StageList starts and places the stage; its waves start and place their enemies.
		EngineHost.Step(Frame);
		EngineHost.Step(Frame);
		return Camera.main.GetComponent<UICtr>();
	}

	/// <summary>Runs until the battle's door has opened and the battle has started by itself.</summary>
	protected static void WaitForStart() => Assert.True(RunUntil(() => StageList.StageStart, 1.5f));

	protected static void Run(float seconds) => EngineHost.Run(seconds, Frame);
	protected static bool RunUntil(Func<bool> done, float seconds) => EngineHost.RunUntil(done, seconds, Frame);
	protected static T Find<T>() where T : Component => EngineHost.FindAll<T>().FirstOrDefault();
	protected static T[] FindAll<T>() where T : Component => EngineHost.FindAll<T>();
	protected static string LastScene => EngineHost.LoadedScenes.LastOrDefault();
	protected static List<string> Played => GameObject.FindGameObjectWithTag("MM").GetComponent<AudioSource>().Played.Select(c => c.name).ToList();

	/// <summary>A live land enemy of the battle's list, released at x.</summary>
	protected static EnemyAI2d Spawn(float x, float y = -0.3f, int index = 0, bool sky = false)
	{
		EnemyList list = Camera.main.GetComponent<EnemyList>();
		var enemy = (GameObject)UnityEngine.Object.Instantiate(sky ? list.skyList[0] : list.landList[index], new Vector3(x, y, 0), Quaternion.identity);
		enemy.collider.enabled = true;
		GameConstants.CurrtEnemyNum++;
		return enemy.GetComponent<EnemyAI2d>();
	}
}

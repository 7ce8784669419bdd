using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Lays out the start's scene, seeded, and drives it: frames, mouse clicks and drags, lookups.
/// </summary>
public static class Play {

	//the Enemy's AI is switched off unless asked for, so enemy units stay where a test puts them
	public static void Load(bool totalWar = false, bool enemyAI = false) {
		Random.InitState(7);
		Time.timeScale = 1;
		SceneLayout.Load(totalWar);
		Get<AI>("AI_Enemy").AI_active = enemyAI || totalWar;
		Engine.RunFrame();
	}

	public static void Seconds(float seconds) {
		for (float t = 0; t < seconds; t += Engine.step) {
			Engine.RunFrame();
		}
	}

	public static T Get<T>(string name) {
		return GameObject.Find(name).GetComponent<T>();
	}

	public static UnitGeneration Generation {
		get { return Get<UnitGeneration>("UnitGeneration"); }
	}

	public static MouseManipulation Mouse {
		get { return Get<MouseManipulation>("MouseManipulation"); }
	}

	//a unit bought for a side, then put at a place
	public static Unit Unit(string side, Vector3 at) {
		Unit unit = Generation.createUnit(side);
		unit.transform.position = at;
		Engine.RunFrame();
		return unit;
	}

	public static void Point(Vector3 world) {
		Input.mousePosition = Camera.main.WorldToScreenPoint(world);
	}

	public static void Click(Vector3 world, int button = 0) {
		Point(world);
		Input.PressMouseButton(button);
		Engine.RunFrame();
		Input.ReleaseMouseButton(button);
		Engine.RunFrame();
	}

	public static object Field(object target, string name) {
		for (System.Type t = target.GetType(); t != null; t = t.BaseType) {
			FieldInfo field = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
			if (field != null) {
				return field.GetValue(target);
			}
		}
		return null;
	}
}

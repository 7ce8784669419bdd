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

	//runs frames until the condition holds or the seconds pass; says whether it held
	public static bool Until(System.Func<bool> condition, float seconds) {
		for (float t = 0; t < seconds; t += Engine.step) {
			if (condition()) {
				return true;
			}
			Engine.RunFrame();
		}
		return condition();
	}

	public static bool Near(Unit unit, Vector3 point, float distance) {
		return (unit.transform.position - point).magnitude <= distance;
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

	//a unit bought for a side, then put at a place; kind 1 to 10 seeds createUnit's draw of the
	//prefab (1 to 5 melee, 6 to 10 range, each Water, Forest, Desert, Mud, Light)
	public static Unit Unit(string side, Vector3 at, int kind = 0) {
		if (kind > 0) {
			int seed = 0;
			while (new System.Random(seed).Next(1, 11) != kind) {
				seed++;
			}
			Random.InitState(seed);
		}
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

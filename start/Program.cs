using System;
using UnityEngine;

/// <summary>
/// Plays a seeded total war on the stand-in engine until the game asks for "GameOver" or quits, or the
/// time limit passes, printing the state every few game seconds and the result at the end.
/// </summary>
public static class Program {

	const float timeLimit = 1800f;
	const float reportEvery = 10f;
	//seeds the draws, so every run plays the same war
	const int seed = 7;

	public static void Main() {
		UnityEngine.Random.InitState(seed);
		SceneLayout.Load(true);
		float nextReport = 0f;
		while (Time.time < timeLimit && Application.levelRequested != "GameOver" && !Application.quitRequested) {
			Engine.RunFrame();
			if (Application.levelRequested == "Game") {
				SceneLayout.Load(true);
			}
			if (Time.time >= nextReport) {
				Console.WriteLine(report());
				nextReport += reportEvery;
			}
		}
		Console.WriteLine(report());
		InformationScript info = GameObject.FindGameObjectWithTag("info").GetComponent<InformationScript>();
		if (Application.levelRequested != "GameOver") {
			Console.WriteLine("No castle fell in " + timeLimit + " s.");
		} else {
			Console.WriteLine((info.getWinState() ? "Player" : "Enemy") + " wins. Score: " + info.getScore());
		}
	}

	private static string report() {
		UnitGeneration generation = GameObject.Find("UnitGeneration").GetComponent<UnitGeneration>();
		int player = 0, enemy = 0;
		foreach (GameObject unit in GameObject.FindGameObjectsWithTag("Unit")) {
			if (unit.GetComponent<Unit>().getUnitSide() == "Player") {
				player++;
			} else {
				enemy++;
			}
		}
		return string.Format("{0,6:F0} s | Player: money {1,4}, units {2,3}, castle {3,5:F0} | Enemy: money {4,4}, units {5,3}, castle {6,5:F0}",
			Time.time, generation.getPlayerMoney(), player, health("PlayerCastle"), generation.getEnemyMoney(), enemy, health("EnemyCastle"));
	}

	private static float health(string castle) {
		return GameObject.Find(castle).GetComponent<Castle>().getCurrentHealth();
	}
}

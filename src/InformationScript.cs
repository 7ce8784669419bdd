using UnityEngine;

/// <summary>
/// Keeps the game's result for the GameOver scene.
/// </summary>
public class InformationScript : MonoBehaviour {

	private int score = 0;
	private bool win = false;

	public void setScore(int score) {
		this.score = score;
	}

	public int getScore() {
		return score;
	}

	public void setWinState(bool win) {
		this.win = win;
	}

	public bool getWinState() {
		return win;
	}
}

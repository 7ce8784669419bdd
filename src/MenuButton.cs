using UnityEngine;

/// <summary>
/// Menu actions, and whether this game is a total war: both sides' AIs fight and the player's
/// input is refused.
/// </summary>
public class MenuButton : MonoBehaviour {

	public bool totalWar = false;

	public bool isTotalWar() {
		return totalWar;
	}

	//load the game scene
	public void game() {
		Application.LoadLevel("Game");
	}

	public void exit() {
		Application.Quit();
	}
}

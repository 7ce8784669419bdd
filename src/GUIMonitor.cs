using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Keeps each castle's health and shows the balance of the two, Player less Enemy.
/// </summary>
public class GUIMonitor : MonoBehaviour {

	public Text balanceText;
	private float playerHealth = 1000f;
	private float enemyHealth = 1000f;

	public void countBalance(string side, float health) {
		if (side == "Player") {
			playerHealth = health;
		} else {
			enemyHealth = health;
		}
		balanceText.text = (playerHealth - enemyHealth).ToString();
	}
}

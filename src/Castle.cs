/*
 * A castle with health, attack and defense for one side. Hits arrive through getDamage, which
 * subtracts defense from the attack; manipulateHealth clamps the result, updates the health bar
 * and the GUIMonitor balance, and ends the game when health reaches zero. An Enemy castle falling
 * records a win before the GameOver scene loads; any other side loads it without that flag.
 */
using UnityEngine;
using System.Collections;

public class Castle : MonoBehaviour {
	public string castleSide;

	private float currentHealth;
	private float maxHealth;

	private float def;
	private float atk;
	
	private float rangeDistance;
	private InformationScript info;
	private Transform healthBar;

	private int collectedScore;

	private GUIMonitor GUIMonitor;

	void Start () {
		maxHealth = 1000f;
		currentHealth = maxHealth;

		def = 15f;
		atk = 30f;



		rangeDistance = 100f;

		info= GameObject.FindGameObjectWithTag("info").GetComponent<InformationScript>();
		healthBar = gameObject.transform.FindChild("HealthBar").transform.FindChild("Health").transform;

		GUIMonitor = GameObject.Find("GUIMonitor").GetComponent<GUIMonitor>();
		collectedScore = 0;
	}

	public string getCastleSide(){
		return castleSide;
	}

	public float getCastleAttack()
	{
		return atk;
	}


	public void targetIsDead(){
	}
	

	/// <summary>
	/// Positive amounts heal and negative ones damage, clamped to 0 to 1000, e.g. 1000 minus 15
	/// leaves 985; it returns true only when health ends at exactly zero.
	/// </summary>
	public bool manipulateHealth(float amount)
	{
		currentHealth += amount;
		if(currentHealth > maxHealth)
		{
			currentHealth = maxHealth;
		}else if(currentHealth < 0)
		{
			currentHealth = 0;
		}

		showHealth();
		GUIMonitor.countBalance(castleSide,currentHealth);
		
		if(currentHealth == 0)
		{
			die();
			return true;
		}
		return false;
	}


	public float getCurrentHealth()
	{
		return currentHealth;
	}

	void showHealth(){
		// The bar's x scale is the health fraction, e.g. 500 of 1000 gives 0.5.
		healthBar.localScale = new Vector3((currentHealth / maxHealth),healthBar.localScale.y,healthBar.localScale.z);
	}

	void die()
	{
		if(castleSide == "Enemy"){
			gameWin ();
		} else {
			StartCoroutine(loadGameOver());
		}
	}

	/// <summary>
	/// Stores the score, starts the fade on the "_GM" object and waits for the returned fade time
	/// before loading the GameOver scene.
	/// </summary>
	public IEnumerator loadGameOver()
	{
		info.setScore(collectedScore);

		float fadeTime = GameObject.Find("_GM").GetComponent<Fading>().beginFade(1);
		yield return new WaitForSeconds(fadeTime);
		Application.LoadLevel("GameOver");
	}

	public void gameWin()
	{
		info.setWinState(true);
		StartCoroutine(loadGameOver());
	}

	public bool getDamage(float amountEnemyAtk){
		if(def < amountEnemyAtk && currentHealth > 0)
		{
			// Damage is attack minus defense, e.g. attack 30 against defense 15 removes 15 health;
			// attacks at or below defense, and hits on a fallen castle, do nothing.
			float damage = (def - amountEnemyAtk);
			return manipulateHealth(damage);
		}
		return false;
	}



}

/*
 * follows both sides' money: earned at one per second on each side, shown in the CurrentMoney
 * label and held still while paused, and spent at 10 a unit. A purchase places the unit at its
 * spawn with a list row that mirrors its name, state, icon and health; too little money or a side
 * that is neither Player nor Enemy leaves the money and the unit count unchanged.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EconomyTests {

	[Fact]
	public void BothSidesEarnEachSecondAndNothingWhilePaused() {
		Play.Load();
		// five seconds earn 5 on each side, so one a second
		Play.Seconds(5);
		Assert.Equal(5, Play.Generation.getPlayerMoney());
		Assert.Equal(5, Play.Generation.getEnemyMoney());
		Assert.Equal("5", GameObject.Find("CurrentMoney").GetComponent<Text>().text);
		Input.PressButton("Pause");
		Play.Seconds(3);
		// three paused seconds add nothing
		Assert.Equal(5, Play.Generation.getPlayerMoney());
	}

	[Fact]
	public void BuyingSpawnsAUnitWithItsListRow() {
		Play.Load();
		Play.Generation.currentMoneyPlayer = 10;
		Play.Generation.currentMoneyEnemy = 10;
		Play.Generation.makeUnit("Player");
		Play.Generation.makeUnit("Enemy");
		Assert.Equal(0, Play.Generation.getPlayerMoney());
		Assert.Equal(0, Play.Generation.getEnemyMoney());
		GameObject player = GameObject.Find("PlayerUnit");
		Assert.Equal(20, player.transform.position.y);
		// the unit is set at height 20 and within 30 of PlayerSpawn
		Assert.True((player.transform.position - GameObject.Find("PlayerSpawn").transform.position).magnitude < 30);
		Transform row = GameObject.Find("UnitList").transform.GetChild(0);
		Unit unit = player.GetComponent<Unit>();
		Assert.Equal(unit.getUnitName(), row.FindChild("Name").GetComponent<Text>().text);
		Assert.Equal("Idle", row.FindChild("Action").GetComponent<Text>().text);
		Assert.Equal(unit.unitIcon, row.FindChild("Icon").GetComponent<Image>().sprite);
		// full health shows as a health bar scaled to 1 on x
		Assert.Equal(1f, row.FindChild("Health").localScale.x);
		GameObject enemy = GameObject.Find("EnemyUnit");
		Assert.True(enemy.transform.FindChild("Selected").gameObject.active);
		// an enemy unit shows its Selected marker from the start, with a red channel of 1
		Assert.Equal(1f, enemy.transform.FindChild("Selected").FindChild("Canvas").FindChild("Image").GetComponent<Image>().color.r);
	}

	[Fact]
	public void BuyingIsRefusedWithoutMoneyOrForAnUnknownSide() {
		Play.Load();
		Play.Generation.currentMoneyPlayer = 9;
		Play.Generation.makeUnit("Player");
		Play.Generation.currentMoneyPlayer = 10;
		// 9 is one short of the cost, and Neutral is neither side, so neither purchase may spawn a
		// unit or take the 10
		Play.Generation.makeUnit("Neutral");
		Engine.RunFrame();
		Assert.Empty(GameObject.FindGameObjectsWithTag("Unit"));
		Assert.Equal(10, Play.Generation.getPlayerMoney());
	}
}

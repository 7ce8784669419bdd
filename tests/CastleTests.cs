using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CastleTests {

	[Fact]
	public void BulletsHurtTheCastleAndItsFallEndsTheGame() {
		Play.Load();
		Castle castle = Play.Get<Castle>("EnemyCastle");
		Unit unit = Play.Unit("Player", new Vector3(870, 20, 1100), 10);
		unit.changeState("Offensive");
		Assert.True(Play.Until(() => castle.getCurrentHealth() < 1000, 60));
		// The castle starts at 1000, so this is what it has lost by the time the wait ends.
		float hit = 1000 - castle.getCurrentHealth();
		Assert.Equal(unit.getCalculatedAtk(castle.gameObject) - 15, hit, 3);
		// The bar's x scale is the health fraction, so 985 health gives 0.985.
		Assert.Equal(castle.getCurrentHealth() / 1000, castle.transform.FindChild("HealthBar").FindChild("Health").localScale.x, 3);
		// The monitor shows the damage as the float's default string.
		Assert.Equal(hit.ToString(), GameObject.Find("GUIMonitor").GetComponent<Text>().text);
		// Passing 1 minus the current health as the change leaves the castle at 1 point, e.g. 985
		// + (1 − 985) = 1, so the next hit finishes it.
		castle.manipulateHealth(1 - castle.getCurrentHealth());
		// Health must land exactly on 0, not below it.
		Assert.True(Play.Until(() => castle.getCurrentHealth() == 0, 10));
		InformationScript info = GameObject.FindGameObjectWithTag("info").GetComponent<InformationScript>();
		Assert.True(info.getWinState());
		// The level change is not requested in the same frame as the win; it must follow within 2
		// seconds.
		Assert.Null(Application.levelRequested);
		Assert.True(Play.Until(() => Application.levelRequested == "GameOver", 2));

		Play.Load();
		// 1100 damage is more than the castle's 1000, so the player loses and the win flag stays
		// false.
		Play.Get<Castle>("PlayerCastle").getDamage(1100);
		Assert.True(Play.Until(() => Application.levelRequested == "GameOver", 2));
		Assert.False(GameObject.FindGameObjectWithTag("info").GetComponent<InformationScript>().getWinState());
	}

	[Fact]
	public void TheCastleHealsItsOwnAndShootsEnemiesInRange() {
		Play.Load();
		Unit own = Play.Unit("Player", SceneLayout.playerCastle + new Vector3(0, 0, 110), 1);
		Unit enemy = Play.Unit("Enemy", SceneLayout.playerCastle + new Vector3(110, 0, 0), 4);
		own.manipulateHealth(-50);
		// The unit has lost 50 and must read 60 after 1.1 s, so the castle's healing of its own
		// units has run within that time.
		Play.Seconds(1.1f);
		Assert.Equal(60, own.getCurrentHealth());
		AI ai = Play.Get<AI>("AI_Player");
		// Play.Field reads the AI's range lists by field name.
		Assert.True(((ArrayList)Play.Field(ai, "units_opponent_inYourCastleRange")).Contains(enemy.gameObject));
		Assert.True(((ArrayList)Play.Field(ai, "units_inYourCastleRange")).Contains(own.gameObject));
		Assert.True(Play.Until(() => enemy.getCurrentHealth() < 100, 2));
		own.transform.position = SceneLayout.playerCastle + new Vector3(0, 0, 400);
		// A single frame after the move to 400 away is enough for the unit to leave the castle's
		// range list.
		Engine.RunFrame();
		Assert.False(((ArrayList)Play.Field(ai, "units_inYourCastleRange")).Contains(own.gameObject));
		enemy.manipulateHealth(-100);
		// Once the enemy has taken 100 damage, the opponent list must be empty within 1.1 s.
		Play.Seconds(1.1f);
		Assert.Empty((ArrayList)Play.Field(ai, "units_opponent_inYourCastleRange"));
	}

	[Fact]
	public void UnitsSpreadSignedInfluenceThatStrategicPathsAvoid() {
		Play.Load();
		Influence influence = Play.Get<Influence>("GameWorld");
		Grid grid = Play.Get<Grid>("GameWorld");
		Unit unit = Play.Unit("Player", new Vector3(130, 20, 610), 1);
		Unit enemy = Play.Unit("Enemy", new Vector3(130, 20, 1010), 1);
		Node home = grid.getNodeFromWorldPoint(unit.transform.position), away = grid.getNodeFromWorldPoint(enemy.transform.position);
		// The unit's own node holds positive influence and the enemy's node holds negative
		// influence.
		Assert.True(influence.getInfluenceMap()[home.gridX, home.gridY].influence > 0);
		Assert.True(influence.getInfluenceMap()[away.gridX, away.gridY].influence < 0);
		// enemy ground across the straight way from (50, 710) to (230, 710)
		influence.UpdateInfluence(new Vector3(130, 0, 710), -40);
		Vector3[] path = null;
		// The path arrives through the callback, so Play.Seconds gives the request time to finish.
		// The two requests differ only in the third argument: with true the path must stray more
		// than 30 from z 710 around the -40 spot, and with false it must stay within 30.
		PathRequestManager.RequestPath(new Vector3(50, 0, 710), new Vector3(230, 0, 710), true, false, unit.gameObject, (found, ok) => path = found);
		Play.Seconds(0.1f);
		Assert.Contains(path, point => System.Math.Abs(point.z - 710) > 30);
		PathRequestManager.RequestPath(new Vector3(50, 0, 710), new Vector3(230, 0, 710), false, false, unit.gameObject, (found, ok) => path = found);
		Play.Seconds(0.1f);
		Assert.DoesNotContain(path, point => System.Math.Abs(point.z - 710) > 30);
	}
}

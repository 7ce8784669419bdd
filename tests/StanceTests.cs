using UnityEngine;
using Xunit;

public class StanceTests {

	static Vector3 Point(string patrol, int index) {
		return GameObject.Find(patrol).transform.GetChild(index).position;
	}

	[Fact]
	public void GoToEndsIdleAndTheAIHoldsWhereAsked() {
		Play.Load();
		Unit unit = Play.Unit("Player", new Vector3(410, 20, 410));
		unit.setDestination(new Vector3(490, 0, 410), true);
		Assert.True(Play.Until(() => unit.getUnitState() != "Going", 20));
		Assert.Equal("Holding Position", unit.getUnitState());
	}

	[Fact]
	public void KillChasesItsTargetAndIdlesOnceItIsGone() {
		Play.Load();
		Unit unit = Play.Unit("Player", new Vector3(410, 20, 410));
		Unit enemy = Play.Unit("Enemy", new Vector3(410, 20, 800));
		unit.forceKill(enemy.gameObject);
		Play.Seconds(3);
		Assert.True(unit.transform.position.z > 420);
		Object.Destroy(enemy.gameObject);
		Engine.RunFrame();
		Assert.True(Play.Until(() => unit.getUnitState() == "Idle", 1));
	}

	[Fact]
	public void PatrolsLoopTheirPoints() {
		Play.Load();
		Unit unit = Play.Unit("Player", new Vector3(410, 20, 510));
		string patrol = "Patrol_" + unit.getUnitType() + "_Player";
		unit.changeState("Patrol");
		Assert.True(Play.Until(() => Play.Near(unit, Point(patrol, 0), 30), 120));
		Assert.True(Play.Until(() => Play.Near(unit, Point(patrol, 1), 30), 120));
		Unit defender = Play.Unit("Player", new Vector3(410, 20, 210));
		defender.changeState("Defensive");
		Assert.True(Play.Until(() => Play.Near(defender, Point("Patrol_Light_Player", 0), 30), 60));
		Assert.True(Play.Until(() => Play.Near(defender, Point("Patrol_Light_Player", 1), 30), 60));
	}

	[Fact]
	public void OffensiveUnitsMarchOnTheEnemyCastleAndHitIt() {
		Play.Load();
		Unit unit = Play.Unit("Player", new Vector3(870, 20, 1100), 10);
		Castle castle = Play.Get<Castle>("EnemyCastle");
		// put back on Offensive after a patrol, it marches afresh
		unit.changeState("Offensive");
		Play.Seconds(1);
		unit.changeState("Patrol");
		Play.Seconds(1);
		unit.changeState("Offensive");
		Assert.True(Play.Until(() => castle.getCurrentHealth() < 1000, 120));
	}

	[Fact]
	public void StrategicUnitsPatrolTheMiddleAndGoHomeToRecover() {
		Play.Load();
		Unit unit = Play.Unit("Player", new Vector3(10, 20, 700), 1);
		unit.changeState("Strategic");
		Assert.True(Play.Until(() => Play.Near(unit, Point("Patrol_Strategic", 0), 30), 60));
		// an enemy that dies as it comes in sends no exit; a weak one after it is still hunted
		Unit gone = Play.Unit("Enemy", new Vector3(900, 20, 1300), 4);
		gone.transform.position = unit.transform.position + new Vector3(0, 0, 60);
		Object.Destroy(gone.gameObject);
		Engine.RunFrame();
		Unit prey = Play.Unit("Enemy", unit.transform.position + new Vector3(0, 0, 80), 4);
		prey.manipulateHealth(-90);
		Assert.True(Play.Until(() => prey == null, 10));
		unit.manipulateHealth(-60);
		Assert.True(Play.Until(() => unit.getCurrentHealth() > 50, 60));
		Assert.True(Play.Near(unit, SceneLayout.playerCastle, 170));
	}

	[Fact]
	public void HoldingUnitsComeBackToTheirPlace() {
		Play.Load();
		Unit unit = Play.Unit("Player", new Vector3(410, 20, 410));
		unit.changeState("HoldPosition");
		unit.transform.position = new Vector3(410, 20, 530);
		Assert.True(Play.Until(() => Play.Near(unit, new Vector3(410, 20, 410), 20), 60));
	}
}

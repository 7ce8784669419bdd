/*
 * runs each unit state over many frames: Go To with its hold flag, Kill, the Patrol and Defensive
 * routes, Offensive marches on the enemy castle, Strategic patrolling, hunting, fleeing and going
 * home to heal, and HoldPosition returning to its spot. Patrol points are read as the children of
 * named objects. A local Until also tracks the longest path request queue, so tests with several
 * units can bound how many requests pile up.
 */
using System.Collections;
using UnityEngine;
using Xunit;

public class StanceTests {

	static Vector3 Point(string patrol, int index) {
		// points are the named object's children, taken by index
		return GameObject.Find(patrol).transform.GetChild(index).position;
	}

	//runs frames until the condition holds or the seconds pass, keeping the longest path queue seen
	static bool Until(System.Func<bool> condition, float seconds, ref int queue) {
		// the queue is fetched once by reflection and its Count read on every frame; ICollection
		// is enough to read Count
		ICollection requests = (ICollection)Play.Field(Play.Get<PathRequestManager>("GameWorld"), "pathRequestQueue");
		int longest = queue;
		bool held = Play.Until(() => { longest = System.Math.Max(longest, requests.Count); return condition(); }, seconds);
		// the longest length is handed back, so calls sharing one variable keep the maximum over
		// all of them
		queue = longest;
		return held;
	}

	[Fact]
	public void GoToEndsIdleAndTheAIHoldsWhereAsked() {
		Play.Load();
		Unit unit = Play.Unit("Player", new Vector3(410, 20, 410));
		// the true flag has the unit hold its position on arrival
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
		// after 3 s the chaser has left z 410 behind on its way to z 800
		Assert.True(unit.transform.position.z > 420);
		Object.Destroy(enemy.gameObject);
		Engine.RunFrame();
		// with its target destroyed it must turn Idle within a second
		Assert.True(Play.Until(() => unit.getUnitState() == "Idle", 1));
	}

	[Fact]
	public void PatrolsLoopTheirPoints() {
		Play.Load();
		Unit unit = Play.Unit("Player", new Vector3(410, 20, 510));
		// the route is picked by the unit's type and side
		string patrol = "Patrol_" + unit.getUnitType() + "_Player";
		unit.changeState("Patrol");
		Assert.True(Play.Until(() => Play.Near(unit, Point(patrol, 0), 30), 120));
		Assert.True(Play.Until(() => Play.Near(unit, Point(patrol, 1), 30), 120));
		Unit defender = Play.Unit("Player", new Vector3(410, 20, 210));
		defender.changeState("Defensive");
		// a Defensive unit is expected on the Light route whatever its own type
		Assert.True(Play.Until(() => Play.Near(defender, Point("Patrol_Light_Player", 0), 30), 60));
		Assert.True(Play.Until(() => Play.Near(defender, Point("Patrol_Light_Player", 1), 30), 60));
	}

	[Fact]
	public void OffensiveUnitsMarchOnTheEnemyCastleAndHitIt() {
		Play.Load();
		// kind 10, a range Light unit
		Unit unit = Play.Unit("Player", new Vector3(870, 20, 1100), 10);
		Castle castle = Play.Get<Castle>("EnemyCastle");
		// put back on Offensive after a patrol, it marches afresh
		unit.changeState("Offensive");
		Play.Seconds(1);
		unit.changeState("Patrol");
		Play.Seconds(1);
		unit.changeState("Offensive");
		// within 120 s the castle must have lost some of its 1000 health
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
		// the prey is left with 10 health
		prey.manipulateHealth(-90);
		Assert.True(Play.Until(() => prey == null, 10));
		// two go home at once, each asking for its path once
		Unit other = Play.Unit("Player", new Vector3(880, 20, 1100), 4);
		other.changeState("Strategic");
		Play.Seconds(1);
		unit.manipulateHealth(-60);
		other.manipulateHealth(-60);
		int queue = 0;
		// 60 lost leaves each at 40 or less, under 50; each must heal past 50 within 170 of the
		// player castle while no more than 3 requests ever wait
		Assert.True(Until(() => unit.getCurrentHealth() > 50, 90, ref queue));
		Assert.True(Play.Near(unit, SceneLayout.playerCastle, 170));
		Assert.True(Until(() => other.getCurrentHealth() > 50, 90, ref queue));
		Assert.True(Play.Near(other, SceneLayout.playerCastle, 170));
		Assert.InRange(queue, 0, 3);
	}

	[Fact]
	public void AStrategicUnitFleesAStrongerEnemyUntilItIsHome() {
		Play.Load();
		Unit unit = Play.Unit("Player", new Vector3(450, 20, 400), 6);
		unit.changeState("Strategic");
		// it keeps fleeing once the enemy is out of its steering area, till it is on Light ground
		Play.Unit("Enemy", new Vector3(450, 20, 480), 2);
		Assert.True(Play.Until(() => unit.getUnitState() == "Defensive", 30));
		Assert.Equal("Light", unit.getOnWhichTerrain());
	}

	[Fact]
	public void HoldingUnitsComeBackToTheirPlace() {
		Play.Load();
		Unit unit = Play.Unit("Player", new Vector3(410, 20, 410));
		Unit other = Play.Unit("Player", new Vector3(610, 20, 600), 4);
		unit.changeState("HoldPosition");
		other.changeState("HoldPosition");
		unit.transform.position = new Vector3(410, 20, 530);
		other.transform.position = new Vector3(680, 20, 670);
		int queue = 0;
		// both are pushed off their spots, 120 and about 99 away; each must get back within 20 of
		// its own spot within 60 s
		Assert.True(Until(() => Play.Near(unit, new Vector3(410, 20, 410), 20) && Play.Near(other, new Vector3(610, 20, 600), 20), 60, ref queue));
		Assert.InRange(queue, 0, 3);
	}
}

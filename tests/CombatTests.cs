/*
 * drives the seeded scene through Play, spawning units of a chosen kind, giving orders and running
 * frames until a condition holds or a time limit passes. The first test follows one hit and one
 * death through unit state, the grid, both sides' money, the selection, groups, the unit list and
 * both AIs' lists. The others count shots by watching each attacker's timer reset, watch
 * patrolling and offensive units react to an enemy walking in, and check that units sharing a
 * destination spread apart yet all arrive.
 */
using System.Collections;
using UnityEngine;
using Xunit;

public class CombatTests {

	/// <summary>
	/// casts the named field of the AI on the named object to an ArrayList and asks whether it
	/// holds the unit's game object; a wrong field name gives null, so Contains then throws a
	/// NullReferenceException
	/// </summary>
	static bool Holds(string ai, string list, Unit unit) {
		return ((ArrayList)Play.Field(Play.Get<AI>(ai), list)).Contains(unit.gameObject);
	}

	[Fact]
	public void AHitUnitTurnsOnItsAttackerAndItsDeathIsSettled() {
		Play.Load();
		Unit unit = Play.Unit("Player", new Vector3(510, 20, 610), 4);
		Unit friend = Play.Unit("Player", new Vector3(310, 20, 610), 4);
		Unit enemy = Play.Unit("Enemy", new Vector3(510, 20, 650), 1);
		Play.Mouse.addUnitToSelected(unit.gameObject);
		Play.Mouse.addUnitToSelected(friend.gameObject);
		Play.Mouse.makeGroup();
		// only the unit stays selected while the friend stays in the group, so the later checks
		// show that the death empties the selection and leaves the friend with no group
		Play.Mouse.removeUnitFromSelected(friend.gameObject);
		// kind 1 is put 40 from the unit on z, and the unit is expected to turn on it once hit
		enemy.forceKill(unit.gameObject);
		Assert.True(Play.Until(() => unit.getCurrentHealth() < 100, 5));
		Assert.Equal("Killing", unit.getUnitState());
		Assert.Same(enemy.gameObject, Play.Field(unit, "targetedEnemy"));
		float blow = 100 - unit.getCurrentHealth();
		// the damage taken is checked against the enemy's attack with an empty terrain string
		// minus the unit's defence, within 0.75 to 3.5 times that; an expected 20 allows 15 to 70
		float expected = enemy.getCalculatedAtk(unit.gameObject, string.Empty, false) - unit.getCalculatedDef();
		Assert.InRange(blow, expected * 0.75f, expected * 3.5f);
		// the node is read while the unit still stands on it, because the unit can't be read once
		// destroyed; it must be walkable again after the death
		Node node = Play.Get<Grid>("GameWorld").getNodeFromWorldPoint(unit.transform.position);
		unit.manipulateHealth(1 - unit.getCurrentHealth());
		// both sides earn alike each second, so the gap taken before the death should grow by
		// exactly 5 for the kill
		int lead = Play.Generation.getEnemyMoney() - Play.Generation.getPlayerMoney();
		Assert.True(Play.Until(() => unit == null, 5));
		Engine.RunFrame();
		Assert.True(node.walkable);
		Assert.Equal(lead + 5, Play.Generation.getEnemyMoney() - Play.Generation.getPlayerMoney());
		Assert.Equal(0, Play.Mouse.getSelectedAmount());
		Assert.Null(friend.getGroup());
		Assert.Equal(1, GameObject.Find("UnitList").transform.childCount);
		Assert.False(Holds("AI_Player", "units", unit));
		Assert.False(Holds("AI_Enemy", "units_opponent", unit));
		Assert.Equal("Idle", enemy.getUnitState());
	}

	[Fact]
	public void UnitsInReachFireOnTheirAttackDelay() {
		Play.Load();
		Unit range = Play.Unit("Player", new Vector3(430, 20, 480), 7);
		Unit melee = Play.Unit("Player", new Vector3(430, 20, 600), 2);
		Unit enemy = Play.Unit("Enemy", new Vector3(430, 20, 640), 4);
		range.forceKill(enemy.gameObject);
		melee.forceKill(enemy.gameObject);
		int[] shots = new int[2];
		float[] timers = new float[2];
		Unit[] shooters = { range, melee };
		// six seconds at a 1.5 s delay give 4 resets, or 3 if the last lands after the loop ends;
		// at 0.5 s, 12 or 11
		for (float t = 0; t < 6; t += Engine.step) {
			Engine.RunFrame();
			for (int i = 0; i < 2; i++) {
				float timer = (float)Play.Field(shooters[i], "timer");
				// a timer that reads lower than on the frame before has reset, which counts as one
				// shot; timers start at 0, so the first reading never counts
				shots[i] += timer < timers[i] ? 1 : 0;
				timers[i] = timer;
				// all three are healed by 100 every frame so none dies and firing goes on for the
				// whole six seconds
				shooters[i].manipulateHealth(100);
			}
			enemy.manipulateHealth(100);
		}
		// a shot every 1.5 s and every 0.5 s
		Assert.InRange(shots[0], 3, 4);
		Assert.InRange(shots[1], 11, 12);
	}

	[Fact]
	public void PatrollingAndOffensiveUnitsEngageAnEnemyThatComesNear() {
		Play.Load();
		Unit guard = Play.Unit("Player", new Vector3(380, 20, 450), 2);
		Unit attacker = Play.Unit("Player", new Vector3(420, 20, 410), 7);
		Unit enemy = Play.Unit("Enemy", new Vector3(440, 20, 950), 4);
		guard.changeState("Patrol");
		attacker.changeState("Offensive");
		// the enemy walks from z 950 down to z 450, past both units
		enemy.setDestination(new Vector3(440, 0, 450));
		Assert.True(Play.Until(() => Play.Field(attacker, "targetedEnemy") == (object)enemy.gameObject, 30));
		Assert.True(Play.Until(() => enemy == null, 30));
		// with its prey dead the guard is expected back on its patrol
		Assert.Equal("Patrolling", guard.getUnitState());
		float z = attacker.transform.position.z;
		// the attacker must then move more than 50 further along z within 10 s rather than stand
		// where the kill left it
		Assert.True(Play.Until(() => attacker.transform.position.z > z + 50, 10));
	}

	[Fact]
	public void UnitsWalkingTogetherArePushedApartYetAllArrive() {
		Play.Load();
		Unit a = Play.Unit("Player", new Vector3(410, 20, 610), 1);
		// b starts about 4.5 from a (4 on x, 2 on z); after 3 s of walking to the same point they
		// must be 18 to 25 apart
		Unit b = Play.Unit("Player", new Vector3(414, 20, 612), 1);
		// a Light unit is slow on Forest: it comes last, to where the others stand
		Unit slow = Play.Unit("Player", new Vector3(430, 20, 760), 10);
		foreach (Unit unit in new[] { a, b, slow }) {
			unit.setDestination(new Vector3(410, 0, 810));
		}
		Play.Seconds(3);
		Assert.Equal("Going", a.getUnitState());
		Assert.InRange((a.transform.position - b.transform.position).magnitude, 18, 25);
		Assert.True(Play.Until(() => a.getUnitState() == "Idle" && b.getUnitState() == "Idle" && slow.getUnitState() == "Idle", 30));
	}
}

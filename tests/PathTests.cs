/*
 * exercises the pathfinder and walking: requests are answered in the order they were made, ends on
 * blocked nodes are moved to walkable ones, units walk at 20 times their terrain modifier, and the
 * node under a unit is unwalkable while it stands there. Requests go through
 * PathRequestManager.RequestPath, whose callback receives the path and a success flag once frames
 * run. The walk test goes on from one state to the next, so its later steps start where the
 * earlier ones left the unit.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class PathTests {

	[Fact]
	public void RequestsAreAnsweredInOrderWithBlockedEndsSwapped() {
		Play.Load();
		Unit unit = Play.Unit("Player", new Vector3(105, 20, 405));
		List<string> answers = new List<string>();
		Vector3[] around = null;
		// made first, this one must also be answered first
		PathRequestManager.RequestPath(new Vector3(105, 0, 405), new Vector3(305, 0, 405), false, false, unit.gameObject, (path, ok) => answers.Add("first " + ok));
		// the target lies in the Outside block, the start under the unit itself
		PathRequestManager.RequestPath(unit.transform.position, new Vector3(730, 0, 850), false, false, unit.gameObject, (path, ok) => { answers.Add("second " + ok); around = path; });
		Play.Seconds(0.1f);
		Assert.Equal(new[] { "first True", "second True" }, answers);
		Node last = Play.Get<Grid>("GameWorld").getNodeFromWorldPoint(around[around.Length - 1]);
		// the last point of the second path lies on a walkable node, so the blocked target was
		// moved
		Assert.True(last.walkable);
	}

	[Fact]
	public void AUnitWalksItsPathAtTerrainSpeedHoldingTheNodeUnderIt() {
		Play.Load();
		Unit unit = Play.Unit("Player", new Vector3(510, 20, 410));
		Mover mover = unit.GetComponent<Mover>();
		Grid grid = Play.Get<Grid>("GameWorld");
		Node start = grid.getNodeFromWorldPoint(unit.transform.position);
		// a unit makes the node it stands on unwalkable
		Assert.False(start.walkable);
		unit.setDestination(new Vector3(510, 0, 710));
		Play.Seconds(3);
		float speed = 20 * unit.getTerrainModifier(unit.getOnWhichTerrain());
		// three seconds at 20 times the terrain modifier; a modifier of 1 gives 60, accepted from
		// 56 to 62
		Assert.InRange((unit.transform.position - new Vector3(510, 20, 410)).magnitude, speed * 2.8f, speed * 3.1f);
		// having left it, the unit frees the start node
		Assert.True(start.walkable);
		Assert.Equal(20, unit.transform.position.y);
		// asked again mid-walk, it waits where it stands for its path, queued behind two others
		for (int i = 0; i < 2; i++) {
			PathRequestManager.RequestPath(new Vector3(105, 0, 405), new Vector3(305, 0, 405), false, false, unit.gameObject, (path, ok) => { });
		}
		Vector3 asked = unit.transform.position;
		unit.setDestination(new Vector3(510, 0, 710));
		Engine.RunFrame();
		Engine.RunFrame();
		// after two frames it has not moved
		Assert.Equal(asked, unit.transform.position);
		Play.Seconds(15);
		Assert.True((unit.transform.position - new Vector3(510, 20, 710)).magnitude <= 20);
		Assert.Equal("Idle", unit.getUnitState());
		// it ends within 20 of its goal, Idle and holding its node again
		Assert.False(grid.getNodeFromWorldPoint(unit.transform.position).walkable);
		unit.setDestination(new Vector3(510, 0, 300));
		Play.Seconds(1);
		unit.stop_moving();
		Vector3 stopped = unit.transform.position;
		Play.Seconds(1);
		// stop_moving keeps it where it stopped for the next second
		Assert.Equal(stopped, unit.transform.position);
		// onto a diagonal neighbour held by another unit: the swapped start and target meet
		unit.transform.position = new Vector3(510, 20, 610);
		Unit other = Play.Unit("Player", new Vector3(530, 20, 630));
		unit.setDestination(other.transform.position);
		// the other unit is 20 away on both x and z, and the walker must turn Idle within 2 s
		Assert.True(Play.Until(() => unit.getUnitState() == "Idle", 2));
	}

	[Fact]
	public void AWalkFromASwappedStartGoesThroughItAroundTheOutsideBlock() {
		Play.Load();
		Grid grid = Play.Get<Grid>("GameWorld");
		Unit unit = Play.Unit("Player", new Vector3(690, 20, 850), 2);
		unit.setDestination(new Vector3(790, 0, 850));
		bool outside = false;
		// the terrain under the unit is checked every frame on its way from x 690 to x 790, and it
		// must never be Outside
		Assert.True(Play.Until(() => { outside |= grid.getNodeFromWorldPoint(unit.transform.position).getTerrain() == "Outside"; return unit.getUnitState() == "Idle"; }, 30));
		Assert.False(outside);
	}
}

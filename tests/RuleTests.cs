/*
 * checks the combat rules and the parts of pathfinding that do not need a walk: attack multiplied
 * by type, element and ground, a hit that defence absorbs entirely, a castle that ignores a small
 * hit, the heap's order after a cost changes, and a strategic path that bends toward the good
 * terrain of the unit that asks for it.
 */
using UnityEngine;
using Xunit;

public class RuleTests {

	[Fact]
	public void AttackFollowsTypeElementAndTerrainAndDefenceCanStopIt() {
		Play.Load();
		Unit water = Play.Unit("Player", new Vector3(130, 20, 410), 1);
		Unit mud = Play.Unit("Enemy", new Vector3(130, 20, 450), 9);
		GameObject castle = GameObject.Find("EnemyCastle");
		// melee on range 1.25, Water on Mud 1.5, Water on Forest ground 1.25
		Assert.Equal(46.875f, water.getCalculatedAtk(mud.gameObject, "Forest", false), 3);
		// range on melee 0.75, Mud on Water 1.25, Mud on Water ground 0.25
		Assert.Equal(4.6875f, mud.getCalculatedAtk(water.gameObject, "Water", false), 3);
		// the two products, 2.34375 and 0.234375, both put the base attack at 20; against the
		// castle the ground alone counts, 20 on Light and 0 on Outside
		Assert.Equal(20f, water.getCalculatedAtk(castle, "Light"), 3);
		Assert.Equal(0f, water.getCalculatedAtk(castle, "Outside"), 3);
		// a hit of 1 is absorbed entirely by the defence, so getDamage returns false and health
		// stays 100, yet the hit unit still turns Killing
		Assert.False(water.getDamage(mud.gameObject, 1));
		Assert.Equal(100, water.getCurrentHealth());
		Assert.Equal("Killing", water.getUnitState());
		Play.Get<Castle>("EnemyCastle").getDamage(15);
		// 15 damage leaves the castle at its full 1000
		Assert.Equal(1000, Play.Get<Castle>("EnemyCastle").getCurrentHealth());
	}

	[Fact]
	public void TheHeapGivesTheLowestCostFirstAndResortsAnUpdatedItem() {
		Node[] nodes = new Node[5];
		int[,] costs = { { 30, 0 }, { 10, 5 }, { 20, 0 }, { 5, 5 }, { 40, 0 } };
		Heap<Node> heap = new Heap<Node>(nodes.Length);
		for (int i = 0; i < nodes.Length; i++) {
			nodes[i] = new Node(true, "Light", Vector3.zero, i, 0);
			nodes[i].gCost = costs[i, 0];
			nodes[i].hCost = costs[i, 1];
			heap.Add(nodes[i]);
		}
		nodes[4].gCost = 0;
		// summing g and h, the costs are 30, 15, 20, 10 and 40; node 4 drops to 0 and is moved up,
		// so the nodes come out 4, 3, 1, 2, 0
		heap.UpdateItem(nodes[4]);
		Assert.True(heap.Contains(nodes[2]));
		int[] order = new int[nodes.Length];
		for (int i = 0; i < order.Length; i++) {
			// gridX carries each node's index from the constructor
			order[i] = heap.RemoveFirst().gridX;
		}
		Assert.Equal(new[] { 4, 3, 1, 2, 0 }, order);
		Assert.False(heap.Contains(nodes[2]));
	}

	[Fact]
	public void StrategicPathsKeepToTheUnitsGoodTerrain() {
		Play.Load();
		Unit water = Play.Unit("Player", new Vector3(130, 20, 410), 1);
		Vector3[] path = null;
		// from the Forest lane's foot to its head, a Water unit bends into the Water lane
		PathRequestManager.RequestPath(new Vector3(270, 0, 330), new Vector3(270, 0, 1370), true, false, water.gameObject, (found, ok) => path = found);
		Play.Seconds(0.1f);
		// any point at x 250 or less shows the bend into the Water lane
		Assert.Contains(path, point => point.x <= 250);
	}
}

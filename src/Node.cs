/*
 * Grid cell used both for A* search and for occupancy. gCost, hCost and parent hold search state
 * written by Pathfinding, while moving units toggle walkable.
 */
using UnityEngine;

public class Node : IHeapItem<Node> {

	private string terrain;
	private Vector3 worldPosition;
	public int gridX;
	public int gridY;
	public bool walkable;
	public int gCost;
	public int hCost;
	public Node parent;
	int heapIndex;
	
	public Node(bool walkable, string terrain, Vector3 worldPos, int gridX, int gridY) {
		this.terrain = terrain;
		this.worldPosition = worldPos;
		this.gridX = gridX;
		this.gridY = gridY;
		this.walkable = walkable;
	}

	public void setUnwalkable(){
		walkable = false;
	}

	public void setWalkable(){
		walkable = true;
	}

	public string getTerrain(){
		return terrain;
	}

	public Vector3 getWorldPosition(){
		return worldPosition;
	}

	public int fCost {
		get {
			return gCost + hCost;
		}
	}

	public int HeapIndex {
		get {
			return heapIndex;
		}
		set {
			heapIndex = value;
		}
	}

	/// <summary>
	/// Negated so that a lower fCost, or on a tie a lower hCost, compares as greater. For example,
	/// fCost 30 against 40 gives -(-1) = 1.
	/// </summary>
	public int CompareTo(Node nodeToCompare) {
		int compare = fCost.CompareTo(nodeToCompare.fCost);
		if (compare == 0) {
			compare = hCost.CompareTo(nodeToCompare.hCost);
		}
		return -compare;
	}
}

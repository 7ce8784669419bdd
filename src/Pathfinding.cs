/*
 * Runs A* over the Grid, one request at a time, for PathRequestManager. FindPath swaps a blocked
 * start or target node for a nearby walkable one and expands nodes taken from a Heap of Nodes.
 * When strategic, it adds per-node penalties from terrain and the Influence map. It then retraces
 * the result and simplifies it to turning points before reporting back to the manager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;

public class Pathfinding : MonoBehaviour {
	
	private Grid grid;
	private PathRequestManager requestManager;
	private Influence influence;

	void Awake() {
		grid = GetComponent<Grid>();
		requestManager = GetComponent<PathRequestManager>();
		influence = GetComponent<Influence>();
	}

	public void StartFindPath(Vector3 startPos, Vector3 targetPos, bool strategic, bool intoTheEnemy, GameObject unit){
		StartCoroutine(FindPath(startPos,targetPos, strategic, intoTheEnemy, unit));
	}

	IEnumerator FindPath(Vector3 startPos, Vector3 targetPos, bool strategic, bool intoTheEnemy, GameObject unit) {
		Node startNode = grid.getNodeFromWorldPoint(startPos);
		Node targetNode = grid.getNodeFromWorldPoint(targetPos);

		if(startNode != targetNode){
			// A blocked target is replaced by a walkable node near it, unless it is the start's
			// own node.
			if(!targetNode.walkable){
				targetNode = grid.getNearestWalkableNode(startNode, targetNode);
			}
		}

		// A unit's own node is normally blocked by its Mover, so the start is usually swapped as
		// well.
		if(!startNode.walkable){
			startNode = grid.getNearestWalkableNode(targetNode, startNode);
		}
		
		
		// Costs and parents are written on the grid's shared Node objects. A node not yet in
		// openSet is overwritten the first time it is seen, so values left from an earlier search
		// do not carry over.
		Heap<Node> openSet = new Heap<Node>(grid.MaxSize);
		HashSet<Node> closedSet = new HashSet<Node>();
		openSet.Add(startNode);

		Vector3[] waypoints = new Vector3[0];
		bool pathSuccess = false;
		
		while (openSet.Count > 0) {
			Node currentNode = openSet.RemoveFirst();
			closedSet.Add(currentNode);

			if (currentNode == targetNode) {
				pathSuccess = true;
				break;
			}

			foreach (Node neighbour in grid.GetNeighbours(currentNode)) {
				// The target is entered even when blocked, as a target kept on the start's own node is.
				if ((!neighbour.walkable && neighbour != targetNode) || closedSet.Contains(neighbour)) {
					continue;
				}

				int movement_penalty = getMovementPenalty(neighbour, strategic, intoTheEnemy, unit);

				int newMovementCostToNeighbour = currentNode.gCost + grid.GetDistance(currentNode, neighbour) + movement_penalty;
				if (newMovementCostToNeighbour < neighbour.gCost || !openSet.Contains(neighbour)) {
					neighbour.gCost = newMovementCostToNeighbour;
					neighbour.hCost = grid.GetDistance(neighbour, targetNode);
					neighbour.parent = currentNode;

					if (!openSet.Contains(neighbour))
						openSet.Add(neighbour);
					else 
						openSet.UpdateItem(neighbour);
				}
			}

		}

		// The whole search runs within one frame; this yield only delays the reply until the next
		// frame.
		yield return null;
		if(pathSuccess){
			waypoints = RetracePath(startNode, targetNode);
			// A swapped start is the first waypoint, so the unit walks through the node the search
			// started from.
			if(startNode != grid.getNodeFromWorldPoint(startPos)){
				waypoints = new[] { startNode.getWorldPosition() }.Concat(waypoints).ToArray();
			}
		}

		requestManager.FinishedProcessingPath(waypoints, pathSuccess);
	}

	/// <summary>
	/// Adds 16 minus ten times the unit's terrain modifier, so a modifier of 1.0 gives 6 and 0.5
	/// gives 11. Influence then adds or subtracts three times its rounded size. Influence counts as
	/// friendly when its sign matches the unit's side (positive for Player, negative for Enemy):
	/// friendly ground is made cheaper and hostile ground dearer, and intoTheEnemy swaps the two.
	/// The total is floored at 0, and non-strategic searches always get 0.
	/// </summary>
	int getMovementPenalty(Node neighbourNode, bool strategic, bool intoTheEnemy, GameObject unit){
		int movement_penalty = 0;
		
		if(strategic){
			Unit unitComponent = unit.transform.GetComponent<Unit>();
			string unitSide = unitComponent.getUnitSide();
			string unitType = unitComponent.getType();
			
			// Arbitrary value - if terrain is pretty bad, value will be high - if greater bonus, smaller the cost
			float terrainPenalty = 16f - unitComponent.getTerrainModifier(neighbourNode.getTerrain()) * 10f;
			movement_penalty += Mathf.RoundToInt(terrainPenalty);
			
			InfluencePoint[,] influenceMap = influence.getInfluenceMap();
			InfluencePoint iP = influenceMap[neighbourNode.gridX, neighbourNode.gridY];
			float influenceValue = iP.influence;
			
			if(influenceValue != 0){
				int movePenalty = Mathf.RoundToInt(Mathf.Abs(influenceValue)) * 3;
				
				if((influenceValue < 0 && unitSide == "Enemy") || (influenceValue > 0 && unitSide == "Player")){
					if(intoTheEnemy){
						movement_penalty += movePenalty;
					}else{
						movement_penalty -= movePenalty;
					}
				}else if((influenceValue < 0 && unitSide == "Player") || (influenceValue > 0 && unitSide == "Enemy")){
					if(intoTheEnemy){
						movement_penalty -= movePenalty;
					}else{
						movement_penalty += movePenalty;
					}
				}
			}
		}
		
		if(movement_penalty < 0){
			movement_penalty = 0;
		}
		
		return movement_penalty;
	}

	Vector3[] RetracePath(Node startNode, Node endNode) {
		List<Node> path = new List<Node>();
		Node currentNode = endNode;
		
		// The start node only gives the first step's direction: it is no waypoint here, since the
		// unit is already there or FindPath puts a swapped start first.
		while (currentNode != startNode) {
			path.Add(currentNode);
			currentNode = currentNode.parent;
		}
		path.Add(startNode);

		Vector3[] waypoints = SimplifyPath(path);
		Array.Reverse(waypoints);
		return waypoints;
	}

	/// <summary>
	/// The path runs from the target back to the start. A node is kept whenever the step leading to
	/// it changes direction, so the target is always kept and the start never is. For example,
	/// nodes (3,0),(2,0),(1,0),(0,0) keep only the target, and a single-node path keeps nothing.
	/// </summary>
	Vector3[] SimplifyPath(List<Node> path) {
		List<Vector3> waypoints = new List<Vector3>();
		Vector2 directionOld = Vector2.zero;
		
		for (int i = 1; i < path.Count; i ++) {
			Vector2 directionNew = new Vector2(path[i-1].gridX - path[i].gridX, path[i-1].gridY - path[i].gridY);
			if (directionNew != directionOld) {
				waypoints.Add(path[i-1].getWorldPosition()); // Node worldPosition
			}
			directionOld = directionNew;
		}
		return waypoints.ToArray();
	}
}

using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Lays a grid of nodes over the world area, centred on this transform. A node's terrain is the
/// tag of the ground a downward ray hits at its centre; "Outside" or no ground is not walkable.
/// </summary>
public class Grid : MonoBehaviour {

	public Vector2 gridWorldSize;
	public float nodeRadius;
	public int gridSizeX;
	public int gridSizeY;

	private Node[,] grid;
	private float nodeDiameter;
	private Vector3 worldBottomLeft;

	void Awake() {
		nodeDiameter = nodeRadius * 2;
		gridSizeX = Mathf.RoundToInt(gridWorldSize.x / nodeDiameter);
		gridSizeY = Mathf.RoundToInt(gridWorldSize.y / nodeDiameter);
		worldBottomLeft = transform.position - new Vector3(gridWorldSize.x / 2, 0, gridWorldSize.y / 2);
		grid = new Node[gridSizeX, gridSizeY];
		for (int x = 0; x < gridSizeX; x++) {
			for (int y = 0; y < gridSizeY; y++) {
				Vector3 worldPoint = worldBottomLeft + new Vector3(x * nodeDiameter + nodeRadius, 0, y * nodeDiameter + nodeRadius);
				// The ray starts a node radius above the ground, so it passes out of the castles
				// standing on it and reads the ground below.
				RaycastHit hit;
				bool ground = Physics.Raycast(new Ray(worldPoint + Vector3.up * nodeRadius, -Vector3.up), out hit, nodeDiameter);
				string terrain = ground ? hit.transform.tag : string.Empty;
				grid[x, y] = new Node(ground && terrain != "Outside", terrain, worldPoint, x, y);
			}
		}
	}

	public int MaxSize {
		get {
			return gridSizeX * gridSizeY;
		}
	}

	//node under a world point, clamped to the grid
	public Node getNodeFromWorldPoint(Vector3 worldPosition) {
		int x = (int)Mathf.Clamp((worldPosition.x - worldBottomLeft.x) / nodeDiameter, 0, gridSizeX - 1);
		int y = (int)Mathf.Clamp((worldPosition.z - worldBottomLeft.z) / nodeDiameter, 0, gridSizeY - 1);
		return grid[x, y];
	}

	//the up to 8 nodes around a node
	public List<Node> GetNeighbours(Node node) {
		List<Node> neighbours = new List<Node>();
		for (int x = -1; x <= 1; x++) {
			for (int y = -1; y <= 1; y++) {
				int checkX = node.gridX + x;
				int checkY = node.gridY + y;
				if ((x != 0 || y != 0) && checkX >= 0 && checkX < gridSizeX && checkY >= 0 && checkY < gridSizeY) {
					neighbours.Add(grid[checkX, checkY]);
				}
			}
		}
		return neighbours;
	}

	//14 a diagonal step, 10 a straight one
	public int GetDistance(Node nodeA, Node nodeB) {
		int dstX = System.Math.Abs(nodeA.gridX - nodeB.gridX);
		int dstY = System.Math.Abs(nodeA.gridY - nodeB.gridY);
		if (dstX > dstY) {
			return 14 * dstY + 10 * (dstX - dstY);
		}
		return 14 * dstX + 10 * (dstY - dstX);
	}

	//the walkable node nearest to target; of equally near ones, the one nearest to from
	public Node getNearestWalkableNode(Node from, Node target) {
		Node nearest = null;
		int best = int.MaxValue;
		int bestFrom = int.MaxValue;
		foreach (Node node in grid) {
			if (!node.walkable) {
				continue;
			}
			int distance = GetDistance(node, target);
			int distanceFrom = GetDistance(node, from);
			if (distance < best || (distance == best && distanceFrom < bestFrom)) {
				nearest = node;
				best = distance;
				bestFrom = distanceFrom;
			}
		}
		return nearest;
	}
}

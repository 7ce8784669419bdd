using UnityEngine;

/// <summary>
/// One signed influence map the size of the Grid. Units push their influence every few seconds;
/// old influence fades, so the map follows the units instead of piling up.
/// </summary>
public class Influence : MonoBehaviour {

	public float influenceABS = 5f;
	//nodes around the pushed one that get a share, less the farther they are
	private int spreadRadius = 3;
	//seconds in which old influence halves
	private float halfLife = 5f;

	private Grid grid;
	private InfluencePoint[,] influenceMap;

	void Awake() {
		grid = GetComponent<Grid>();
		influenceMap = new InfluencePoint[grid.gridSizeX, grid.gridSizeY];
		for (int x = 0; x < grid.gridSizeX; x++) {
			for (int y = 0; y < grid.gridSizeY; y++) {
				influenceMap[x, y] = new InfluencePoint();
			}
		}
	}

	void Update() {
		float fade = (float)System.Math.Pow(0.5, Time.deltaTime / halfLife);
		foreach (InfluencePoint point in influenceMap) {
			point.influence *= fade;
		}
	}

	public InfluencePoint[,] getInfluenceMap() {
		return influenceMap;
	}

	//adds power at the position's node and less on the nodes around it
	public void UpdateInfluence(Vector3 position, float power) {
		Node node = grid.getNodeFromWorldPoint(position);
		for (int x = node.gridX - spreadRadius; x <= node.gridX + spreadRadius; x++) {
			for (int y = node.gridY - spreadRadius; y <= node.gridY + spreadRadius; y++) {
				if (x >= 0 && x < grid.gridSizeX && y >= 0 && y < grid.gridSizeY) {
					int steps = System.Math.Max(System.Math.Abs(x - node.gridX), System.Math.Abs(y - node.gridY));
					influenceMap[x, y].influence += power / (steps + 1);
				}
			}
		}
	}
}

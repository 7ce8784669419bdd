/*
 * Moves one unit along grid paths and keeps the grid aware of where the unit stands. Every frame,
 * updatePosition marks the unit's current Node unwalkable and frees the node it left, so other
 * searches route around it. setDestination clears the old path and queues a request with
 * PathRequestManager. OnPathFound then lifts the returned waypoints to height 20 and starts the
 * FollowPath coroutine, which calls getCloser once a frame. getCloser blends a steering push from
 * the units SteeringArea reports through avoid with a straight move toward the current waypoint.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Mover : MonoBehaviour {

	private Transform unit;
	private Vector3 currentPosition;

	private Vector3[] path;
	private float speed;

	private GameObject gameWorld;
	private Grid grid;

	private int pathIndex = 0;

	private float rotationSpeed = 5f;

	/// <summary>
	/// Units whose steering trigger overlaps this one, each held at most once. The three avoid
	/// rules read from this list.
	/// </summary>
	List<GameObject> unitsToAvoid = new List<GameObject>();

	/// <summary>
	/// Set once the last waypoint is reached, and cleared whenever a new path is requested or stop
	/// is called.
	/// </summary>
	public bool reached = false;
	private Rigidbody unitBody;
	private Node nodeBefore;
	private bool avoiding = false;

	public bool showPath = true;

	Vector3 destination = Vector3.zero;

	public string getCurrentTerrain(){
		Node n = grid.getNodeFromWorldPoint(currentPosition);
		return n.getTerrain();
	}

	void Awake(){
		unit = gameObject.transform;
		currentPosition = unit.position;

		gameWorld = GameObject.Find("GameWorld");	
		grid = gameWorld.GetComponent<Grid>();
		
		unitBody = gameObject.GetComponent<Rigidbody>();
	}
	
	void Update () {
		updatePosition();
	}

	void updatePosition(){
		currentPosition = unit.position;
		Node thisNode = grid.getNodeFromWorldPoint(currentPosition);
		// Occupancy: the node under the unit is blocked every frame, and the previous node is
		// freed only when the unit has moved onto another node.
		thisNode.setUnwalkable();
		if(nodeBefore != null && thisNode != nodeBefore){
			nodeBefore.setWalkable();
		}
		nodeBefore = thisNode;
	}

	//frees the node the unit holds, once the unit has died
	public void freeNode(){
		if(nodeBefore != null){
			nodeBefore.setWalkable();
		}
	}

	public void setSpeed(float speed){
		this.speed = speed;
	}

	public void setDestination(Vector3 finalDestination, bool strategic, bool intoTheEnemy){
		reached = false;
		path = null;
		destination = Vector3.zero;
		pathIndex = 0;
		// Stopping by name matches the string-started FollowPath, so the unit stands still until
		// OnPathFound answers. The strategic and intoTheEnemy flags only shape the search cost.
		StopCoroutine("FollowPath");
		
		PathRequestManager.RequestPath(currentPosition, finalDestination, strategic, intoTheEnemy, gameObject, OnPathFound);
	}

	public void stop(){
		StopCoroutine("FollowPath");
		pathIndex = 0;
		reached = false;
		path = null;
		destination = Vector3.zero;
	}

	void OnDrawGizmos(){
		if(showPath){
			if(path != null){
				for (int i = pathIndex; i < path.Length; i ++) {
					Gizmos.color = Color.black;
					Gizmos.DrawCube(path[i], Vector3.one * (grid.nodeRadius * 2 - .1f));
	
					if (i == pathIndex) {
						Gizmos.DrawLine(transform.position, path[i]);
					}
					else {
						Gizmos.DrawLine(path[i-1],path[i]);
					}
				}
			}
		}
	}

	public void OnPathFound(Vector3[] newPath, bool pathSuccessful) {
		// A failed search leaves the unit stopped with no path, because setDestination already
		// cleared it.
		if (pathSuccessful) {
			reached = false;
			path = risePath(newPath); // rise path
			pathIndex = 0;
			StopCoroutine("FollowPath");
			StartCoroutine("FollowPath");
		}
	}

	Vector3[] risePath(Vector3[] path){
		Vector3[] risedPath = new Vector3[path.Length];
		for(int i = 0; i < path.Length; i++){
			// Every waypoint's height is replaced by 20, so the unit travels at that height
			// whatever the node's height.
			risedPath[i] = new Vector3(path[i].x, 20, path[i].z);
		}
		return risedPath;
	}

	IEnumerator FollowPath() {
		if(path.Length > 0){
			destination = path[0];

			while (true) {
				// Exact equality works because MoveTowards lands exactly on the target once the
				// remaining distance fits within one step.
				if(transform.position == destination){
					pathIndex ++;
					if (pathIndex >= path.Length) {
						reached = true;
						path = null;
						destination = Vector3.zero;
						yield break;
					}
					destination = path[pathIndex];
				}
				getCloser();
				yield return null;
			}
		}
		// A path with no waypoints ends next to where the unit stands.
		reached = true;
		path = null;
	}

	/* STEERING */

	public void removeUnitFromAvoid(GameObject unit){
		if(unitsToAvoid.Count > 0){
			for(int i = 0; i < unitsToAvoid.Count; i++){
				GameObject go = unitsToAvoid[i];
				if(go == unit){
					unitsToAvoid.RemoveAt(i);
					break;
				}
			}
		}
	}

	public void addUnitToAvoid(GameObject otherUnit){
		if(!unitsToAvoid.Contains(otherUnit)){
			unitsToAvoid.Add(otherUnit);
		}
	}
	
	public void avoid(GameObject otherUnit, string place){
		if(place == "enter"){
			addUnitToAvoid(otherUnit);
		}else if(place == "exit"){
			removeUnitFromAvoid(otherUnit);
		}
	}

	/// <summary>
	/// Pulls toward the average local position of the avoided units, scaled by 1/100. For example,
	/// a single neighbour 50 units away gives a pull of 0.5. It divides by the list count, so it is
	/// called only when the list is non-empty.
	/// </summary>
	Vector3 avoid_rule_1(){
		Vector3 r1 = Vector3.zero;
		for (int i = 0; i < unitsToAvoid.Count; i++) {
			GameObject other =  unitsToAvoid[i];
			r1 += other.transform.localPosition;
		}

		r1 = r1 / unitsToAvoid.Count;
		r1 = (r1 - transform.localPosition);
		r1 = r1 / 100;

		return r1;
	}

	/// <summary>
	/// Pushes away from each avoided unit closer than 20 units by the full offset; units farther
	/// away add nothing.
	/// </summary>
	Vector3 avoid_rule_2(){
		Vector3 r2 = Vector3.zero;
		for (int i = 0; i < unitsToAvoid.Count; i++) {
			GameObject other =  unitsToAvoid[i];
			if ((other.transform.position - transform.position).magnitude < 20) {
				r2 -= (other.transform.position - transform.position);
			}
		}
		
		return r2;
	}
	
	/// <summary>
	/// Velocity matching: the average velocity of the avoided units minus this unit's own, divided
	/// by 8. Each avoided unit must have a Rigidbody.
	/// </summary>
	Vector3 avoid_rule_3(){
		Vector3 r3 = Vector3.zero;
		for (int i = 0; i < unitsToAvoid.Count; i++) {
			GameObject other =  unitsToAvoid[i];
			r3 += other.GetComponent<Rigidbody> ().velocity;
		}
		r3 = r3 / unitsToAvoid.Count;
		r3 = (r3 - unitBody.velocity) / 8;
		
		return r3;
	}

	/* END OF STEERING */

	private void getCloser(){
		// Steered among the units met, once a frame before the step; destroyed ones are dropped.
		// The push stays under half the step, so a steered unit still gains on its waypoint.
		unitsToAvoid.RemoveAll(other => other == null);
		if(unitsToAvoid.Count > 0){
			transform.position += Vector3.MoveTowards(Vector3.zero, (avoid_rule_1() + avoid_rule_2() + avoid_rule_3()) * Time.deltaTime, speed * Time.deltaTime / 2);
		}
		if(!avoiding){
			Vector3 dir = (destination - transform.position).normalized;
			Quaternion newRot = Quaternion.LookRotation(dir);
			transform.rotation = Quaternion.Slerp(transform.rotation, newRot, Time.deltaTime * rotationSpeed);

			transform.position = Vector3.MoveTowards(transform.position, destination, speed * Time.deltaTime);
		}
	}

}

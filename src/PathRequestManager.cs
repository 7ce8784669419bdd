/*
 * Serializes path searches: requests queue here and run one at a time through the Pathfinding on
 * the same object. Each result goes back to the requester's callback before the next request
 * starts. A single static instance, set in Awake, serves all callers, so RequestPath needs that
 * Awake to have run.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class PathRequestManager : MonoBehaviour {

	Queue<PathRequest> pathRequestQueue = new Queue<PathRequest>();
	PathRequest currentPathRequest;

	static PathRequestManager instance;
	Pathfinding pathfinding;

	bool isProcessingPath;

	void Awake() {
		instance = this;
		pathfinding = GetComponent<Pathfinding>();
	}

	public static void RequestPath(Vector3 pathStart, Vector3 pathEnd, bool strategic, bool intoTheEnemy, GameObject unit, Action<Vector3[], bool> callback) {
		PathRequest newRequest = new PathRequest(pathStart,pathEnd, strategic, intoTheEnemy, unit, callback);
		instance.pathRequestQueue.Enqueue(newRequest);
		instance.TryProcessNext();
	}

	void TryProcessNext() {
		if (!isProcessingPath && pathRequestQueue.Count > 0) {
			currentPathRequest = pathRequestQueue.Dequeue();
			isProcessingPath = true;
			pathfinding.StartFindPath(currentPathRequest.pathStart, currentPathRequest.pathEnd, currentPathRequest.strategic, currentPathRequest.intoTheEnemy, currentPathRequest.unit);
		}
	}

	public void FinishedProcessingPath(Vector3[] path, bool success) {
		currentPathRequest.callback(path, success);
		// The busy flag is cleared only after the callback, so a request made inside the callback
		// waits in the queue and is started by the TryProcessNext call below.
		isProcessingPath = false;
		TryProcessNext();
	}

	struct PathRequest {
		public Vector3 pathStart;
		public Vector3 pathEnd;
		public bool strategic;
		public bool intoTheEnemy;
		public GameObject unit;
		public Action<Vector3[], bool> callback;

		public PathRequest(Vector3 _start, Vector3 _end, bool _strategic, bool _intoTheEnemy, GameObject _unit, Action<Vector3[], bool> _callback) {
			pathStart = _start;
			pathEnd = _end;
			callback = _callback;
			strategic = _strategic;
			intoTheEnemy = _intoTheEnemy;
			unit = _unit;
		}
	}
}

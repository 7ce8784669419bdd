/*
 * Trigger on a child of a unit that reports other units entering or leaving to the parent's Mover
 * avoid list. It also tells the parent Unit when an opposing unit comes near or moves away.
 */
using UnityEngine;

public class SteeringArea : MonoBehaviour {

	private Unit unit;
	private Mover mover;

	void Awake(){
		unit = transform.parent.GetComponent<Unit>();
		mover = transform.parent.GetComponent<Mover>();
	}

	void OnTriggerEnter(Collider hit){
		GameObject other = hit.gameObject;
		if(other.tag == "Unit"){
			mover.avoid(other, "enter");
			if(ifEnemy(other)){ unit.enemyIsNearby(true, other); }
		}
	}

	void OnTriggerStay(Collider hit){
		GameObject other = hit.gameObject;
		if(other.tag == "Unit"){
			// Mover.avoid acts only on enter and exit, so a stay call changes nothing.
			mover.avoid(other, "stay");
		}
	}

	void OnTriggerExit(Collider hit){
		GameObject other = hit.gameObject;
		if(other.tag == "Unit"){
			mover.avoid(other, "exit");
			if(ifEnemy(other)){ unit.enemyIsNearby(false, other); }
		}
	}

	private bool ifEnemy(GameObject other){
		string otherSide = other.GetComponent<Unit>().getUnitSide();
		string unitSide = unit.getUnitSide();

		if(otherSide == unitSide){
			return false;
		}

		return true;
	}

}

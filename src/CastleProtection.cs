/*
 * A trigger zone under a castle that sorts units entering it by side: friendly units go to a
 * recover list and opposing units to an attack list, and the matching AI is notified on every
 * entry and exit. Once per second after a one-second delay, every friendly unit in range gains
 * health and one random opposing unit in range is shot with a bullet sent from the castle.
 */
using UnityEngine;
using System.Collections;

public class CastleProtection : MonoBehaviour {
	private Castle castle;
	private ArrayList recoverList = new ArrayList();
	private ArrayList attackList = new ArrayList();

	private int recoverAmount = 10;
	private float attackDelay;
	private float recoverDelay;
	
	public GameObject bullet;

	protected AI ai;
	private string castleSide;
	
	void Start () {

		attackDelay = 1f;
		recoverDelay = 1f;
		
		// The side comes from the parent Castle and must be known before getAI builds the "AI_"
		// child name.
		castleSide = getSide();
		getAI();

		castle = transform.parent.GetComponent<Castle>();
		InvokeRepeating("recoverUnits", recoverDelay, 1f);
		InvokeRepeating("attackUnits", attackDelay, 1f);
	}


	void getAI()
	{
		ai = GameObject.FindGameObjectWithTag("AI").transform.FindChild("AI_"+castleSide).GetComponent<AI>();
	}

	string getSide(){
		return this.transform.parent.GetComponent<Castle>().getCastleSide();
	}

	void notifyAI(GameObject unit,string action,ArrayList additionalInfo=null){
		ai.getNotify(unit,action,additionalInfo);
	}

	void OnTriggerEnter(Collider hit){
		if(hit.transform.tag == "Unit"){
			string unitSide = hit.transform.GetComponent<Unit>().getUnitSide();
			if(unitSide == castle.getCastleSide()){
				recoverList.Add(hit.gameObject);
				notifyAI(hit.gameObject, "YU_recovering");
			} else {
				attackList.Add(hit.gameObject);
				notifyAI(hit.gameObject, "EU_inCastleRange");
			}
		}
	}
	
	void OnTriggerExit(Collider hit){
		if(hit.transform.tag == "Unit" ){
			string unitSide = hit.transform.GetComponent<Unit>().getUnitSide();
			if(unitSide == castle.getCastleSide()){
				removeFromRecover(hit.gameObject);	
				notifyAI(hit.gameObject, "YU_leftCastleZone");
			} else {
				removeFromAttacking(hit.gameObject);
				notifyAI(hit.gameObject, "EU_isOutFromCastleRange");
			}
			
		}
	}
	
	/// <summary>
	/// Removes only the first matching entry; both removal methods leave an empty or unmatched list
	/// unchanged.
	/// </summary>
	public void removeFromRecover(GameObject unit){
		if(recoverList.Count > 0){
			for(int i=0; i < recoverList.Count; i++){
				GameObject  unt = (recoverList[i] as GameObject);
				if(unt == unit){
					recoverList.RemoveAt(i);
					break;
				}
			}
		}
	}

	public void removeFromAttacking(GameObject unit){
		if(attackList.Count > 0){
			for(int i=0; i < attackList.Count; i++){
				GameObject  unt = (attackList[i] as GameObject);
				if(unt == unit){
					attackList.RemoveAt(i);
					break;
				}
			}
		}
	}
	
	void recoverUnits(){
		if(recoverList.Count != 0)
		{
			for(int i=0; i < recoverList.Count; i++){
				GameObject unit = recoverList[i] as GameObject;
				// Each friendly unit in range gains 10 health per one-second tick.
				unit.GetComponent<Unit>().manipulateHealth(recoverAmount);
			}
		}
	}
	
	void attackUnits(){
		if(attackList.Count != 0){
			// Picks any index from 0 to Count-1, so every opposing unit in range can be chosen.
			int rand_num = Random.Range(0, attackList.Count);
			GameObject unit = attackList[rand_num]as GameObject;
			attack(unit);
		}	
	}

	void attack(GameObject target){
		Quaternion rot = castle.transform.rotation;
		GameObject bullet_dup = Instantiate(bullet,castle.transform.position,rot) as GameObject;
		Bullet bulletScript = bullet_dup.GetComponent<Bullet>();
		// The sender is the castle, whose attack value does not depend on the target, so setting
		// the sender before the target works here.
		bulletScript.setSender(castle.gameObject);
		bulletScript.setTarget(target);
		bulletScript.shoot();
	}
}

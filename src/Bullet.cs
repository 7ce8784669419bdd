/*
 * A projectile that carries a damage value from its sender, a Unit or, for any other tag, a
 * Castle, and flies to one target object. shoot pushes it toward the target through its Rigidbody
 * and schedules its removal after one second; on touching that target it damages the target's Unit
 * or Castle and destroys itself.
 */
using UnityEngine;

public class Bullet : MonoBehaviour {
	/// <summary>
	/// The direction is normalised in shoot, so the force has this size at any distance.
	/// </summary>
	private float bulletSpeed = 10000f;
	private GameObject target;
	private GameObject sender;

	private float senderAtk;

	private string targetTag = string.Empty;
	private string senderTag = string.Empty;

	public void setTarget(GameObject target){
		this.target = target;
		targetTag = target.tag;
	}

	/// <summary>
	/// For a Unit sender the attack is computed against the target field, so setTarget must already
	/// have been called; a Castle sender's attack does not read the target.
	/// </summary>
	public void setSender(GameObject sender){
		this.sender = sender;
		senderTag = sender.tag;
		if(senderTag == "Unit")
		{
			senderAtk = sender.GetComponent<Unit>().getCalculatedAtk(target, string.Empty, true);
		} else {
			senderAtk = sender.GetComponent<Castle>().getCastleAttack();
		}
	}


	// Update is called once per frame
	void Update () {
	}

	void OnTriggerEnter(Collider hit){

		// Other colliders are ignored, and the bullet flies on until its one-second timeout.
		if(hit.gameObject == target)
		{
			if(targetTag == "Unit")
			{
				if(target.GetComponent<Unit>().getDamage(sender,senderAtk))
				{
					// A true result from getDamage calls targetIsDead on the sender Unit, if it
					// still exists.
					if(senderTag == "Unit" && sender != null)
						sender.GetComponent<Unit>().targetIsDead();
				}
			} else if(targetTag == "Castle")
			{
				target.GetComponent<Castle>().getDamage(senderAtk);
			}


			Destroy(gameObject);
		}
	}

	public void shoot(){
		Rigidbody rb = gameObject.GetComponent<Rigidbody>();
		Vector3 dir = target.transform.position - sender.transform.position;
		float dist = dir.magnitude;
		// Dividing by the length gives a unit vector; sender and target must not be at the same
		// position, or the length is zero.
		Vector3 newDir = dir / dist;
		rb.AddForce(newDir * bulletSpeed);
		
		Destroy(gameObject, 1.0f);
	}
}

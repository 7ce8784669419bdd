/*
 * Deactivates its GameObject once more than timeout seconds of frame time have passed, resetting
 * the counter so a reactivated object waits again.
 */
using UnityEngine;

public class DestroySelf : MonoBehaviour {

	private float time;
	public float timeout = 0.5f;

	void Update()
	{
		time += Time.deltaTime;

		if(time > timeout){
			time = 0;
			gameObject.SetActive(false);
		}
	}

	public void SetTimeOut(float t)
	{
		timeout = t;
	}

	public void ResetTime()
	{
		time = 0f;
	}

}

using UnityEngine;

/// <summary>
/// Fades a full-screen texture: direction 1 to opaque, -1 to clear.
/// </summary>
public class Fading : MonoBehaviour {

	public Texture2D fadeOutTexture;
	//alpha per second
	public float fadeSpeed = 0.8f;

	private float alpha = 0f;
	private int fadeDir = -1;

	void OnGUI() {
		alpha = Mathf.Clamp(alpha + fadeDir * fadeSpeed * Time.deltaTime, 0, 1);
		GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, alpha);
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), fadeOutTexture);
	}

	//returns the seconds the fade takes
	public float beginFade(int direction) {
		fadeDir = direction;
		return 1 / fadeSpeed;
	}
}

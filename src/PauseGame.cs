/*
 * Toggles pause on the Pause input button by setting Time.timeScale to 0 or 1 and showing or
 * hiding the PauseMenu canvas through its alpha. Update keeps running at time scale 0, so the same
 * button also resumes.
 */
using UnityEngine;

public class PauseGame : MonoBehaviour {

	public bool pauseState;

	void Start(){
		pauseState = false;
		hidePauseMenu();
	}

	void Update(){
		pause();
	}

	private void pause(){
		if(Input.GetButtonDown ("Pause")){
			if(pauseState){
				resumeGame();
			}else{
				freezeGame();
			}
		}
	}

	private void freezeGame(){
		Time.timeScale = 0;
		pauseState = !pauseState;
		showPauseMenu();
	}

	public void resumeGame(){
		if(!pauseState){ return; }

		Time.timeScale = 1;
		pauseState = !pauseState;
		hidePauseMenu();
	}

	public void restartGame(){
		if(!pauseState){ return; }

		// Resumes first, so the time scale is back to 1 before MenuButton.game runs.
		resumeGame();
		GetComponent<MenuButton>().game();
	}

	public void exitGame(){
		if(!pauseState){ return; }

		resumeGame();
		GetComponent<MenuButton>().exit();
	}

	private void showPauseMenu(){
		GameObject.Find("PauseMenu").GetComponent<CanvasGroup>().alpha = 1;
	}

	private void hidePauseMenu(){
		GameObject.Find("PauseMenu").GetComponent<CanvasGroup>().alpha = 0;
	}

}

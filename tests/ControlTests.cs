/*
 * covers control above single units: the Enemy AI buying with its money and switching between its
 * STRATEGY, ATTACK and DEFENSE modes, a total war in which player orders and buying change
 * nothing, the pause menu, and the camera. Each test loads the seeded scene, sets money or input
 * directly, runs frames and reads private fields through Play.Field where no getter exists. The AI
 * test's steps build on one another: unit counts carry over from one purchase to the next.
 */
using System.Collections;
using UnityEngine;
using Xunit;

public class ControlTests {

	//a side's units, or those of them whose state the condition picks
	static int Units(string side, System.Func<string, bool> condition = null) {
		int count = 0;
		foreach (GameObject unit in GameObject.FindGameObjectsWithTag("Unit")) {
			if (unit.GetComponent<Unit>().getUnitSide() == side && (condition == null || condition(unit.GetComponent<Unit>().getUnitState()))) {
				count++;
			}
		}
		return count;
	}

	[Fact]
	public void TheAIBuysTracksAndSwitchesBetweenStrategyAttackAndDefense() {
		// only the Enemy AI is switched on, not total war
		Play.Load(false, true);
		AI ai = Play.Get<AI>("AI_Enemy");
		Play.Generation.currentMoneyEnemy = 10;
		Play.Seconds(0.1f);
		// a unit costs 10, so 10 money buys one within 0.1 s; 50 later buys five more, which gives
		// the 6 below
		Assert.Equal(1, Units("Enemy"));
		GameObject first = GameObject.Find("EnemyUnit");
		// a new enemy unit must also show up in the Player AI's opponent list
		Assert.True(((ArrayList)Play.Field(Play.Get<AI>("AI_Player"), "units_opponent")).Contains(first));
		Assert.Equal("STRATEGY", Play.Field(ai, "AI_state"));
		// a unit bought in STRATEGY mode is given Defensive
		Assert.Equal("Defensive", first.GetComponent<Unit>().getUnitState());
		Play.Generation.currentMoneyEnemy = 50;
		Play.Seconds(0.2f);
		Assert.Equal(6, Units("Enemy"));
		Assert.Equal("ATTACK", Play.Field(ai, "AI_state"));
		Assert.NotEmpty((ArrayList)Play.Field(ai, "units_offensive"));
		// a unit bought in ATTACK, and one in DEFENSE, gets that mode's order
		Play.Generation.currentMoneyEnemy = 10;
		Play.Seconds(0.1f);
		Assert.Equal(7, Units("Enemy"));
		// all seven, the six bought before ATTACK included, must now be Offensive
		Assert.Equal(0, Units("Enemy", state => state != "Offensive"));
		for (int i = 0; i < 4; i++) {
			// four player units stand 120 in front of the enemy castle at x offsets -60, -20, 20
			// and 60, all of which the AI must count as in its castle range
			Play.Unit("Player", SceneLayout.enemyCastle + new Vector3(-60 + 40 * i, 0, -120));
		}
		Play.Seconds(0.1f);
		Assert.Equal(4, ((ArrayList)Play.Field(ai, "units_opponent_inYourCastleRange")).Count);
		Assert.Equal("DEFENSE", Play.Field(ai, "AI_state"));
		Play.Generation.currentMoneyEnemy = 10;
		Play.Seconds(0.1f);
		// after the purchase in DEFENSE no enemy unit is left Idle
		Assert.Equal(0, Units("Enemy", state => state == "Idle"));
		Assert.False(ai.AI_activation());
		Play.Generation.currentMoneyEnemy = 10;
		Play.Seconds(0.1f);
		// even with AI_activation returning false, another 10 money buys an eighth unit
		Assert.Equal(8, Units("Enemy"));
	}

	[Fact]
	public void InATotalWarBothAIsFightAndThePlayerIsRefused() {
		Play.Load(true);
		// total war switches the Enemy AI on as well, and after 11 s each side has exactly one
		// unit
		Play.Seconds(11);
		Assert.Equal(1, Units("Player"));
		Assert.Equal(1, Units("Enemy"));
		Unit unit = GameObject.Find("PlayerUnit").GetComponent<Unit>();
		string state = unit.getUnitState();
		Play.Click(unit.transform.position);
		Play.Mouse.selectAll();
		// selectAll picks up nothing, and the click before it must not have selected the unit
		// either
		Assert.Equal(0, Play.Mouse.getSelectedAmount());
		Play.Mouse.addUnitToSelected(unit.gameObject);
		Play.Mouse.giveActionToSelected("Patrol");
		((UnitListItem)Play.Field(unit, "referenceInList")).setStrategic();
		// neither the Patrol order nor the row's Strategic button may change the state read before
		// them
		Assert.Equal(state, unit.getUnitState());
		Play.Generation.currentMoneyPlayer = 10;
		Play.Generation.makeUnit("Player");
		// with 10 money the player's own purchase is refused and the money stays at 10
		Assert.Equal(10, Play.Generation.getPlayerMoney());
	}

	[Fact]
	public void PauseFreezesTimeAndRestartOrExitWorkOnlyWhilePaused() {
		Play.Load();
		PauseGame pause = Play.Get<PauseGame>("_GM");
		CanvasGroup menu = Play.Get<CanvasGroup>("PauseMenu");
		pause.exitGame();
		pause.restartGame();
		// unpaused, exit and restart must do nothing
		Assert.False(Application.quitRequested);
		Assert.Null(Application.levelRequested);
		Input.PressButton("Pause");
		Engine.RunFrame();
		Assert.Equal(0, Time.timeScale);
		// one press freezes time and shows the menu; the next press undoes both
		Assert.Equal(1, menu.alpha);
		Input.PressButton("Pause");
		Engine.RunFrame();
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(0, menu.alpha);
		Input.PressButton("Pause");
		Engine.RunFrame();
		pause.restartGame();
		// paused, restart asks for the Game level and puts the time scale back to 1
		Assert.Equal("Game", Application.levelRequested);
		Assert.Equal(1, Time.timeScale);
		Input.PressButton("Pause");
		Engine.RunFrame();
		pause.exitGame();
		Assert.True(Application.quitRequested);
	}

	[Fact]
	public void TheCameraPansZoomsOverTheViewAndStaysInBounds() {
		Play.Load();
		Camera camera = Camera.main;
		Vector3 start = camera.transform.position;
		Input.SetAxis("Horizontal", 1);
		Input.SetAxis("Vertical", -1);
		Input.mousePosition = new Vector3(500, 400, 0);
		Input.SetAxis("Mouse ScrollWheel", 1);
		Engine.RunFrame();
		// one frame with the axes at +1 and -1 moves the camera 15 on x and -15 on z, and a scroll
		// of 1 with the pointer on screen narrows the view to 45
		Assert.Equal(start + new Vector3(15, 0, -15), camera.transform.position);
		Assert.Equal(45, camera.fieldOfView);
		Input.SetAxis("Mouse ScrollWheel", 10);
		Engine.RunFrame();
		// a scroll of 10 would go past the narrowest view, so it stops at 15
		Assert.Equal(15, camera.fieldOfView);
		Input.mousePosition = new Vector3(-5, 400, 0);
		Input.SetAxis("Mouse ScrollWheel", -10);
		Engine.RunFrame();
		// at x -5 the pointer is off the view, so this scroll is ignored and the view stays at 15
		Assert.Equal(15, camera.fieldOfView);
		camera.transform.position = new Vector3(-100, 1000, 13000);
		Engine.RunFrame();
		// a position out of bounds is pulled back: x -100 to 0 and z 13000 to 6 * 1700 + 1700 =
		// 11900, with y kept at 1000
		Assert.Equal(new Vector3(0, 1000, 6 * 1700 + 1700), camera.transform.position);
	}
}

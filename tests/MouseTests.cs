/*
 * feeds the mouse screen positions projected from world points through the main camera, then
 * checks hover highlight and cursor, click and shift-click selection, the drag box, right-click
 * moves and attacks, and the select-all and order buttons. A click spans two frames in Play.Click,
 * pressing on one and releasing on the next, so each click has had its effect before the next
 * assertion.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MouseTests {

	static bool Selected(Unit unit) {
		return Play.Mouse.isUnitIsSelected(unit.gameObject);
	}

	[Fact]
	public void HoverLightsAndClicksSelect() {
		Play.Load();
		Unit a = Play.Unit("Player", new Vector3(410, 20, 410));
		Unit b = Play.Unit("Player", new Vector3(610, 20, 410));
		Unit enemy = Play.Unit("Enemy", new Vector3(510, 20, 650));
		Play.Point(a.transform.position);
		Engine.RunFrame();
		Assert.True(a.transform.FindChild("Highlight").gameObject.active);
		Assert.Equal(Play.Mouse.highlightPlayerColor.g, a.transform.FindChild("Highlight").GetComponent<Light>().color.g);
		// hovering a player unit lights it in the player colour and shows the select cursor
		Assert.Same(Play.Mouse.selectCursor, Cursor.texture);
		Play.Point(enemy.transform.position);
		Engine.RunFrame();
		Assert.False(a.transform.FindChild("Highlight").gameObject.active);
		// moving onto the enemy puts out the first highlight and shows the attack cursor
		Assert.Same(Play.Mouse.attackCursor, Cursor.texture);
		Play.Click(a.transform.position);
		Assert.True(Selected(a));
		Assert.True(a.transform.FindChild("Selected").gameObject.active);
		Input.SetKey(KeyCode.LeftShift, true);
		Play.Click(b.transform.position);
		Play.Click(a.transform.position);
		Input.SetKey(KeyCode.LeftShift, false);
		Assert.False(Selected(a));
		// with shift held, one click adds b and a second click takes a back out
		Assert.True(Selected(b));
		Play.Click(enemy.transform.position);
		Assert.False(Selected(enemy));
		Play.Click(new Vector3(300, 0, 200));
		// enemies can't be selected, and a click on empty ground clears the selection
		Assert.Equal(0, Play.Mouse.getSelectedAmount());
	}

	[Fact]
	public void ADragBoxSelectsExactlyThePlayerUnitsInside() {
		Play.Load();
		Unit inside = Play.Unit("Player", new Vector3(410, 20, 610));
		Unit outside = Play.Unit("Player", new Vector3(410, 20, 10));
		// outside is selected first, so the drag must replace the selection rather than add to it
		Play.Mouse.addUnitToSelected(outside.gameObject);
		Play.Point(new Vector3(350, 0, 550));
		Input.PressMouseButton(0);
		Engine.RunFrame();
		Play.Point(new Vector3(470, 0, 670));
		Engine.RunFrame();
		Input.ReleaseMouseButton(0);
		// the box runs from (350, 550) to (470, 670) over three frames, press, move and release,
		// and encloses inside at (410, 610)
		Engine.RunFrame();
		Assert.True(Selected(inside));
		Assert.False(Selected(outside));
	}

	[Fact]
	public void RightClicksSendTheSelectionOrSetItOnAnEnemy() {
		Play.Load();
		Unit unit = Play.Unit("Player", new Vector3(410, 20, 410));
		Unit enemy = Play.Unit("Enemy", new Vector3(810, 20, 810));
		Play.Mouse.addUnitToSelected(unit.gameObject);
		Play.Click(new Vector3(450, 0, 410), 1);
		Assert.Equal("Going", unit.getUnitState());
		Assert.NotNull(GameObject.Find("SelectedPoint"));
		Play.Seconds(0.6f);
		// the right click drops a SelectedPoint marker that is gone within 0.6 s
		Assert.Null(GameObject.Find("SelectedPoint"));
		Assert.True(Play.Until(() => unit.getUnitState() == "Idle", 20));
		Play.Click(enemy.transform.position, 1);
		Assert.Equal("Killing", unit.getUnitState());
		Assert.Same(enemy.gameObject, Play.Field(unit, "targetedEnemy"));
		// the camera is moved so that the enemy castle is on screen before it is clicked
		Camera.main.transform.position = new Vector3(500, 1000, 1500);
		Play.Click(SceneLayout.enemyCastle, 1);
		Assert.Same(GameObject.Find("EnemyCastle"), Play.Field(unit, "targetedEnemy"));
	}

	[Fact]
	public void ButtonsSelectAllAllOfATypeAndGiveAState() {
		Play.Load();
		Unit[] units = new Unit[4];
		for (int i = 0; i < units.Length; i++) {
			units[i] = Play.Unit("Player", new Vector3(110 + 100 * i, 20, 410));
		}
		Play.Unit("Enemy", new Vector3(510, 20, 610));
		Play.Mouse.selectAll();
		Assert.Equal(4, Play.Mouse.getSelectedAmount());
		string type = units[2].getUnitType();
		Play.Mouse.selectAll(type);
		foreach (Unit unit in units) {
			// selecting by type leaves selected exactly the units of that type
			Assert.Equal(unit.getUnitType() == type, Selected(unit));
		}
		Play.Mouse.giveActionToSelected("Defensive");
		Assert.Equal("Defensive", units[2].getUnitState());
	}
}

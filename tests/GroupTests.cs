/*
 * checks groups and unit list rows, each row being read from its unit's private referenceInList
 * field. A formation order on two selected units makes no group, but makeGroup does, and on three
 * units a formation does, with that formation kept. Rows can select the whole group or their own
 * unit, take shift into account, set the unit's state and show its action and health.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GroupTests {

	static UnitListItem Row(Unit unit) {
		return (UnitListItem)Play.Field(unit, "referenceInList");
	}

	[Fact]
	public void GroupsColourTheirRowsEndWithOneUnitAndSelectAsAWhole() {
		Play.Load();
		Unit a = Play.Unit("Player", new Vector3(110, 20, 410));
		Unit b = Play.Unit("Player", new Vector3(310, 20, 410));
		Unit c = Play.Unit("Player", new Vector3(510, 20, 410));
		Play.Mouse.addUnitToSelected(a.gameObject);
		Play.Mouse.addUnitToSelected(b.gameObject);
		Play.Mouse.formation("Square");
		// the formation alone gives two units no group
		Assert.Empty(Play.Mouse.getGroups());
		Play.Mouse.makeGroup();
		Group group = a.getGroup();
		Assert.Same(group, b.getGroup());
		Assert.Equal(group.getGroupColor().r, Row(b).groupIndicator.color.r);
		Play.Mouse.deselectUnits();
		// the row selects every unit in its unit's group, here both
		Row(a).selectAllGroup();
		Assert.Equal(2, Play.Mouse.getSelectedAmount());
		Play.Mouse.removeUnitFromSelected(b.gameObject);
		Play.Mouse.removeSelectedFromGroups();
		// once b is out of the selection, taking a out of the group leaves b alone, and a one-unit
		// group is dissolved
		Assert.Null(a.getGroup());
		Assert.Null(b.getGroup());
		// the dissolved group's colour is cleared from b's row by making it fully transparent
		Assert.Equal(0f, Row(b).groupIndicator.color.a);
		Assert.Empty(Play.Mouse.getGroups());
		Play.Mouse.selectAll();
		Play.Mouse.formation("Square");
		Assert.Equal(3, c.getGroup().getUnits().Count);
		// a formation given to all three selected units groups them and keeps the formation's name
		Assert.Equal("Square", c.getGroup().getFormation());
	}

	[Fact]
	public void ARowSelectsItsUnitSetsItsStateAndShowsIt() {
		Play.Load();
		Unit a = Play.Unit("Player", new Vector3(110, 20, 410));
		Unit b = Play.Unit("Player", new Vector3(310, 20, 410));
		Row(a).selectReference();
		Input.SetKey(KeyCode.LeftShift, true);
		Row(b).selectReference();
		Input.SetKey(KeyCode.LeftShift, false);
		Assert.Equal(2, Play.Mouse.getSelectedAmount());
		// a selected unit's row button is half transparent; an unselected one is fully transparent
		Assert.Equal(0.5f, Row(b).button.GetComponent<Image>().color.a);
		Row(b).selectReference();
		// a click on a row without shift selects its unit alone
		Assert.False(Play.Mouse.isUnitIsSelected(a.gameObject));
		Assert.Equal(0f, Row(a).button.GetComponent<Image>().color.a);
		Row(a).setPatrol();
		Assert.Equal("Patrolling", Row(a).action.text);
		Row(a).setHoldPosition();
		Assert.Equal("Holding Position", a.getUnitState());
		a.manipulateHealth(-40);
		// 60 of 100 health scales the bar to 0.6
		Assert.Equal(0.6f, Row(a).health.localScale.x, 3);
	}
}

using UnityEngine;
using System.Collections;

/// <summary>
/// Units grouped from a selection, with a colour of their own shown on their list rows. A group
/// left with fewer than two units ends.
/// </summary>
public class Group {

	//own copy, since the selection list changes later
	private ArrayList units;
	private string formation;
	private Color groupColor;

	public Group(ArrayList selectedUnits, string formation) {
		units = new ArrayList(selectedUnits);
		this.formation = formation;
		groupColor = new Color(Random.Range(0f, 1f), Random.Range(0f, 1f), Random.Range(0f, 1f), 1f);
		foreach (GameObject unit in units) {
			unit.GetComponent<Unit>().joinGroup(this);
		}
	}

	public ArrayList getUnits() {
		return units;
	}

	public string getFormation() {
		return formation;
	}

	public Color getGroupColor() {
		return groupColor;
	}

	public void notifyFromUnit(GameObject unit, string action) {
		switch (action) {
		case "leave":
			units.Remove(unit);
			if (units.Count < 2) {
				foreach (GameObject rest in units) {
					rest.GetComponent<Unit>().dismissGroup();
				}
				units.Clear();
				GameObject.Find("MouseManipulation").GetComponent<MouseManipulation>().getGroups().Remove(this);
			}
			break;
		case "formation_leave":
			formation = string.Empty;
			foreach (GameObject other in units) {
				if (other != unit) {
					other.GetComponent<Unit>().dismissFormation();
				}
			}
			break;
		}
	}
}

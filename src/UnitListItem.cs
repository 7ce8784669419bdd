/*
 * Backs one row of the unit list, whose button handlers select the linked unit through
 * MouseManipulation or switch it to another behaviour state. setUnitReference must be called
 * before any handler runs. Every handler except selectAllGroup does nothing while MenuButton
 * reports total war.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;


public class UnitListItem : MonoBehaviour{

    public Button button;
    public Text unitName;
    public Image icon;
    public Text action;
    public RectTransform health;
    public Image groupIndicator;
    private Unit unit;
    private MouseManipulation mm;

    private MenuButton mb;

    /// <summary>
    /// Both objects are looked up by name when the row is created, so a scene without
    /// MouseManipulation or _GM fails here.
    /// </summary>
    void Awake() {
        mm = GameObject.Find("MouseManipulation").GetComponent<MouseManipulation>();
        mb = GameObject.Find("_GM").GetComponent<MenuButton>();
    }

    public void destroyItself() {
        Destroy(gameObject);
    }
    
    public void selectReference() {
        if (mb.isTotalWar()) {
            return;
        }
        // Clicking a selected unit with left shift drops it from the selection. Without shift, it
        // narrows a multi-unit selection to this unit, or clears the selection if this unit was
        // the only one. Clicking an unselected unit adds it with shift, or replaces the selection
        // without shift.
        if (mm.isUnitIsSelected(unit.gameObject)) {
            if (Input.GetKey(KeyCode.LeftShift)) {
                mm.removeUnitFromSelected(unit.gameObject);
            }
            else {
                if (mm.getSelectedAmount() > 1) {
                    mm.deselectUnits();
                    mm.addUnitToSelected(unit.gameObject);
                }
                else {
                    mm.deselectUnits();
                }
            }
        }
        else {
            if (Input.GetKey(KeyCode.LeftShift)) {
                mm.addUnitToSelected(unit.gameObject);
            }
            else {
                mm.deselectUnits();
                mm.addUnitToSelected(unit.gameObject);
            }
        }
    }

    public void setUnitReference(Unit unit) {
        this.unit = unit;
    }
    public void setPatrol() {
        if (mb.isTotalWar()) {
            return;
        }
        unit.changeState("Patrol");
    }
    public void setDefensive() {
        if (mb.isTotalWar()) {
            return;
        }
        unit.changeState("Defensive");
    }
    public void setOffensive() {
        if (mb.isTotalWar()) {
            return;
        }
        unit.changeState("Offensive");
    }
    public void setStrategic() {
        if (mb.isTotalWar()) {
            return;
        }
        unit.changeState("Strategic");
    }
    public void setHoldPosition() {
        if (mb.isTotalWar()) {
            return;
        }
        unit.changeState("HoldPosition");
    }
    /// <summary>
    /// Selects every unit of the unit's group, but only if that group is among the groups
    /// MouseManipulation currently holds; otherwise the selection stays unchanged.
    /// </summary>
    public void selectAllGroup() {
        Group group = unit.getGroup();
        if (group != null) {
            ArrayList currentGroups = mm.getGroups();
            foreach (Group gr in currentGroups) {
                if (group == gr) {
                    ArrayList addList = group.getUnits();
                    mm.deselectUnits();
                    foreach (GameObject obj in addList) {
                        mm.addUnitToSelected(obj);
                    }
                    break;
                }
            }
        }
    }
}

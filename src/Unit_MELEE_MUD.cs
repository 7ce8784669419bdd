/// <summary>
/// A Mud Melee unit.
/// </summary>
public class Unit_MELEE_MUD : Unit {

	//type and atkType are set before base.Awake reads the stats
	protected override void Awake () {
		type = "Mud";
		atkType = "Melee";
		base.Awake();
	}
}

/// <summary>
/// A Mud Range unit.
/// </summary>
public class Unit_RANGE_MUD : Unit {

	//type and atkType are set before base.Awake reads the stats
	protected override void Awake () {
		type = "Mud";
		atkType = "Range";
		base.Awake();
	}
}

/// <summary>
/// A Water Range unit.
/// </summary>
public class Unit_RANGE_WATER : Unit {

	//type and atkType are set before base.Awake reads the stats
	protected override void Awake () {
		type = "Water";
		atkType = "Range";
		base.Awake();
	}
}

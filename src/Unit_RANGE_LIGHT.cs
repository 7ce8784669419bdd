/// <summary>
/// A Light Range unit.
/// </summary>
public class Unit_RANGE_LIGHT : Unit {

	//type and atkType are set before base.Awake reads the stats
	protected override void Awake () {
		type = "Light";
		atkType = "Range";
		base.Awake();
	}
}

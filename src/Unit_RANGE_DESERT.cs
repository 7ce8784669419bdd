/// <summary>
/// A Desert Range unit.
/// </summary>
public class Unit_RANGE_DESERT : Unit {

	//type and atkType are set before base.Awake reads the stats
	protected override void Awake () {
		type = "Desert";
		atkType = "Range";
		base.Awake();
	}
}

/// <summary>
/// A Forest Range unit.
/// </summary>
public class Unit_RANGE_FOREST : Unit {

	//type and atkType are set before base.Awake reads the stats
	protected override void Awake () {
		type = "Forest";
		atkType = "Range";
		base.Awake();
	}
}

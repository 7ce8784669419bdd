/// <summary>
/// A Desert Melee unit.
/// </summary>
public class Unit_MELEE_DESERT : Unit {

	//type and atkType are set before base.Awake reads the stats
	protected override void Awake () {
		type = "Desert";
		atkType = "Melee";
		base.Awake();
	}
}

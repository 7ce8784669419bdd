/// <summary>
/// A Water Melee unit.
/// </summary>
public class Unit_MELEE_WATER : Unit {

	//type and atkType are set before base.Awake reads the stats
	protected override void Awake () {
		type = "Water";
		atkType = "Melee";
		base.Awake();
	}
}

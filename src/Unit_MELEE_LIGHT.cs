/// <summary>
/// A Light Melee unit.
/// </summary>
public class Unit_MELEE_LIGHT : Unit {

	//type and atkType are set before base.Awake reads the stats
	protected override void Awake () {
		type = "Light";
		atkType = "Melee";
		base.Awake();
	}
}

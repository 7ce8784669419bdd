/// <summary>
/// A Forest Melee unit.
/// </summary>
public class Unit_MELEE_FOREST : Unit {

	//type and atkType are set before base.Awake reads the stats
	protected override void Awake () {
		type = "Forest";
		atkType = "Melee";
		base.Awake();
	}
}

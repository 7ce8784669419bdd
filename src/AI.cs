/*
 * A per-side computer opponent that, each frame while active, reads both castles' health and its
 * money, buys units, and puts its units into a DEFENSE, ATTACK or STRATEGY mode. ArrayLists of
 * GameObjects track its own units, opponent units, units near its castle and units per role.
 * getNotify keeps these lists current; some messages come from CastleProtection, and others come
 * from the opposite AI, which this AI informs about its own new and dying units through
 * notifyOpponentAI. Start must run before Update, because it finds the castles, UnitGeneration,
 * the opponent AI and the list registry that the per-frame code uses. Orders reach units through
 * their Unit component, and the role list a unit joins is what the mode checks count.
 */
using System.Collections;
using UnityEngine;

public class AI : MonoBehaviour {
	/// <summary>
	/// Compared only with "Player"; any other value is treated as the Enemy side for money and
	/// opponent lookup, and it must equal a castle's getCastleSide for getCastles to find this AI's
	/// castle.
	/// </summary>
	public string AI_side;
	/// <summary>
	/// Update skips all work while false, including refreshing life and money.
	/// </summary>
	public bool AI_active;
	
	/// <summary>
	/// Filled by getStates in Start; randomAI picks entries by index, so the order of this list
	/// matters.
	/// </summary>
	private ArrayList states = new ArrayList();
	/// <summary>
	/// Registry of the list objects scanned by removeUnitFromAll when a unit dies; built once by
	/// getAllList.
	/// </summary>
	private ArrayList allLists = new ArrayList();
	private ArrayList processingUnits = new ArrayList(); //What units to send to process certain actions with state method

	private ArrayList units = new ArrayList(); //All units that exist
	private ArrayList units_inYourCastleRange = new ArrayList(); //All units that are inside castle range

	/* Types */
	private ArrayList units_patrolWater= new ArrayList();
	/// <summary>
	/// unit_DO and removeUnitFromState pick among these patrol lists by the unit's getType, and
	/// strategic_advantage needs all five to be non-empty.
	/// </summary>
	private ArrayList units_patrolLight= new ArrayList();
	private ArrayList units_patrolDesert= new ArrayList();
	private ArrayList units_patrolForest= new ArrayList();
	private ArrayList units_patrolMud= new ArrayList();

	/// <summary>
	/// Counted by strategic_advantage; filled by distribute_unit, unit_DO and the strategic
	/// distribution.
	/// </summary>
	private ArrayList units_strategic = new ArrayList();
	/// <summary>
	/// Filled on a true YU_reachedPosition and by unit_DO's HoldPosition; no mode check counts it.
	/// </summary>
	private ArrayList units_holdingPosition = new ArrayList();

	private ArrayList units_defending = new ArrayList();
	private ArrayList units_offensive = new ArrayList();
	/// <summary>
	/// Filled by EU_new messages from the opponent AI; isGoodBalanceToAttack compares its size with
	/// units.
	/// </summary>
	private ArrayList units_opponent = new ArrayList();
	
	/// <summary>
	/// More than 3 entries makes isCastleBeingAttacked true.
	/// </summary>
	private ArrayList units_opponent_inYourCastleRange = new ArrayList();

	/// <summary>
	/// Both castle fields are set by getCastles by matching side strings.
	/// </summary>
	private Castle castle;
	private Castle opponentCastle;
	private UnitGeneration UG;

	private float remainingLife;
	private float remainingLifeOpponent;
	/// <summary>
	/// Empty until the first decision, so the first frame that reaches the strategy branch always
	/// distributes units.
	/// </summary>
	private string AI_state = string.Empty;
	private int currentMoney;

	private AI AI_Opponent;

	/// <summary>
	/// Adds the list objects themselves, so later Add and RemoveAt on these fields are seen when
	/// removeUnitFromAll scans them.
	/// </summary>
	private void getAllList()
	{
		allLists.Add(processingUnits);

		allLists.Add(units);
		allLists.Add(units_inYourCastleRange);
		allLists.Add(units_opponent);
		allLists.Add(units_opponent_inYourCastleRange);
		allLists.Add(units_patrolWater);
		allLists.Add(units_patrolLight);
		allLists.Add(units_patrolDesert);
		allLists.Add(units_patrolForest);
		allLists.Add(units_patrolMud);
		allLists.Add(units_strategic);
		allLists.Add(units_holdingPosition);
		allLists.Add(units_defending);
		allLists.Add(units_offensive);
	}

	// Use this for initialization
	void Start () {
		// getCastles reads AI_side, so the side must be set before Start runs.
		getCastles();
		UG = GameObject.Find("UnitGeneration").GetComponent<UnitGeneration>();
		states = getStates();
		// With AI_side "Player" this finds the child named "AI_Enemy" under the object tagged
		// "AI", and the reverse for any other side.
		AI_Opponent = getAI_Opponent();
		getAllList();
	}

	AI getAI_Opponent()
	{
		return GameObject.FindGameObjectWithTag("AI").transform.FindChild("AI_"+inverseSide()).GetComponent<AI>();
	}

	public bool AI_activation()
	{
		// Flips the flag and returns the new value, e.g. false becomes true and true is returned.
		return AI_active = !AI_active;
	}

	int getCurrentMoney(){

		if(AI_side == "Player"){
			return UG.getPlayerMoney();
		} else {
			return UG.getEnemyMoney();
		}
	}

	string inverseSide(){
		if(AI_side == "Player"){
			return "Enemy";
		} else {
			return "Player";
		}
	}

	// Update is called once per frame
	void Update () {
		
		// A paused AI keeps its lists and AI_state, so it resumes in the same mode.
		if(!AI_active)
			return;

		remainingLife = castle.getCurrentHealth();
		remainingLifeOpponent = opponentCastle.getCurrentHealth();
		// currentMoney is the figure whatToDoNext and randomAI use to decide purchases.
		currentMoney = getCurrentMoney();
	
		whatToDoNext();

	}

	void makeUnit()
	{
		// Only asks UnitGeneration for a unit; this AI adds a unit to units when a YU_new message
		// arrives.
		UG.createUnit(AI_side);
	}

	void getCastles()
	{
		// Every tagged castle whose side differs becomes opponentCastle; with more than two
		// castles the last match in array order wins each field.
		GameObject[] castle_arr = GameObject.FindGameObjectsWithTag("Castle");
		for(int i=0; i < castle_arr.Length; i++){
			if(castle_arr[i].GetComponent<Castle>().getCastleSide() == AI_side){
				castle = castle_arr[i].GetComponent<Castle>();
			} else {
				opponentCastle = castle_arr[i].GetComponent<Castle>();
			}
		}
	}

	/// <summary>
	/// Removes only the first entry equal to unit; an empty list or a unit that is absent leaves
	/// the list unchanged.
	/// </summary>
	public void removeUnit(ArrayList array, GameObject unit)
	{
		if(array.Count > 0)
		{
			for(int i=0; i < array.Count; i++)
			{
				GameObject  unt = (array[i] as GameObject);
				if(unt == unit)
				{
					array.RemoveAt(i);
					break;
				}
			}
		}
	}

	/// <summary>
	/// Removes at most one entry from each registered list, so a unit that was added twice to one
	/// list keeps an entry there.
	/// </summary>
	public void removeUnitFromAll(GameObject unit)
	{
		if(allLists.Count > 0)
		{
			foreach(ArrayList arrList in allLists)
			{
				if(arrList.Count > 0)
				{
					for(int i=0; i < arrList.Count; i++)
					{
						GameObject  unt = (GameObject)arrList[i];
						if(unt == unit)
						{
							arrList.RemoveAt(i);
							break;
						}
					}
				}
			}
		}
	}
	
	
	/// <summary>
	/// "YU_" actions concern this AI's own units and "EU_" actions concern opponent units; unknown
	/// actions are ignored.
	/// </summary>
	public void getNotify(GameObject go,string action,ArrayList additionalInfo=null){
		
		switch(action){
			case "YU_new":
				units.Add(go);
				// Forwarding as EU_new makes the opponent AI add this unit to its units_opponent.
				notifyOpponentAI(go,"EU_new");	
			break;
			case "YU_die":
				removeUnitFromAll(go);
				notifyOpponentAI(go,"EU_die");
			break;
			case "YU_recovering":
				units_inYourCastleRange.Add(go);
			break;
			case "YU_leftCastleZone":
				removeUnit(units_inYourCastleRange,go);
			break;
			case "EU_isOutFromCastleRange":
				removeUnit(units_opponent_inYourCastleRange,go);
			break;
			case "EU_inCastleRange":
				units_opponent_inYourCastleRange.Add(go);
			break;
			case "EU_new":
				units_opponent.Add(go);
			break;
			case "EU_die":
				removeUnitFromAll(go);
			break;
			// additionalInfo must carry a bool at index 0 here; on true the unit is switched to
			// HoldPosition and tracked as holding.
			case "YU_reachedPosition":
				bool state = (bool)additionalInfo[0];
				if(state){
					go.GetComponent<Unit>().changeState("HoldPosition");
					units_holdingPosition.Add(go);
				}
			break;
			case "YU_changedState":
				// additionalInfo must carry the previous state at index 0 and the next state at
				// index 1; only the previous state decides which role list loses the unit.
				string stateBefore = (string)additionalInfo[0];
				string nextState = (string)additionalInfo[1];
				removeUnitFromState(go,stateBefore);
			break;
		}
	}

	/// <summary>
	/// Index order: Idle 0, GoTo 1, HoldPosition 2, Kill 3, Offensive 4, Defensive 5, Strategic 6,
	/// Patrol 7; randomAI's index ranges depend on it.
	/// </summary>
	ArrayList getStates(){
		ArrayList states = new ArrayList ();
		states.Add("Idle");
		states.Add("GoTo");
		states.Add("HoldPosition");
		states.Add("Kill");
		states.Add("Offensive");
		states.Add("Defensive");
		states.Add("Strategic");
		states.Add("Patrol");
		return states;
	}

	int countUnits(ArrayList list)
	{
		return list.Count;
	}

	/* Remove unit from list */
	void removeUnitFromState(GameObject unit,string stateBefore){
		//No need to change nothing if the unit is not in listed action's lists
		if(stateBefore == string.Empty || 
		   stateBefore == "Idle" ||
		   stateBefore == "GoTo" ||
		   stateBefore == "Kill")
		{
			return;
		}
		
		// Each role state maps to the list that unit_DO or distribute_unit added the unit to.
		switch(stateBefore){
			case "Offensive":
				removeUnit(units_offensive,unit);
			break;
			case "Defensive":
				removeUnit(units_defending,unit);
			break;
			case "Strategic":
				removeUnit(units_strategic,unit);
			break;
			case "HoldPosition":
				removeUnit(units_holdingPosition,unit);
			break;
			case "Patrol":
				// The patrol list is chosen by the unit's current getType; an unrecognised type
				// removes nothing.
				string type = unit.GetComponent<Unit>().getType();
				switch(type){
					case "Light":
						removeUnit(units_patrolLight,unit);
					break;
					case "Water":
						removeUnit(units_patrolWater,unit);
					break;
					case "Forest":
						removeUnit(units_patrolForest,unit);
					break;
					case "Desert":
						removeUnit(units_patrolDesert,unit);
					break;
					case "Mud":
						removeUnit(units_patrolMud,unit);
					break;
				}
			break;
		}//End of switch
	}

	/// <summary>
	/// DefendCastle and AttackCastle return the units list object itself rather than a copy, while
	/// the other cases build a new list and an unknown action yields an empty one.
	/// </summary>
	ArrayList getUnitsForAction(string action,int maxAmount){
		ArrayList gotUnits = new ArrayList();

		switch(action){
			case "DefendCastle":
				//All units are available
				gotUnits = units;
			break;
			case "AttackCastleFree":
				for(int i=0; i < units.Count; i++)
				{
					GameObject unit = (GameObject)units[i];
					float hp = unit.GetComponent<Unit>().getCurrentHealth();
					float max_hp = unit.GetComponent<Unit>().getMaxHealth();
					// Only units at full health qualify, e.g. 100 of 100 is taken and 99 of 100 is
					// not.
					if(max_hp - hp == 0)
					{
						gotUnits.Add(unit);
					}
				}
			break;
			case "AttackCastle":
				//All units are available
				gotUnits = units;
			break;
			case "Recover":
				float diff = 20f;
				for(int i=0; i < units.Count; i++){
					GameObject unit = (GameObject)units[i];
					float hp = unit.GetComponent<Unit>().getCurrentHealth();
					float max = unit.GetComponent<Unit>().getMaxHealth();
					// A unit must miss more than 20 health: 75 of 100 misses 25 and is taken, 80
					// of 100 misses exactly 20 and is not.
					if(max - hp > diff){
						gotUnits.Add(unit);
					}
				}
			break;
		}//End of switch

		return gotUnits;
	}

	//EnemyAI is notified that action has been done for EnemyAI in this AI
	public void notifyOpponentAI(GameObject go,string action,ArrayList additionalInfo=null){
		// Calls the opponent's getNotify directly, so AI_Opponent must have been found in Start.
		AI_Opponent.getNotify(go,action,additionalInfo);
	}
	
	/// <summary>
	/// GoTo, Kill and HoldPosition read additionalInfo[0] as a Vector3 or GameObject target; the
	/// role states also add the unit to their role list, while Idle, GoTo and Kill join no list,
	/// matching removeUnitFromState's early return for them.
	/// </summary>
	void unit_DO(GameObject unit,string action,ArrayList additionalInfo=null)
	{
		if(unit == null)
			return;

		if(action == "GoTo"){
			unit.GetComponent<Unit>().setDestination((Vector3)additionalInfo[0],false);
		}else if(action == "Kill"){
			unit.GetComponent<Unit>().forceKill((GameObject)additionalInfo[0]);
		}else if(action == "HoldPosition"){
			unit.GetComponent<Unit>().setDestination((Vector3)additionalInfo[0],true);
			units_holdingPosition.Add(unit);
		}else if(action == "Idle"){
			unit.GetComponent<Unit>().changeState("Idle");
		}else if(action == "Patrol"){
			unit.GetComponent<Unit>().changeState("Patrol");
				string type = unit.GetComponent<Unit>().getType();
				switch(type){
					case "Light":
						units_patrolLight.Add(unit);
					break;
					case "Water":
						units_patrolWater.Add(unit);
					break;
					case "Forest":
						units_patrolForest.Add(unit);
					break;
					case "Desert":
						units_patrolDesert.Add(unit);
					break;
					case "Mud":
						units_patrolMud.Add(unit);
					break;
				}
		}else if(action == "Offensive"){
			unit.GetComponent<Unit>().changeState("Offensive");
			units_offensive.Add(unit);
		}else if(action == "Defensive"){
			unit.GetComponent<Unit>().changeState("Defensive");
			units_defending.Add(unit);
		}else if(action == "Strategic"){
			unit.GetComponent<Unit>().changeState("Strategic");
			units_strategic.Add(unit);
		}
	}

	/// <summary>
	/// The loop re-reads the count on every pass and hands the same additionalInfo to every unit.
	/// </summary>
	void units_DO(ArrayList units,string action,ArrayList additionalInfo=null){

		for(int i=0; i < countUnits(units); i++){
			GameObject unit = (GameObject)units[i];
			unit_DO(unit,action,additionalInfo);
		}
	}

	void randomAI()
	{
		// Integer division buys whole units only, e.g. 250 money at cost 100 makes 2; the cost
		// must be non-zero.
		int amount = currentMoney / UG.getUnitCost();
		for(int i=0 ;i < amount; i++){
			makeUnit();
		}

		// With no opponents the target list stays empty and index 3 is excluded, so Kill, which
		// reads a target from the list, is never chosen then.
		int startIndex = 4; // starts with offensive

		ArrayList list = new ArrayList();
		if(countUnits(units_opponent) > 0){
			startIndex = 3; // starts with kill
			// Random.Range with int bounds excludes the upper bound, so any opponent unit can be
			// picked; with one opponent the range is 0 to 1 and returns 0.
			int rand_num = Random.Range(0, countUnits(units_opponent));
			GameObject target = (GameObject)units_opponent[rand_num];
			list.Add(target);
		}

		for(int i=0; i < countUnits(units); i++)
		{
			GameObject unit = (GameObject)units[i];
			// Index 3 is "Kill" and 4 is "Offensive" in the states list; the exclusive upper bound
			// lets "Patrol" at index 7 be chosen too.
			int rand_str = Random.Range(startIndex, countUnits(states));
			unit_DO(unit,(string)states[rand_str],list);
		}
	}
	/// <summary>
	/// True when every role is filled, or this side has at least 3 more units than the opponent, or
	/// it has 7 or more units; e.g. 5 against 2 is true, and 6 against 4 depends only on
	/// strategic_advantage.
	/// </summary>
	bool isGoodBalanceToAttack()
	{
		int minDistanceBetwUnits = 3;
		int maxAmountOfUnitsIfStrategicWeakness = 7;
		int unitDistance = countUnits(units) - countUnits(units_opponent);

		
		if(strategic_advantage()||
		   unitDistance >= minDistanceBetwUnits ||
		   countUnits(units) >= maxAmountOfUnitsIfStrategicWeakness)
		{
			return true;
		}
		return false;
	}

	void setActionForIdles()
	{
		//If there is newly generated units, put them to actions
		ArrayList idles;
		// amount is passed along, but only the random branch of findUnits reads it.
		int amount = units.Count; //find all idlers
		// Because findUnits stops at the first match when not random, at most one idle unit gets
		// an action per call; any others are handled on later frames.
		idles = findUnits(units,string.Empty,string.Empty,0,"Idle",string.Empty,false,amount);
		if(idles.Count != 0)
		{
			foreach(GameObject go in idles)
			{
				giveActionToDo(go);
			}
		}
	}
	/// <summary>
	/// The unit's action follows the current mode; while AI_state is empty nothing is assigned.
	/// </summary>
	void giveActionToDo(GameObject unit)
	{
		switch(AI_state)
		{
			case "STRATEGY":
				distribute_unit(unit);
			break;
			case "ATTACK":
				unit.GetComponent<Unit>().changeState("Offensive");
				units_offensive.Add(unit);
			break;
			case "DEFENSE":
				unit.GetComponent<Unit>().changeState("Defensive");
				units_defending.Add(unit);
			break;
		}
	}

	/// <summary>
	/// Fills each empty role list with one unit from a copy of units, in the order defense,
	/// strategic, water, mud, forest, desert, light, then re-applies every role state and sends the
	/// remainder offensive.
	/// </summary>
	void distribute_present_units_to_get_strategic_advantage()
	{
		//gets called one time per need, because good amount of units are assigned to do strategic things
		//little starters / rookie units goes to attack or do some basic tasks

		if(units.Count == 0)
			return;

		// unts is a copy of units, so the role picks below leave the master list of existing units
		// whole.
		ArrayList unts = new ArrayList(units);

		if(units_defending.Count == 0)
		{
			if(unts.Count > 0)
			{
				// In effect the defender is the first unit already in Defensive, otherwise a
				// random one from the copy.
				GameObject defender = findUnit(unts,"Light",string.Empty,0,"Defensive",string.Empty);
				if(defender == null)
				{
					defender = findUnit(unts,"Light",string.Empty,0,string.Empty,string.Empty);
					if(defender == null)
					{
						defender = findUnit(unts,"Defensive",string.Empty,0,string.Empty,string.Empty);
						if(defender == null)
						{
							// rand=true picks a random index, the last element included;
							// with one unit the index is 0.
							defender = findUnit(unts,string.Empty,string.Empty,0,string.Empty,string.Empty,true);
						}
					}
				}
				if(defender != null)
				{
					units_defending.Add(defender);
					// Removing the chosen unit from the copy keeps it from getting a second role
					// in this pass.
					removeUnit(unts,defender);
				}
			}
		}
		if(units_strategic.Count == 0)
		{
			if(unts.Count > 0)
			{
				GameObject defender = findUnit(unts,string.Empty,string.Empty,0,string.Empty,string.Empty,true);
				if(defender != null)
				{
					units_strategic.Add(defender);
					removeUnit(unts,defender);
				}
			}
		}
		// Example: with 4 units and all roles empty, defense, strategic, water and mud take one
		// each, forest, desert and light stay empty and no unit is left for offense.
		if(units_patrolWater.Count == 0)
		{
			if(unts.Count > 0)
			{
				GameObject patroller = findUnit(unts,string.Empty,string.Empty,0,string.Empty,string.Empty,true);
				if(patroller != null)
				{
					units_patrolWater.Add(patroller);
					removeUnit(unts,patroller);
				}
			}
		}
		if(units_patrolMud.Count == 0)
		{
			if(unts.Count > 0)
			{
				GameObject patroller = findUnit(unts,string.Empty,string.Empty,0,string.Empty,string.Empty,true);
				if(patroller != null)
				{
					units_patrolMud.Add(patroller);
					removeUnit(unts,patroller);
				}
			}
		}
		if(units_patrolForest.Count == 0)
		{
			if(unts.Count > 0)
			{
				GameObject patroller = findUnit(unts,string.Empty,string.Empty,0,string.Empty,string.Empty,true);
				if(patroller != null)
				{
					units_patrolForest.Add(patroller);
					removeUnit(unts,patroller);
				}
			}
		}
		if(units_patrolDesert.Count == 0)
		{
			if(unts.Count > 0)
			{
				GameObject patroller = findUnit(unts,string.Empty,string.Empty,0,string.Empty,string.Empty,true);
				if(patroller != null)
				{
					units_patrolDesert.Add(patroller);
					removeUnit(unts,patroller);
				}
			}
		}
		if(units_patrolLight.Count == 0)
		{
			if(unts.Count > 0)
			{
				GameObject patroller = findUnit(unts,string.Empty,string.Empty,0,string.Empty,string.Empty,true);
				if(patroller != null)
				{
					units_patrolLight.Add(patroller);
					removeUnit(unts,patroller);
				}
			}
		}

		// These calls change the state of every unit in each role list, including units that held
		// the role before this pass.
		setListToDo(units_defending,"Defensive");
		setListToDo(units_strategic,"Strategic");
		setListToDo(units_patrolWater,"Patrol");
		setListToDo(units_patrolMud,"Patrol");
		setListToDo(units_patrolDesert,"Patrol");
		setListToDo(units_patrolForest,"Patrol");
		setListToDo(units_patrolLight,"Patrol");
		setListToDo(unts,"Offensive"); //rest of the units goes to battle!
	}

	/// <summary>
	/// Only sets the Unit state; which role lists hold the units is left unchanged.
	/// </summary>
	void setListToDo(ArrayList list,string action)
	{
		for(int i=0; i < list.Count; i++)
		{
			GameObject go = (GameObject)list[i];
			go.GetComponent<Unit>().changeState(action);
		}
	}
	
	/// <summary>
	/// Priority: the first defender, then the first strategic unit, then the empty patrol list
	/// matching the unit's type, otherwise Offensive; e.g. with defender and strategic set, the
	/// first Water unit patrols and a second Water unit attacks.
	/// </summary>
	void distribute_unit(GameObject unit){

		//Set units on what they should be doing
		bool assigned = false;
			if(units_defending.Count == 0)
			{	
				units_defending.Add(unit);
				unit.GetComponent<Unit>().changeState("Defensive");
				assigned = true;
			} else if(units_strategic.Count == 0){
				units_strategic.Add(unit);
				unit.GetComponent<Unit>().changeState("Strategic");
				assigned = true;
			} else {
				//Place the unit to certain type patrol
				string type = unit.GetComponent<Unit>().getType();
				switch(type){
					case "Water":
						if(units_patrolWater.Count == 0)
						{
							units_patrolWater.Add(unit);
							unit.GetComponent<Unit>().changeState("Patrol");
							assigned = true;
						}
					break;
					case "Desert":
						if(units_patrolDesert.Count == 0)
						{
							units_patrolDesert.Add(unit);
							unit.GetComponent<Unit>().changeState("Patrol");
							assigned = true;
						}
					break;
					case "Forest":
						if(units_patrolForest.Count == 0)
						{
							units_patrolForest.Add(unit);
							unit.GetComponent<Unit>().changeState("Patrol");
							assigned = true;
						}
					break;
					case "Mud":
						if(units_patrolMud.Count == 0)
						{
							units_patrolMud.Add(unit);
							unit.GetComponent<Unit>().changeState("Patrol");
							assigned = true;
						}
					break;
					case "Light":
						if(units_patrolLight.Count == 0)
						{
							units_patrolLight.Add(unit);
							unit.GetComponent<Unit>().changeState("Patrol");
							assigned = true;
						}
					break;
				}
			}

		if(!assigned){
			unit.GetComponent<Unit>().changeState("Offensive");
			units_offensive.Add(unit); //The leftovers attack
		}
	}
	/// <summary>
	/// True only when the defense, strategic and all five patrol lists each hold at least one unit.
	/// </summary>
	bool strategic_advantage()
	{
		bool defense = (units_defending.Count >= 1)?true:false;
		bool patrolWaterSet = (units_patrolWater.Count >= 1)?true:false;
		bool patrolDesertSet = (units_patrolDesert.Count >= 1)?true:false;
		bool patrolMudSet = (units_patrolMud.Count >= 1)?true:false;
		bool patrolForestSet = (units_patrolForest.Count >= 1)?true:false;
		bool patrolLightSet = (units_patrolLight.Count >= 1)?true:false;
		bool strategicSetUp = (units_strategic.Count >= 1)?true:false;

		//Do we have all units assigned
		if(defense && patrolWaterSet && patrolDesertSet &&
		   patrolMudSet && patrolForestSet && patrolLightSet && 
		   strategicSetUp
		   ){
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// With rand it returns the unit at a random index, so callers check that the list is non-empty
	/// first; otherwise, with a non-empty currentAction, it returns the first unit whose
	/// getCurrentAction matches, and in every other case null.
	/// </summary>
	GameObject findUnit(ArrayList units_list,string type="",string atkType="",float health=0f,string currentAction="",string onTerrain="",bool rand=false)
	{
		GameObject foundUnit = null;
		if(rand){
			int rand_num = Random.Range(0, units_list.Count);
			if(units_list[rand_num] != null)
				foundUnit = (GameObject)units_list[rand_num];
		} else if(currentAction != string.Empty){
			foreach(GameObject go in units_list)
			{
				if(currentAction == go.GetComponent<Unit>().getCurrentAction())
				{
					foundUnit = go;
					break;
				}
			}
		}
		return foundUnit;
	}

	/// <summary>
	/// The random branch takes up to amount+1 units and removes each from units_list, so the
	/// caller's list shrinks; e.g. amount 2 makes up to 3 picks. The action branch returns at most
	/// the first matching unit.
	/// </summary>
	ArrayList findUnits(ArrayList units_list,string type="",string atkType="",float health=0f,string currentAction="",string onTerrain="",bool rand=false,int amount = 0)
	{
		ArrayList gotUnits = new ArrayList();

		if(rand){
			for(int i=0; i < (amount+1); i++)
			{
				if(units_list.Count == 0)
					break;
			
				int rand_num = Random.Range(0, units_list.Count);
				if(units_list[rand_num] != null)
				{
					gotUnits.Add((GameObject)units_list[rand_num]);
					removeUnit(units_list,(GameObject)units_list[rand_num]);
				}
			}
		} else if(currentAction != string.Empty)
		{
			foreach(GameObject go in units_list)
			{
				if(currentAction == go.GetComponent<Unit>().getCurrentAction())
				{
					gotUnits.Add(go);
					break;
				}
			}
		}
		return gotUnits;
	}

	bool isCastleBeingAttacked()
	{
		// Needs at least 4 opponents in range; 3 returns false.
		if(countUnits(units_opponent_inYourCastleRange) > 3){
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Buys at most one unit per frame, then picks a mode with defense before attack before
	/// strategy. Entering a mode issues one blanket order, and later frames in the same mode only
	/// give actions to idle units.
	/// </summary>
	void whatToDoNext()
	{
		int unitCost = UG.getUnitCost();
		if(currentMoney >= unitCost)
		{
			makeUnit();
		}

		if(units.Count == 0)
			return;

		//If someone is attacking your castle (more than 3 units inside castlerange)
		if(isCastleBeingAttacked())
		{
			// While defense is already active, only idle (new) units get an action.
			if(AI_state == "DEFENSE"){
				setActionForIdles();
				return;
			}

			//Units to deffensive mode
			processingUnits = getUnitsForAction("DefendCastle",countUnits(units_opponent_inYourCastleRange));
			units_DO(processingUnits,"Defensive");
			AI_state = "DEFENSE";
		}
		else if(isGoodBalanceToAttack())
		{
			
			//If attack is already in charge, dont mess it
			if(AI_state == "ATTACK"){
				setActionForIdles();
				return;
			}
			
			//Send units to attack opponent castle and kill units that goes inside range
			processingUnits = getUnitsForAction("AttackCastle",countUnits(units));
			units_DO(processingUnits,"Offensive");
			AI_state = "ATTACK";
		
		}
		else if(AI_state != "STRATEGY")
		{
			// SET up the list ONE time 'per' strategy change. After that just give actions for new unit
			AI_state = "STRATEGY";
			distribute_present_units_to_get_strategic_advantage();	
		}
		setActionForIdles();
	}

}

using UnityEngine;
using System.Collections;

/// <summary>
/// Drives one soldier each frame. Exactly one state_* flag is true after any changeState call, and
/// doState runs every stance handler, each of which returns at once unless its own flag is set.
/// </summary>
public class Unit : MonoBehaviour {
	//to set in editor
	//bullet to shoot
	public GameObject bullet;

	//Unit stats
	protected NavMeshAgent agent;
	protected float speed = 20f;
	protected float currentHealth = 100f;
	protected float maxHealth = 100f;
	//time between shots/atks
	protected float rangeDelay = 1.5f;
	protected float meleeDelay = 0.5f;
	//range distance for ranged atk
	protected float rangeDistance = 200f;
	//range for melee atk
	protected float meleeDistance = 50f;
	protected float meleeCastleDistance = 100f;
	//atk power
	protected float atk = 20f;
	//def power
	protected float def = 5f;
	//normal values
	protected float n_speed;
	protected float n_atk;
	protected float n_def;
	//unit cost
	protected int costToMake = 100;
	//current action
	protected string currentAction = "Idle";
	//unit type
	protected string type;
	//unit atk type
	protected string atkType;
	//unit side
	public string unitSide = "Player";
	//unit state
	protected bool state_idle = true;
	protected bool state_goTo = false;
	protected bool state_patrol = false;
	protected bool state_flee = false;
	protected bool state_berserk = false;
	protected bool state_chase = false;
	protected bool state_kill = false;
	//strategy options
	protected bool state_defensive = false;
	protected bool state_offensive = false;
	protected bool state_strategic = false;
	protected bool state_holdPosition = false;
	//unit icon to show in interface
	public Sprite unitIcon;
	//recovering health bar
	protected Transform healthBar;
	//algorithm associated to this unit
	protected AI ai;
	protected bool	powerUpEnabled = false;
	//points of patrolling
	protected ArrayList patrolPoints = new ArrayList();
	//points of patrolling around castle for defensive units
	protected ArrayList patrolPointsCastle = new ArrayList();
	//recovery and flee point: point 1 of the castle patrol
	private Vector3 recoveryPoint;
	//points of patrolling around castle from strategic units
	protected ArrayList patrolPointsStrategic = new ArrayList();
	//position to hold on
	private Vector3 positionToHold;
	//distance unit can drift from holding position
	private float holdingPointDistance = 50f;
	//enemy castle position
	protected GameObject enemyCastle;

	//private stuff form here

	//UnitGeneration
	private UnitGeneration UG;
	//mouse manager
	private MouseManipulation mm;
	//own castle protection area
	private CastleProtection cp;
	//enemy castle protection area
	private CastleProtection cpInverse;
	//Next destination in patrolling mode
	private Vector3 patrolDestination = Vector3.zero;
	//index for next destination in patrolling mode
	private int patrolIndex = 0;
	//check if enemy is already in sight
	private bool enemyIsNear = false;
	//list with nearby enemies
	private ArrayList enemiesNearby = new ArrayList();
	//destination
	protected Vector3 destination;
	//the enemy that is being atk
	protected GameObject targetedEnemy;
	//Other unit action
	private string stateBefore = string.Empty;
	//data
	private float meleeBonusAgainstRange = 1.2f;
	/// <summary>
	/// Unit type-vs-type and terrain multipliers actually applied come from the m_* scale below;
	/// getTerrainModifier and getCalculatedAtk read those.
	/// </summary>
	private float rangeDefectAgainstMelee = 0.8f;
	private float terrainBonus = 1.6f;
	private float terrainDefect = 0.8f;
	private float elementalDefect = 0.8f;
	private float terrainIgnore = 1f;
	private float terrainModifier = 1f;
	private float speedModifier = 1f;
	private float crit_chance = 0.1f;
	private float crit_modifier = 3f;
	private float randomness_factor_min = -0.1f;
	private float randomness_factor_max =  0.1f;
	private float recoverTime = 3f;
	//size of the units
	private float unit_size = 20f;
	private float distance_reach_close_constant = 20f; 
	private bool toHoldPosition = false;
	//timer for atks
	private float timer = 0f;
	private float timerUpdatedAt = -1f;
	//terrain where unit is in
	private string currentTerrain = string.Empty;
	//distance between unit and target to start running from
	private float flee_distance = 300;
	//timer for influence update
	private float influenceUpdateTime = 5f;
	private bool strategic_bound = false;
	private bool recovering = false;
	//----NOTE        translate *10   is the multiplier
	private float m_very_bad = 0.25f;
	private float m_bad = 0.5f;
	private float m_not_good = 0.75f;
	private float m_ignore = 1f;
	private float m_good = 1.25f;
	private float m_very_good = 1.5f;
	private float m_perfect = 2f;
	private Mover mover;
	private Influence influence;
	private Grid grid;
	private string currentFormation = string.Empty;
	private bool fleeFromStronger = false;
	private GameObject fleeTarget = null;
	private Node destinationNodeBefore = null;
	private UnitListItem referenceInList;
	private Group group = null;

	/// <summary>
	/// Reads speed/atk/def into the n_* baselines here, so a subclass must set its stats before
	/// calling base.Awake or the baselines keep the defaults of 20/20/5.
	/// </summary>
	protected virtual void Awake () {
		unit_sizer();
		UG = GameObject.Find("UnitGeneration").GetComponent<UnitGeneration>();
		healthBar = gameObject.transform.FindChild("HealthBar").transform.FindChild("Health").transform;
		n_speed = speed;
		n_atk = atk;
		n_def = def;
		mm = GameObject.Find("MouseManipulation").GetComponent<MouseManipulation>();
		mover = GetComponent<Mover>();
		GameObject world = GameObject.Find("GameWorld");
		influence = world.GetComponent<Influence>();
		// Influence is pushed every influenceUpdateTime (5 s) from the first frame, so influence
		// and grid lookups must exist in the scene before any unit wakes.
		InvokeRepeating("spreadInfluence", 0f, influenceUpdateTime);
		grid = world.GetComponent<Grid>();
	}
	//spread unit influence in grid
	private void spreadInfluence() {
		// Health share: 50/100 gives 0.5.
		float v_health = currentHealth/maxHealth;
		// Terrain share normalised over 0.25..1.5: a very good tile (1.5) gives 1, a neutral tile
		// (1) gives 0.6, a very bad tile gives 0. An unknown terrain string yields modifier 0 and
		// so -0.2.
		float v_terrain = (getTerrainModifier(currentTerrain) - m_very_bad)/(m_very_good - m_very_bad);
		// Average of both shares scaled by influenceABS; with 0.5 and 0.6 the result is 0.55 *
		// influenceABS.
		float influencePower = (influence.influenceABS*v_health + influence.influenceABS*v_terrain)/2;
		if (unitSide == "Enemy") {

			// Enemy units push negative influence so both sides share one signed map.
			influencePower = -influencePower;
		}
		influence.UpdateInfluence(transform.position, influencePower);
	}
	//set unit size
	private void unit_sizer() {
		transform.localScale = new Vector3(unit_size, unit_size, unit_size);
	}
	public string getUnitSide() {
		return unitSide;
	}
	public string getUnitType() {
		return type;
	}
	protected virtual void Start () {	
	}
	//set all things related to side
	public void setUnitSide(string side) {
		unitSide = side;
		getAI();
		cp = getCastleProtection();
		cpInverse = getCastleProtectionInverse();
		enemyCastle = getEnemyCastle();
		// Patrol lists are appended to, not replaced, so a second call doubles every point.
		setPatrolPoints();
		setPatrolPointsCastle();
		setPatrolPointsStrategic();
		notifyAI("YU_new");
	}
	public void goToAPoint(Vector3 destination, bool strategic = false, bool intoTheEnemy = false) {
		this.destination = destination;
		mover.setDestination(destination, strategic, intoTheEnemy);
	}
	//walk to a point: asked once, and again only when that walk has ended short of it
	private void walkTo(Vector3 point) {
		if (destination != point || mover.reached) {
			goToAPoint(point, true);
		}
	}
	public void stop_moving() {
		if (mover) {
			mover.stop();
		}
		destination = Vector3.zero;
	}
	/// <summary>
	/// toHoldPosition is assigned after changeState because cancelAllStates clears it; swapping
	/// these lines would always report false on arrival.
	/// </summary>
	public void setDestination(Vector3 dest, bool toHoldPosition = false) {
		destination = dest;
		changeState("GoTo");
		goToAPoint(destination, true, false);
		this.toHoldPosition = toHoldPosition;
	}
	//set all states to false
	private void cancelAllStates() {
		state_idle = false;
		state_goTo = false;
		state_patrol = false;
		state_kill = false;
		state_flee = false;
		state_berserk = false;
		state_chase = false;
		state_defensive = false;
		state_offensive = false;
		state_strategic = false;
		state_holdPosition = false;
		toHoldPosition = false;
		patrolDestination = Vector3.zero;
		patrolIndex = 0;
		destinationNodeBefore = null;
	}
	//change unit state
	public void changeState(string state) {
		// Re-requesting the current state does nothing, not even a stop or a notification.
		if (state != stateBefore) {
			switch(state) {
			// GoTo is the only state that does not stop the mover, so the path set right after in
			// setDestination is not cancelled.
			case "GoTo":
				currentAction = "Going";
				cancelAllStates();
				state_goTo = true;
				break;
			case "Patrol":
				stop_moving();
				currentAction = "Patrolling";
				cancelAllStates();
				state_patrol = true;
				break;
			case "Idle":
				stop_moving();
				currentAction = "Idle";
				cancelAllStates();
				state_idle = true;
				break;
			case "Kill":
				stop_moving();
				currentAction = "Killing";
				cancelAllStates();
				state_kill = true;
				break;
			case "Offensive":
				stop_moving();
				currentAction = "Offensive";
				cancelAllStates();
				state_offensive = true;
				break;
			case "Defensive":
				stop_moving();
				currentAction = "Defensive";
				cancelAllStates();
				state_defensive = true;
				break;
			case "Strategic":
				stop_moving();
				currentAction = "Strategic";
				cancelAllStates();
				state_strategic = true;
				break;
			case "HoldPosition":
				stop_moving();
				currentAction = "Holding Position";
				cancelAllStates();
				state_holdPosition = true;
				// Kept at the unit's own height, so the distance checks measure only the drift.
				positionToHold = transform.position;
				break;
			}
			ArrayList additionalInfo = new ArrayList();
			additionalInfo.Add(stateBefore);
			additionalInfo.Add(state);
			// The AI receives [previous state, new state]; previous is empty on the first change.
			notifyAI("YU_changedState", additionalInfo);
			unitListItem_state();
			stateBefore = state;
		}
	}
	protected virtual void Update () {
		getCurrentTerrain();
		doState();
	}

	private void doState() {
		goTo();
		kill();
		patrol();
		defensive();
		offensive();
		strategic();
		holdPosition();
	}
	//deal with health of this unit
	public float manipulateHealth(float amount) {
		currentHealth += amount;
		currentHealth = Mathf.Clamp(currentHealth, 0, maxHealth);
		showHealth();
		if (currentHealth == 0) {
			die();
		}
		return currentHealth;
	}
	//show current health
	private void showHealth() {
		healthBar.localScale = new Vector3(currentHealth/maxHealth, healthBar.localScale.y, healthBar.localScale.z);
		unitListItem_manipulateHealth();
	}
	//Unit is dead
	private void die() {
		//deselect this unit
		mm.removeUnitFromSelected(gameObject);
		UG.AddMoneyBecouseOfKill(inverseUnitSide());
		notifyAI("YU_die");
		leaveGroup();
		cp.removeFromRecover(this.gameObject);
		cpInverse.removeFromAttacking(this.gameObject);
		unitListItem_die();
		mover.freeNode();
		Destroy(gameObject);
	}

	private string inverseUnitSide() {
		if (unitSide == "Player") {
			return "Enemy";
		} else {
			return "Player";
		}
	}
	//unit going to a point
	public void goTo() {
		// On arrival the AI gets a one-element list holding whether this move was meant to end in
		// a hold.
		if (state_goTo) {
			if ( mover.reached) {
				// changeState runs before the notification, so the AI already sees the unit as
				// Idle.
				ArrayList additionalInfo = new ArrayList(); 
				additionalInfo.Add(toHoldPosition);
				changeState("Idle");
				notifyAI("YU_reachedPosition", additionalInfo);
			}
		}
	}
	//get patrol points from patrol points father
	private void setPatrolPoints() {
		// Requires a tagged object per type and side, for example "Patrol_Water_Player"; type must
		// be set before setUnitSide.
		GameObject patrol = GameObject.FindGameObjectWithTag("Patrol_" + type + "_" + unitSide);
		for (int i = 0, n = patrol.transform.childCount; i < n; i++) {
			patrolPoints.Add(patrol.transform.GetChild(i).transform.position);
		}
	}
	//get patrol points from patrol points points father
	private void setPatrolPointsStrategic() {
		GameObject patrol = GameObject.Find("Patrol_Strategic");
		// Always reads exactly ten children; Patrol_Strategic must have at least ten.
		for (int i = 0, n = 10; i < n; i++) {
			patrolPointsStrategic.Add(patrol.transform.GetChild(i).transform.position);
		}
	}
	//get patrol points from patrol points points father
	private void setPatrolPointsCastle() {
		// Castle patrol points are shared by all types of one side; point 1 is also kept as the
		// recovery and flee point, which a defensive patrol's reversal of this list leaves alone.
		GameObject patrol = GameObject.FindGameObjectWithTag("Patrol_Light_" + unitSide);
		for (int i = 0, n = patrol.transform.childCount; i < n; i++) {
			patrolPointsCastle.Add(patrol.transform.GetChild(i).transform.position);
		}
		recoveryPoint = (Vector3)patrolPointsCastle[1];
	}
	//patrolling movement 
	//---changed for deal with bound by strategic units
	private void patrol() {
		if (state_patrol) {
			if (enemyIsNear) {
				reset_patrolling_movement();
				// Always the first enemy that entered range, not the nearest.
				targetedEnemy = chooseNearEnemyToAttack();
				if (checkIfTargetedEnemyExists()) {
					// This first call only advances the cooldown timer while the unit is still out
					// of reach.
					timeToAttack();
					if (chase()) {
						lookAtEnemy();
						stop_moving();
						if (timeToAttack()) {
							attack();
						}
					}
				}
			} else {
				patrolling_movement(patrolPoints);
			}
		}
	}
	//reset patrol pointers
	private void reset_patrolling_movement() {
		patrolDestination = Vector3.zero;
		patrolIndex = 0;
	}
	//choose first near enemy
	private GameObject chooseNearEnemyToAttack() {
		if (enemiesNearby.Count == 0) {
			return null;
		} else {
			//return nearby enemy
			return (GameObject)enemiesNearby[0];
		}

	}
	//return terrain which unit is in
	public string getOnWhichTerrain() {
		return currentTerrain;
	}
	//return atk speed
	public float getAtkSpeed() {
		return (atkType == "Melee") ? meleeDelay : rangeDelay;
	}
	//choose the weaker enemy to attack
	private ArrayList chooseWeakerEnemyToAttack() {
		// Returns [verdict, enemy]: "no_enemies" with null, or "weaker"/"stronger" with the chosen
		// GameObject.
		ArrayList toReturn = new ArrayList();
		// Destroyed enemies send no exit, so they are dropped here.
		while (isEnemyInNearbyAlready(null)) {
			removeEnemyFromNearby(null);
		}
		if (enemiesNearby.Count == 0) {
			toReturn.Add("no_enemies");
			toReturn.Add(null);
		} else {
			ArrayList differences = new ArrayList();
			//store values básicos
			string 	ac_fo_terrain = currentTerrain;
			float	ac_fo_speed = getAtkSpeed();
			string	ac_fo_Atk_Type = atkType;
			string	ac_fo_type = type;
			float	ac_fo_currentHealth = currentHealth;
			float	ac_fo_speed_self = speed;
			for (int i = 0; i < enemiesNearby.Count; i++) {
				GameObject enemyO = (GameObject)enemiesNearby[i];
				// Destroyed entries were dropped above, so differences lines up with enemiesNearby.
				if (enemyO == null) {
					continue;
				}
				Unit enemyU 		= enemyO.GetComponent<Unit>();
				string	ac_tw_atk_type 		= enemyU.getAtkType();
				float	ac_tw_speed 		= enemyU.getAtkSpeed();
				string	ac_tw_type 			= enemyU.getType();
				float	ac_tw_currentHealth	= enemyU.getCurrentHealth();
				float	ac_tw_speed_target 	= enemyU.getSpeed(ac_fo_terrain);
				float	ac_fo_get_ataque	= getCalculatedAtk(enemyO, string.Empty, false);
				float	ac_tw_get_defense	= enemyU.getCalculatedDef(ac_fo_terrain);
				float	ac_fo_getcaldef 	= getCalculatedDef();
				float	ac_tw_getcalatk 	= enemyU.getCalculatedAtk(gameObject, ac_fo_terrain, false);
				//3. Gastar calculadas
				float	ac_fo_mortality = 0f;
				float	ac_fo_vida_gasta = 0f;
				// calculateDamage returns 0 when defence is not below attack, else a negative amount,
				// so the times here are negative; -1e9 stands in for a fight that never ends.
				if (calculateDamage(ac_fo_get_ataque, ac_tw_get_defense) == 0) {
					ac_fo_mortality = -1000000000f;
				} else {
					ac_fo_mortality = ac_tw_currentHealth / calculateDamage(ac_fo_get_ataque, ac_tw_get_defense);
				}
				if (calculateDamage(ac_tw_getcalatk, ac_fo_getcaldef) == 0) {
					ac_fo_vida_gasta = -1000000000f;
				} else {
					ac_fo_vida_gasta = ac_fo_currentHealth / calculateDamage(ac_tw_getcalatk, ac_fo_getcaldef);
				}
				// Each side's time to finish the other: hits needed times seconds per hit.
				float ac_fo_short_time = ac_fo_mortality * ac_fo_speed;
				float ac_tw_short_time = ac_fo_vida_gasta * ac_tw_speed;
				//A influência de matraquilhos e características do terreno são implícitos aqui
				//CÁLCULO EXAUSTIVO
				float distance = distanceFromEnemy(enemyO);
				switch(ac_fo_Atk_Type) {
					//1. Caracteristicas adicionais para atk type melee. (que serão extra nos targets em longa distancia)
					case "Melee":
						//1.1 Se o atacante for de melee e o target for de Ranged.(Acrescentar supremacia deste neste atk).
						switch(ac_tw_atk_type) {
							case "Melee":
								break;
							case "Range":
								// A melee attacker on a ranged target must close the gap: from 200
								// down to 50 at speed 20 adds 7.5 s.
								if (distance >= rangeDistance) {
									ac_fo_short_time += (rangeDistance - meleeDistance)/ac_fo_speed_self;
								} else if (distance < rangeDistance && distance > meleeDistance) {
									ac_fo_short_time += (distance - meleeDistance)/ac_fo_speed_self;
								}
								break;
						}
						break;
					//2. Caracteristicas adicionais para atk type Ranged. (que serão extra nos target em longas distancias).
					case "Range":
						//2.1 Se for nas condições melee .
						switch(ac_tw_atk_type) {
							case "Melee":	
								//2.1.1 Se o atacador for ranged e o adversário for de melee
								if (distance >= rangeDistance) {
									ac_tw_short_time += (rangeDistance - meleeDistance)/ac_tw_speed_target;
								} else if (distance < rangeDistance && distance > meleeDistance) {
									ac_tw_short_time += (distance - meleeDistance)/ac_tw_speed_target;
								}
								break;
							case "Range":
								break;
						}
						break;
				}
				// The times are negative, so this is positive when the enemy takes longer to kill
				// this unit than this unit takes to kill the enemy.
				float	difference 	= ac_fo_short_time - ac_tw_short_time;
				differences.Add(difference);
			}
			//4. Ordenar as diferenças
			ArrayList sortedDifferences = new ArrayList(differences);
			sortedDifferences.Sort();
			//Return
			float highestDifference = (float)sortedDifferences[sortedDifferences.Count - 1];
			if (highestDifference > 0) {
				toReturn.Add("weaker");
			} else if (highestDifference == 0) {
				toReturn.Add("weaker");
			} else {
				toReturn.Add("stronger");
			}

			// With equal differences IndexOf returns the first enemy holding that value.
			toReturn.Add(enemiesNearby[differences.IndexOf(highestDifference)]);
		}
		return toReturn;
	}

	public float distanceFromEnemy(GameObject enemy) {
		return (enemy.transform.position - transform.position).magnitude;
	}

	//return unit speed on certain terrain
	private float getSpeed(string forTerrain = "") {
		// An empty terrain means the current, already modified speed; otherwise the base speed
		// times that terrain's modifier.
		if (forTerrain == string.Empty) {
			return speed;
		} else {
			return (n_speed*getTerrainModifier(forTerrain));
		}
	}
	//check if unit is to far away from holding position to attack enemy
	private bool isItToFarFromHoldingPosition() {
		if ((positionToHold - transform.position).magnitude >= holdingPointDistance) {
			return true;
		} else {
			return false;
		}
	}
	//hold postion
	private void holdPosition() {
		if (state_holdPosition) {
			if (enemyIsNear && !isItToFarFromHoldingPosition()) {
				targetedEnemy = chooseNearEnemyToAttack();
				if (checkIfTargetedEnemyExists()) {
					timeToAttack();
					if (chase()) {
						lookAtEnemy();
						stop_moving();
						if (timeToAttack()) {
							attack();
						}
					}
				}
			} else {
				float dist = (positionToHold - transform.position).magnitude;
				// Within 20 units of the hold point counts as arrived, avoiding jitter around the
				// exact spot.
				if (dist > distance_reach_close_constant) {
					walkTo(positionToHold);
				} else {
					stop_moving();
				}
			}
		}
	}
	//defensive stance
	private void defensive() {
		if (state_defensive) {
			if (enemyIsNear) {
				reset_patrolling_movement();
				targetedEnemy = chooseNearEnemyToAttack();
				if (checkIfTargetedEnemyExists()) {
					timeToAttack();
					if (chase()) {
						lookAtEnemy();
						stop_moving();
						if (timeToAttack()) {
							attack();
						}
					}
				}
			} else {
				//reset for new patrolling around castle since is an offensive/defensive strategy
				patrolling_movement(patrolPointsCastle, true);
			}
		}
	}
	//offensive stance
	private void offensive() {
		if (state_offensive) {
			if (enemyIsNear) {
				targetedEnemy = chooseNearEnemyToAttack();
				if (checkIfTargetedEnemyExists()) {
					timeToAttack();
					if (chase()) {
						lookAtEnemy();
						stop_moving();
						if (timeToAttack()) {
							attack();
						}
					}
				}
			} else {
				// With no enemy in range the enemy castle becomes the target, so the unit keeps
				// marching on it.
				targetedEnemy = enemyCastle;
				timeToAttack();
				if (chase()) {
					lookAtEnemy();
					stop_moving();
					if (timeToAttack()) {
						attack();
					}
				}
			}
		}
	}
	//strategic stance
	private void strategic() {
		if (state_strategic) {
			//if recovering stay in castle
			if (recovering) {
				recoverTime -= Time.deltaTime;
				if (recoverTime <= 0f) {
					//stop recovering mode
					recovering = false;
				}
				return;
			}
			//go to castle to recover
			if (currentHealth <= maxHealth/2 && !strategic_bound) {
				//reset patrolling around castle
				reset_patrolling_movement();
				if ((recoveryPoint - transform.position).magnitude > distance_reach_close_constant) {
					walkTo(recoveryPoint);
				} else {
					//stop moving
					stop_moving();
					//to recover
					recoverTime = 3f;
					recovering = true;
				}
			} else if (strategic_bound) {
				if (checkIfTargetedEnemyExists()) {
					timeToAttack();
					if (chase()) {
						lookAtEnemy();
						stop_moving();
						if (timeToAttack()) {
							attack();
						}
					}
				} else {
					strategic_bound = false;
					patrolDestination = Vector3.zero;
					patrolIndex = 0;
				}
			} else if (isWeakEnemyNearby()) {
				strategic_bound = true;
			} else if (fleeFromStronger) {
				flee();
			} else {
				//reset for new patrolling around strategic location
				patrolling_movement(patrolPointsStrategic);
			}
		}
	}
	//patrolling in a loop
	private void patrolling_movement(ArrayList patrol_pointers, bool reverse = false) {
		// Vector3.zero marks "no destination yet", so a patrol point at the world origin is
		// requested again every frame.
		if (patrolDestination == Vector3.zero) {
			patrolDestination = (Vector3)patrol_pointers[patrolIndex];
			goToAPoint(patrolDestination, true);
		}
		if (mover.reached) {
			patrolDestination = Vector3.zero;
			patrolIndex++;
			if (patrolIndex >= patrol_pointers.Count) {
				if (reverse) {
					//invert points for travel array in reverse
					patrol_pointers.Reverse();
					// Index 1 skips the end point the unit is already standing on.
					patrolIndex = 1;
				} else {
					//restart loop
					patrolIndex = 0;
				}
			}
		}
	}

	private bool isWeakEnemyNearby() {
		//if bound
		if (strategic_bound) {
			return true;
		}
		if (enemiesNearby.Count > 0) {
			// Flee data is cleared only here, where an enemy is near to judge again, and set only
			// when the verdict is "stronger".
			fleeFromStronger = false;
			fleeTarget = null;
			ArrayList decisionForAtk = chooseWeakerEnemyToAttack();
			if ((string)decisionForAtk[0] == "weaker") {
				targetedEnemy = (GameObject)decisionForAtk[1];
			} else if ((string)decisionForAtk[0] == "stronger") {
				targetedEnemy = null;
				fleeFromStronger = true;
				fleeTarget = (GameObject)decisionForAtk[1];
			}

			// A "weaker" verdict whose enemy is null still counts as no target.
			if (targetedEnemy == null) {
				return false;
			} else {
				return true;
			}
		}
		return false;
	}
	//chase other unit
	private bool chase() {
		//update destination only when really needed
		string targetedEnemyTag = targetedEnemy.tag;
		Vector3 TEP = targetedEnemy.transform.position;
		Vector3 relativeDistance = TEP - transform.position;
		float distance = 0f;
		if (atkType == "Range") {
			distance = rangeDistance;
		} else if (atkType == "Melee") {
			if (targetedEnemyTag == "Castle") {
				distance = meleeCastleDistance;
			} else if (targetedEnemyTag == "Unit") {
				distance = meleeDistance;
			}
		}
		if (relativeDistance.magnitude <= distance) {
			// The caller stops the walk, so the next chase out of reach asks for a path again.
			destinationNodeBefore = null;
			return true;
		} else {

			Node enemyNode = grid.getNodeFromWorldPoint(TEP);
			// Repaths only when the target enters a new grid node, not every frame.
			if (destinationNodeBefore != enemyNode) {
				goToAPoint(TEP, true, true);
				destinationNodeBefore = enemyNode;
			}
			return false;
		}
	}

	//flee from enemy way to stronger to plains
	private bool flee() {
		// Fleeing stops once the threat is gone or farther than 300 units.
		if (fleeTarget == null || distanceFromEnemy(fleeTarget) > flee_distance) {
			fleeFromStronger = false;
			fleeTarget = null;
			return false;
		}
		// On Light terrain the unit stops fleeing and switches to Defensive, which clears all
		// other states.
		if (currentTerrain == "Light") {
			changeState("Defensive");
			fleeFromStronger = false;
			fleeTarget = null;			
			return false;
		}
		walkTo(recoveryPoint);
		return true;
	}
	//check if is it time to attack
	private bool timeToAttack() {
		// The stances call it twice a frame (to run the timer while closing in, then in reach), so
		// the timer gains one frame's time per frame.
		timer += (timerUpdatedAt == Time.time) ? 0f : Time.deltaTime;
		timerUpdatedAt = Time.time;
		float delay = 0;
		if (atkType == "Range") {
			delay = rangeDelay;
		} else if (atkType == "Melee") {
			delay = meleeDelay;
		}
		// The timer is reset only in attack, so once the delay has passed it stays ready until a
		// shot fires.
		if (timer >= delay) {
			return true;
		} else {
			return false;
		}
	}
	//kill enemy
	private void kill() {
		if (state_kill) {
			if (targetedEnemy == null) {
				changeState("Idle");
			} else {
				timeToAttack();
				if (chase()) {
					lookAtEnemy();
					stop_moving();
					if (timeToAttack()) {
						attack();
					}
				}
				
			}
		}
	} 
	
	private void lookAtEnemy() {
		transform.LookAt(targetedEnemy.transform.position);
	}
	//atk method calling bullet
	private void attack() {
		if (targetedEnemy != null) {
			timer = 0;
			GameObject b = Instantiate(bullet, transform.position, transform.rotation) as GameObject;
			Bullet inb = b.GetComponent<Bullet>();
			inb.setTarget(targetedEnemy);
			inb.setSender(gameObject);
			inb.shoot();
		}
	}

	//enemy is dead
	public void targetIsDead() {
		// Runs before targetedEnemy is cleared, so the dead target is removed from the nearby
		// list.
		removeEnemyFromNearby(targetedEnemy);
		strategic_bound = false;
		patrolDestination = Vector3.zero;
		patrolIndex = 0;
		if (targetedEnemy != null) {
			targetedEnemy = null;
			if (currentAction == "Killing") {
				changeState("Idle");
			}
		}
	}
	//Force kill others units
	public void forceKill(GameObject enemy) {
		targetedEnemy = enemy;
		changeState("Kill");
	}
	
	//get methods
	public float getAtk() {
		return atk;
	}
	
	public string getAtkType() {
		return atkType;
	}

	public string getType() {
		return type;
	}

	public string getCurrentAction() {
		return currentAction;
	}

	//get calculated atk for certain terrain hitting
	public float getCalculatedAtk(GameObject targetedForAttack, string forTerrain = "", bool randomize = true) {
		// An empty terrain uses the modifier of the terrain the unit stands on.
		float atk_calculado = atk;
		if (forTerrain == string.Empty) {
			//apply terrain modifier to atk
			atk_calculado *= terrainModifier;
		} else {
			atk_calculado *= getTerrainModifier(forTerrain);
		}
		if (targetedForAttack != null) {
			if (targetedForAttack.gameObject.tag == "Unit") {
				Unit targetedU = targetedForAttack.GetComponent<Unit>();
				string targetType = "";
				//calculate the bonus dealt between quad units
				if (atkType == "Melee" && targetedU.getAtkType() == "Range") {
					atk_calculado *= m_good;
				} else if (atkType == "Range" && targetedU.getAtkType() == "Melee" ) {
					atk_calculado *= m_not_good;
				}
				targetType = targetedU.getType();
				//calculate the bonus dealt between elemental units
				float elementalModifier = m_ignore;
				switch(type) {
				case "Water":
					switch(targetType) {
					case "Water":
						elementalModifier = m_ignore;
						break;
					case "Desert":
						elementalModifier = m_very_good;
						break;
					case "Mud":
						elementalModifier = m_very_good;
						break;
					case "Light":
						elementalModifier = m_ignore;
						break;
					case "Forest":
						elementalModifier = m_not_good;
						break;
					}
					break;
				case "Desert":
					switch(targetType) {
					case "Water":
						elementalModifier = m_very_good;
						break;
					case "Desert":
						elementalModifier = m_ignore;
						break;
					case "Mud":
						elementalModifier = m_good;
						break;
					case "Light":
						elementalModifier = m_bad;
						break;
					case "Forest":
						elementalModifier = m_good;
						break;
					}
					break;
				case "Mud":
					switch(targetType) {
					case "Water":
						elementalModifier = m_good;
						break;
					case "Desert":
						elementalModifier = m_good;
						break;
					case "Mud":
						elementalModifier = m_ignore;
						break;
					case "Light":
						elementalModifier = m_good;
						break;
					case "Forest":
						elementalModifier = m_bad;
						break;
					}
					break;
				case "Light":
					switch(targetType) {
					case "Water":
						elementalModifier = m_ignore;
						break;
					case "Desert":
						elementalModifier = m_bad;
						break;
					case "Mud":
						elementalModifier = m_good;
						break;
					case "Light":
						elementalModifier = m_ignore;
						break;
					case "Forest":
						elementalModifier = m_very_good;
						break;
					}
					break;
				case "Forest":
					switch(targetType) {
					case "Water":
						elementalModifier = m_bad;
						break;
					case "Desert":
						elementalModifier = m_very_good;
						break;
					case "Mud":
						elementalModifier = m_bad;
						break;
					case "Light":
						elementalModifier = m_very_good;
						break;
					case "Forest":
						elementalModifier = m_ignore;
						break;
					}
					break;
				}
				atk_calculado *= elementalModifier;
				if (randomize) {
					//calc crit chance
					int sorte = (int)Random.Range(1, 100*crit_chance);
					if (sorte == 1) {
						atk_calculado *= crit_modifier;
					}
					//calc addictional factor according to randomness factor
					float rando = Random.Range(randomness_factor_min, randomness_factor_max);
					// Then a +/-10% spread: 30 becomes 27..33.
					atk_calculado += atk_calculado*rando;
				}
			}
			//somente cálculo da atk sobre defesa de castelo
			else if(targetedForAttack.gameObject.tag == "Castle") {
				// Castles get terrain scaling only: no type, element, crit or spread.
				return atk_calculado;
			}
		} else {
			//There is nothing being attacked
			return atk_calculado;
		}
		return atk_calculado;
	}

	//get calculated def for certain terrain blocking
	public float getCalculatedDef(string forTerrain = "") {
		//apply terrain modifier to def
		float def_calculado = def;
		if (forTerrain != string.Empty) {
			def_calculado *= getTerrainModifier(forTerrain);
		} else {
			def_calculado *= terrainModifier;
		}
		//calc addictional factor according to randomness factor
		float rando = Random.Range(randomness_factor_min, randomness_factor_max);
		def_calculado += def_calculado*rando;
		return def_calculado;
	}

	//apply modifiers into speed value
	protected void speed_manager() {
		speed = n_speed*speedModifier;
		mover.setSpeed(speed);
	}

	//get terrain modifier (atk and speed)
	public float getTerrainModifier(string onTerrain) {
		// An unknown type or terrain leaves 0, which zeroes attack, defence and speed.
		float modifier = 0;
		switch(type) {
		case "Water":
			switch(onTerrain) {
			case "Water":
				modifier = m_very_good;
				break;
			case "Desert":
				modifier = m_very_bad;
				break;
			case "Mud":
				modifier = m_not_good;
				break;
			case "Light":
				modifier = m_ignore;
				break;
			case "Forest":
				modifier = m_good;
				break;
			}
			break;
		case "Desert":
			switch(onTerrain) {
			case "Water":
				modifier = m_very_bad;
				break;
			case "Desert":
				modifier = m_very_good;
				break;
			case "Mud":
				modifier = m_not_good;
				break;
			case "Light":
				modifier = m_good;
				break;
			case "Forest":
				modifier = m_very_bad;
				break;
			}
			break;
		case "Mud":
			switch(onTerrain) {
			case "Water":
				modifier = m_very_bad;
				break;
			case "Desert":
				modifier = m_not_good;
				break;
			case "Mud":
				modifier = m_very_good;
				break;
			case "Light":
				modifier = m_not_good;
				break;
			case "Forest":
				modifier = m_good;
				break;
			}
			break;
		case "Light":
			switch(onTerrain) {
			case "Water":
				modifier = m_ignore;
				break;
			case "Desert":
				modifier = m_good;
				break;
			case "Mud":
				modifier = m_bad;
				break;
			case "Light":
				modifier = m_very_good;
				break;
			case "Forest":
				modifier = m_very_bad;
				break;
			}
			break;
		case "Forest":
			switch(onTerrain) {
			case "Water":
				modifier = m_good;
				break;
			case "Desert":
				modifier = m_bad;
				break;
			case "Mud":
				modifier = m_good;
				break;
			case "Light":
				modifier = m_very_bad;
				break;
			case "Forest":
				modifier = m_very_good;
				break;
			}
			break;
		}
		return modifier;
	}
	//get terrain where unit is
	public void getCurrentTerrain() {
		if (mover != null) {
			currentTerrain = mover.getCurrentTerrain();
			terrainModifier = getTerrainModifier(currentTerrain);
			// Speed follows the same terrain table as attack and defence.
			speedModifier = terrainModifier;
			speed_manager();
		}
	}
	//func to calculate damage taken
	private float calculateDamage(float attackerAtk, float deffenderDef) {
		// Returns zero or a negative amount, ready to add to health: atk 30 against def 5 gives
		// -25.
		float damage = 0;

		//nao receberá dano
		if (deffenderDef < attackerAtk) {
			damage = deffenderDef - attackerAtk;
		}
		return damage;
	}

	//get damage from target who hit it
	public bool getDamage(GameObject attacker, float amountEnemyAtk) {
		// An idle unit that is hit turns on the attacker.
		if (currentAction == "Idle") {
			forceKill(attacker);
		}
		//get def from terrain
		float def = getCalculatedDef();
		float damage = calculateDamage(amountEnemyAtk, def);
		if (manipulateHealth(damage) == 0) {
			return true;
		} else {
			return false;
		}

	}

	//get castle in which has more influence
	private CastleProtection getCastleProtection() {
		GameObject[] castles = GameObject.FindGameObjectsWithTag("Castle");
		for (int i = 0; i < castles.Length; i++) {
			if (castles[i].GetComponent<Castle>().getCastleSide() == unitSide) {
				return (castles[i].transform.FindChild("ProtectionArea")).GetComponent<CastleProtection>();
			}
		}
		return null;
	}
	//get castle in which has more influence
	private CastleProtection getCastleProtectionInverse() {
		GameObject[] castles = GameObject.FindGameObjectsWithTag("Castle");
		for (int i = 0; i < castles.Length; i++) {
			if (castles[i].GetComponent<Castle>().getCastleSide() == inverseUnitSide()) {
				return (castles[i].transform.FindChild("ProtectionArea")).GetComponent<CastleProtection>();
			}
		}
		return null;
	}
	//return closest enemy position from a predefined static list
	private Vector3 closestEnemyPosition(Vector3 enemyRealPosition) {
		// Probes four points 10 units from the enemy on the x and z axes and returns the one
		// nearest this unit.
		float distanceFromRealPosition = 10f;
		float enemyRPX = enemyRealPosition.x;
		float enemyRPY = enemyRealPosition.y;
		float enemyRPZ = enemyRealPosition.z;
		float enemyRPXdfrp = enemyRealPosition.x - distanceFromRealPosition;
		float enemyRPXdtrp = enemyRealPosition.x + distanceFromRealPosition;
		float enemyRPZdfrp = enemyRealPosition.z - distanceFromRealPosition;
		float enemyRPZdtrp = enemyRealPosition.z + distanceFromRealPosition;
		Vector3 pos1 = new Vector3(enemyRPXdfrp, 0, enemyRPZ);
		Vector3 pos2 = new Vector3(enemyRPXdtrp, 0, enemyRPZ);
		Vector3 pos3 = new Vector3(enemyRPX, 0, enemyRPZdfrp);
		Vector3 pos4 = new Vector3(enemyRPX, 0, enemyRPZdtrp);
		ArrayList possiblePositions = new ArrayList();
		possiblePositions.Add(pos1);
		possiblePositions.Add(pos2);
		possiblePositions.Add(pos3);
		possiblePositions.Add(pos4);
		float pos1Distance = (transform.position - pos1).magnitude;
		float pos2Distance = (transform.position - pos2).magnitude;
		float pos3Distance = (transform.position - pos3).magnitude;
		float pos4Distance = (transform.position - pos4).magnitude;
		ArrayList distances = new ArrayList();
		distances.Add(pos1Distance);
		distances.Add(pos2Distance);
		distances.Add(pos3Distance);
		distances.Add(pos4Distance);
		float smallest = 10000000000000;
		int posWinner = 0;
		for (int i = 0; i < 4; i++) {
			if ((float)distances[i] < smallest) {
				posWinner = i;
				smallest = (float)distances[i];
			}
		}
		return (Vector3)possiblePositions[posWinner];
	}

	//get unit name
	public string getUnitName() {
		return type + " " + atkType;
	}
	//get unit state
	public string getUnitState() {
		return currentAction;
	}
	//get unit health
	public float getCurrentHealth() {
		return currentHealth;
	}
	//get unit maxHealth
	public float getMaxHealth() {
		return maxHealth;
	}
	//get icon
	public Sprite getUnitIcon() {
		return unitIcon;
	}
	//get reference to list button in Grupos UI
	public void getReferenceInList(UnitListItem button) {
		referenceInList = button;
	}
	//update unit health in list
	private void unitListItem_manipulateHealth() {
		// Only player units have a list entry; enemy units skip every list update.
		if (unitSide == "Player") {
			referenceInList.health.transform.localScale = new Vector3(currentHealth/maxHealth, 1, 1);
		}
	}

	//update unit state in list
	private void unitListItem_die() {
		if (unitSide == "Player") {
			referenceInList.destroyItself();
		}
	}

	//update unit state in list
	private void unitListItem_state() {
		if (unitSide == "Player") {
			referenceInList.action.text = getUnitState();
		}
	}

	//change image on ui
	public void unitListItem_selected(bool selected) {
		if (unitSide == "Player") {
			if (selected) {
				referenceInList.button.GetComponent<UnityEngine.UI.Image>().color = new Color(0.0560f, 0.8460f, 0.127f, 0.5f);
			} else {
				referenceInList.button.GetComponent<UnityEngine.UI.Image>().color = new Color(0.0560f, 0.8460f, 0.127f, 0.0f);
			}
		}
	}

	//update de list of nearby enemies
	public void enemyIsNearby(bool isInRange, GameObject enemy) {
		if (isInRange) {
			addEnemyToNearby(enemy);
			enemyIsNear = true;
		} else {
			removeEnemyFromNearby(enemy);
			if (enemiesNearby.Count == 0) {
				enemyIsNear = false;
			}
		}
	}
	//remove enemy from nearby
	private void removeEnemyFromNearby(GameObject enemy) {
		if (enemiesNearby.Count > 0) {
			// Stays true unless the list ends up empty.
			enemyIsNear = true;
			for (int i = 0; i < enemiesNearby.Count; i++) {
				GameObject e = enemiesNearby[i] as GameObject;
				if (e == enemy) {
					enemiesNearby.RemoveAt(i);
					if (enemiesNearby.Count == 0) {
						enemyIsNear = false;
					}
					break;
				}
			}
		} else {
			enemyIsNear = false;
		}
	}

	//add enemy to nearby enemies
	private void addEnemyToNearby(GameObject enemy) {
		if (!isEnemyInNearbyAlready(enemy)) {
			enemiesNearby.Add(enemy);
		}
	}

	//check for enemies already near me
	private bool isEnemyInNearbyAlready(GameObject enemy) {
		for (int i = 0; i < enemiesNearby.Count; i++) {
			GameObject e = enemiesNearby[i] as GameObject;
			if (e == enemy) {
				return true;
			}
		}
		return false;
	}

	//check if enemy to kill was destroyed by someone
	private bool checkIfTargetedEnemyExists() {
		if (targetedEnemy != null) {
			// Only Unit-tagged objects are searched, so a castle target is never reported as
			// existing.
			GameObject[] auxProbe = GameObject.FindGameObjectsWithTag("Unit");
			foreach(GameObject probeIT in auxProbe) {
				if(probeIT == targetedEnemy) {
					return true;
				}
			}
		}
		removeEnemyFromNearby(targetedEnemy);
		return false;
	}

	private GameObject getEnemyCastle() {
		GameObject[] castles = GameObject.FindGameObjectsWithTag("Castle");
		for (int i = 0; i < castles.Length; i++) {
			if (castles[i].GetComponent<Castle>().getCastleSide() == inverseUnitSide()) {
				return (castles[i]);
			}
		}
		return null;
	}
	//get combat state
	public bool getCombatState() {
		return checkIfTargetedEnemyExists();
	}
	//get AI controller for this unit
	private void getAI() {
		ai = (GameObject.FindGameObjectWithTag("AI").transform.FindChild("AI_" + unitSide)).GetComponent<AI>();
	}
	//notify to AI this unit
	private void notifyAI(string action, ArrayList additionalInfo = null) {
		ai.getNotify(this.gameObject, action, additionalInfo);
	}
	//join group specefied
	public void joinGroup(Group gp) {
		// Leaves the old group first so the unit is never in two groups.
		if (group != null) {
			group.notifyFromUnit(this.gameObject, "leave");
		}
		group = gp;
		currentFormation = group.getFormation();
		referenceInList.groupIndicator.GetComponent<UnityEngine.UI.Image>().color = group.getGroupColor();
	}
	//leave group
	public void leaveGroup() {
		if (group != null) {
			group.notifyFromUnit(this.gameObject, "leave");
			group = null;
			currentFormation = string.Empty;
			referenceInList.groupIndicator.GetComponent<UnityEngine.UI.Image>().color = new Color(0f, 0f ,0f, 0f);
		}
	}
	//return group
	public Group getGroup() {
		return group;
	}
	//dismiss group
	public void dismissGroup() {
		group = null;
		currentFormation = string.Empty;
		referenceInList.groupIndicator.GetComponent<UnityEngine.UI.Image>().color = new Color(0f, 0f ,0f, 0f);
	}
	//dismiss just the formation, two units cannot follow the same formation in same group
	public void dismissFormation() {
		currentFormation = string.Empty;
	}
	//leave the correspondent formation
	public void leaveFormation() {
		currentFormation = string.Empty;
		group.notifyFromUnit(this.gameObject, "formation_leave");
	}
}

/*
 * Builds the game scene in code inside Engine.LoadScene, so every object it makes exists before
 * any Awake runs. The world is 1000 by 1700 and centred at (500, 0, 850), and its terrain comes
 * from tagged ground boxes that the Grid's downward rays read. Objects that scripts look up get
 * those exact names and tags. The bullet, the ten unit kinds, the selection marker and the list
 * row become prefabs, so they serve only as originals.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Lays out in code the game scene that Unity would load: the world, the castles, the patrol
/// points, the control objects, the UI and, out of the scene, the prefabs. Art is blank.
/// </summary>
public static class SceneLayout {

	/// <summary>
	/// The first four name the lanes and their patrols; the home grounds and castle patrols use
	/// "Light" by its literal.
	/// </summary>
	public static readonly string[] types = { "Water", "Forest", "Mud", "Desert", "Light" };
	/// <summary>
	/// Each castle stands 150 in from its end of the map, on its Light home ground (z 0 to 300, and
	/// z 1400 to 1700).
	/// </summary>
	public static readonly Vector3 playerCastle = new Vector3(500, 20, 150);
	public static readonly Vector3 enemyCastle = new Vector3(500, 20, 1550);

	//lays the scene out anew; in a total war both AIs fight and the player's input is refused
	public static void Load(bool totalWar) {
		// Program reloads whenever levelRequested is "Game" and stops on "GameOver" or a quit, so
		// a value left from the last game would reload or end the new one at once.
		Application.levelRequested = null;
		Application.quitRequested = false;
		Engine.LoadScene(() => layout(totalWar));
	}

	private static void layout(bool totalWar) {
		// A 1000 by 1700 grid centred here puts the Grid's bottom-left corner at the origin, and
		// nodeRadius 10 gives 20-unit nodes: 50 by 85, 4250 in all.
		GameObject world = make("GameWorld", null, new Vector3(500, 0, 850));
		Grid grid = world.AddComponent<Grid>();
		grid.gridWorldSize = new Vector2(1000, 1700);
		grid.nodeRadius = 10;
		// Influence's Awake sizes its map from gridSizeX and gridSizeY, which stay zero until
		// Grid's Awake has run, so the wake order of this object's components matters.
		world.AddComponent<Influence>().influenceABS = 5;
		world.AddComponent<Pathfinding>();
		world.AddComponent<PathRequestManager>();

		//home ground around each castle, and between them a lane of each terrain
		ground("Light", 0, 1000, 0, 300, 0);
		ground("Light", 0, 1000, 1400, 1700, 0);
		for (int t = 0; t < 4; t++) {
			// Each lane is 250 wide: Water at x 0 to 250, then Forest, Mud and Desert.
			ground(types[t], t * 250, t * 250 + 250, 300, 1400, 0);
		}
		//stands a little above the bands, so a ray down meets it first
		ground("Outside", 700, 760, 820, 880, 1);

		GameObject bullet = make("Bullet", null, Vector3.zero);
		bullet.AddComponent<Bullet>();
		bullet.AddComponent<Rigidbody>();
		sphere(bullet, 2, true);
		// The bullet leaves the scene and is handed to each castle and unit as their bullet.
		Engine.MakePrefab(bullet);

		castle("Player", playerCastle, bullet);
		castle("Enemy", enemyCastle, bullet);
		// Each spawn is 110 in front of its castle, still on home ground.
		GameObject playerSpawn = make("PlayerSpawn", null, new Vector3(500, 20, 260));
		GameObject enemySpawn = make("EnemySpawn", null, new Vector3(500, 20, 1440));

		for (int t = 0; t < 4; t++) {
			// Lane x is 130 + 250t (130, 380, 630, 880). The Player's z 450 and 750 mirror the
			// Enemy's 1250 and 950 about the centre line z 850.
			patrol(types[t], "Player", new Vector3(130 + t * 250, 20, 450), new Vector3(130 + t * 250, 20, 750));
			patrol(types[t], "Enemy", new Vector3(130 + t * 250, 20, 1250), new Vector3(130 + t * 250, 20, 950));
		}
		// These four points lie 120 from the castle, inside its 150-radius ProtectionArea.
		patrol("Light", "Player", around(playerCastle));
		patrol("Light", "Enemy", around(enemyCastle));
		GameObject strategic = make("Patrol_Strategic", null, Vector3.zero);
		for (int i = 0; i < 10; i++) {
			// x runs 50 to 950; z is 780 for even i and 920 for odd i, a zigzag across the middle.
			make("Point" + i, strategic, new Vector3(50 + i * 100, 20, i % 2 == 0 ? 780 : 920));
		}

		GameObject ai = make("AI", null, Vector3.zero);
		ai.tag = "AI";
		foreach (string side in new[] { "Player", "Enemy" }) {
			AI sideAI = make("AI_" + side, ai, Vector3.zero).AddComponent<AI>();
			sideAI.AI_side = side;
			// The Enemy AI always plays; the Player's plays only in a total war.
			sideAI.AI_active = side == "Enemy" || totalWar;
		}

		UnitGeneration generation = make("UnitGeneration", null, Vector3.zero).AddComponent<UnitGeneration>();
		generation.UMW = unit<Unit_MELEE_WATER>(bullet);
		generation.UMF = unit<Unit_MELEE_FOREST>(bullet);
		generation.UMD = unit<Unit_MELEE_DESERT>(bullet);
		generation.UMM = unit<Unit_MELEE_MUD>(bullet);
		generation.UML = unit<Unit_MELEE_LIGHT>(bullet);
		generation.URW = unit<Unit_RANGE_WATER>(bullet);
		generation.URF = unit<Unit_RANGE_FOREST>(bullet);
		generation.URD = unit<Unit_RANGE_DESERT>(bullet);
		generation.URM = unit<Unit_RANGE_MUD>(bullet);
		generation.URL = unit<Unit_RANGE_LIGHT>(bullet);
		generation.playerSpawn = playerSpawn.transform;
		generation.enemySpawn = enemySpawn.transform;
		generation.unitListItem = listRow();

		MouseManipulation mouse = make("MouseManipulation", null, Vector3.zero).AddComponent<MouseManipulation>();
		GameObject marker = make("SelectedPoint", null, Vector3.zero);
		marker.AddComponent<DestroySelf>();
		Engine.MakePrefab(marker);
		mouse.selectedPoint = marker.transform;
		mouse.attackCursor = new Texture2D(32, 32);
		mouse.normalCursor = new Texture2D(32, 32);
		mouse.selectCursor = new Texture2D(32, 32);
		mouse.selectionTexture = new Texture2D(1, 1);
		mouse.highlightPlayerColor = new Color(0, 1, 0);
		mouse.highlightEnemyColor = new Color(1, 0, 0);

		GameObject gm = make("_GM", null, Vector3.zero);
		gm.AddComponent<MenuButton>().totalWar = totalWar;
		gm.AddComponent<Fading>().fadeOutTexture = new Texture2D(1, 1);
		gm.AddComponent<PauseGame>();
		GameObject monitor = make("GUIMonitor", null, Vector3.zero);
		monitor.AddComponent<GUIMonitor>().balanceText = monitor.AddComponent<Text>();
		// Program finds this object by the "info" tag to print the result.
		make("Information", null, Vector3.zero).AddComponent<InformationScript>().gameObject.tag = "info";

		GameObject infoScreen = make("InfoScreen", null, Vector3.zero);
		infoScreen.tag = "infoscreen";
		make("CurrentMoney", infoScreen, Vector3.zero).AddComponent<Text>();
		GameObject list = make("UnitList", null, Vector3.zero);
		generation.unitList = list.AddComponent<RectTransform>();
		make("PauseMenu", null, Vector3.zero).AddComponent<CanvasGroup>();

		// The camera is turned 90 degrees about x to face down over the Player's end. The
		// MainCamera tag is what Camera.main looks for.
		GameObject camera = make("Main Camera", null, new Vector3(500, 1000, 300));
		camera.tag = "MainCamera";
		camera.transform.rotation = Quaternion.Euler(90, 0, 0);
		camera.AddComponent<Camera>();
		camera.AddComponent<StrategyCamera>();
	}

	private static GameObject make(string name, GameObject parent, Vector3 localPosition) {
		GameObject go = new GameObject(name);
		if (parent != null) {
			// The object is parented before localPosition is set, so the position is relative to
			// the parent.
			go.transform.SetParent(parent.transform);
		}
		go.transform.localPosition = localPosition;
		return go;
	}

	private static SphereCollider sphere(GameObject go, float radius, bool trigger) {
		SphereCollider collider = go.AddComponent<SphereCollider>();
		collider.radius = radius;
		collider.isTrigger = trigger;
		return collider;
	}

	//a block of ground tagged with its terrain, its top at height top
	private static void ground(string terrain, float fromX, float toX, float fromZ, float toZ, float top) {
		// The box is 10 high and centred at top - 5, so its upper face is at top. The Grid's rays
		// run from y 10 to y -10. The 60-square Outside block covers node centres x 710, 730 and
		// 750 by z 830, 850 and 870, so nine nodes are unwalkable.
		GameObject go = make(terrain + "Ground", null, new Vector3((fromX + toX) / 2, top - 5, (fromZ + toZ) / 2));
		go.tag = terrain;
		go.AddComponent<BoxCollider>().size = new Vector3(toX - fromX, 10, toZ - fromZ);
	}

	private static void castle(string side, Vector3 position, GameObject bullet) {
		GameObject go = make(side + "Castle", null, position);
		go.tag = "Castle";
		go.AddComponent<Castle>().castleSide = side;
		go.AddComponent<BoxCollider>().size = new Vector3(80, 80, 80);
		make("Health", make("HealthBar", go, new Vector3(0, 50, 0)), Vector3.zero);
		make("Highlight", go, Vector3.zero).AddComponent<Light>().gameObject.SetActive(false);
		GameObject area = make("ProtectionArea", go, Vector3.zero);
		sphere(area, 150, true);
		area.AddComponent<CastleProtection>().bullet = bullet;
	}

	private static Vector3[] around(Vector3 castle) {
		return new[] { castle + new Vector3(120, 0, 0), castle + new Vector3(0, 0, 120), castle + new Vector3(-120, 0, 0), castle + new Vector3(0, 0, -120) };
	}

	private static void patrol(string type, string side, params Vector3[] points) {
		GameObject go = make("Patrol_" + type + "_" + side, null, Vector3.zero);
		// The tag equals the name, such as Patrol_Water_Player, so the object can be found by tag
		// with that string.
		go.tag = go.name;
		for (int i = 0; i < points.Length; i++) {
			make("Point" + i, go, points[i]);
		}
	}

	private static T unit<T>(GameObject bullet) where T : Unit {
		GameObject go = make(typeof(T).Name, null, Vector3.zero);
		go.tag = "Unit";
		T unit = go.AddComponent<T>();
		unit.bullet = bullet;
		unit.unitIcon = new Sprite();
		go.AddComponent<Mover>();
		// The unit's solid sphere has radius 10, the same as the Grid's nodeRadius. SteeringArea
		// is a trigger of radius 100.
		go.AddComponent<Rigidbody>().isKinematic = true;
		sphere(go, 10, false);
		make("Health", make("HealthBar", go, new Vector3(0, 15, 0)), Vector3.zero);
		make("Highlight", go, Vector3.zero).AddComponent<Light>().gameObject.SetActive(false);
		GameObject selected = make("Selected", go, Vector3.zero);
		make("Image", make("Canvas", selected, Vector3.zero), Vector3.zero).AddComponent<Image>();
		selected.SetActive(false);
		GameObject steering = make("SteeringArea", go, Vector3.zero);
		sphere(steering, 100, true);
		steering.AddComponent<SteeringArea>();
		// MakePrefab takes the whole tree out of the scene, children included, so no part of the
		// original wakes or updates.
		Engine.MakePrefab(go);
		return unit;
	}

	//a row of the unit list, its fields pointing at its own children
	private static GameObject listRow() {
		GameObject row = make("UnitListItem", null, Vector3.zero);
		row.AddComponent<RectTransform>();
		UnitListItem item = row.AddComponent<UnitListItem>();
		GameObject button = make("Button", row, Vector3.zero);
		item.button = button.AddComponent<Button>();
		button.AddComponent<Image>();
		item.unitName = make("Name", row, Vector3.zero).AddComponent<Text>();
		item.icon = make("Icon", row, Vector3.zero).AddComponent<Image>();
		item.action = make("Action", row, Vector3.zero).AddComponent<Text>();
		item.health = make("Health", row, Vector3.zero).AddComponent<RectTransform>();
		item.groupIndicator = make("Group", row, Vector3.zero).AddComponent<Image>();
		Engine.MakePrefab(row);
		return row;
	}
}

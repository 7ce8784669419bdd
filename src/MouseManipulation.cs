/*
 * Turns mouse input over the main camera into RTS-style commands for the player's units. Each
 * frame Update raycasts from the cursor, highlights the unit or castle under it and picks a
 * matching cursor. It then handles left clicks (select, shift-toggle, deselect on terrain) and
 * right clicks (move to a ground point, or attack an enemy unit or castle), and finally tracks a
 * left-drag box. The selectedUnits list is the shared state: every selection path goes through
 * addUnitToSelected, removeUnitFromSelected and deselectUnits, which keep each unit's Selected
 * child and list item in step, and the public methods let UI buttons act on that same list. Every
 * input entry point returns early while MenuButton reports total war.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class MouseManipulation : MonoBehaviour {

	RaycastHit hit;
	Ray ray;

	public Transform selectedPoint;
	public Texture2D attackCursor;
	public Texture2D normalCursor;
	public Texture2D selectCursor;
	public Color highlightEnemyColor;
	public Color highlightPlayerColor;

	public Texture2D selectionTexture;

	private int cursorSizeX = 32;
	private int cursorSizeY = 32;

	private MenuButton mb;

	/// <summary>
	/// Holds the currently selected unit GameObjects. Each is stored at most once, because
	/// addUnitToSelected checks isUnitIsSelected first.
	/// </summary>
	ArrayList selectedUnits = new ArrayList();
	/// <summary>
	/// Groups built by makeGroup. This class only ever adds entries here, and getGroups hands out
	/// the list.
	/// </summary>
	ArrayList groups = new ArrayList();

	/// <summary>
	/// Screen position where the current left drag began. -Vector3.one is the no-drag sentinel that
	/// OnGUI tests before drawing the box.
	/// </summary>
	Vector3 startClick = -Vector3.one;
	/// <summary>
	/// Drag box in GUI coordinates with the origin at top-left, kept at non-negative width and
	/// height. It is static, so it lasts between frames and other classes can read it.
	/// </summary>
	public static Rect selection = new Rect(0, 0, 0, 0); 

	public CursorMode cursorMode = CursorMode.Auto;
	public bool overGameWorld = true;
	public Vector2 hotSpot = Vector2.zero;

	private GameObject highlightedObject;

	void Start(){
		// Requires an object named _GM carrying a MenuButton, since every input entry point below
		// dereferences mb.
		mb = GameObject.Find("_GM").GetComponent<MenuButton>();
	}

	void Update(){

		// IF total war is enabled, don't allow input to be received
		if(mb.isTotalWar()){ return; }

		ray = Camera.main.ScreenPointToRay(Input.mousePosition);

		// Input is handled only while the cursor is inside the camera's viewport. Outside it the
		// cursor is reset to normal and the drag box is not updated.
		if(Camera.main.pixelRect.Contains(Input.mousePosition)){
			// If mouse is on right side
			if (Physics.Raycast(ray, out hit, 2000)){
				// Every branch below is chosen by this tag. Objects tagged Unit or Castle are
				// expected to carry a Unit or Castle component.
				string tag = hit.transform.gameObject.tag;

				// Highlight objects
				highlightObject(hit.transform.gameObject);

				// IF LEFT CLICK
				if(Input.GetMouseButtonDown(0)){

					// Left click on a friendly unit. With shift, it is toggled in or out of the
					// selection. Without shift, an unselected unit replaces the selection, and an
					// already selected unit either narrows a multi-selection to itself or clears a
					// selection it was alone in.
					if(tag == "Unit" && isUnitInPlayerSide(hit.transform.gameObject)){
						// IF FRIENDLY UNIT, CHECK IF IS ALREADY SELECTED
						if(isUnitIsSelected(hit.transform.gameObject)){

							// ALREADY SELECTED AND HAVING SHIFT DOWN, DESELECT CLICKED UNIT
							if(Input.GetKey(KeyCode.LeftShift)){
								removeUnitFromSelected(hit.transform.gameObject);
							}

							// ALREADY SELECTED AND HAVING MORE THAN 1 SELECTED AND NO SHIFT, SELECT ONLY THAT UNIT
							else if(selectedUnits.Count > 1){
								deselectUnits();
								addUnitToSelected(hit.transform.gameObject);
							}

							// ALREADY SELECTED AND IS THE ONLY SELECTED AND NO SHIFT, COMPLETELY DESELECT
							else{
								deselectUnits();
							}
						}
						else{
							if(Input.GetKey(KeyCode.LeftShift)){
								addUnitToSelected(hit.transform.gameObject);
							}else{
								deselectUnits();
								addUnitToSelected(hit.transform.gameObject);
							}
						}
					}
					
					// IF CLICK ON TERRAIN, DESELECT UNITS
					if(tag == "Desert" || tag == "Forest" || tag == "Water" || tag == "Mud" 
					   || tag == "Light" || tag == "Outside"){
						// Outside counts as terrain for deselecting, but not for the move orders
						// below.
						deselectUnits();
					}
				}

				// IF RIGHT CLICK
				if(Input.GetMouseButtonDown (1)){
					// IF CLICK ON OPEN TERRAIN - SET GO
					if(tag == "Desert" || tag == "Forest" || tag == "Water" || tag == "Mud" || tag == "Light"){
						// The selectedPoint marker is spawned even with nothing selected; in that
						// case selected_units_GO does nothing.
						Instantiate(selectedPoint, hit.point, hit.transform.rotation);
						selected_units_GO(hit.point);
					}

					// IF CLICK A UNIT OF THE OTHER SIDE - ATTACK
					if(tag == "Unit" && !isUnitInPlayerSide(hit.transform.gameObject)){
						// Every selected unit is ordered to attack the clicked unit.
						selected_units_KILL(hit.transform.gameObject);
					}

					if(tag == "Castle"){
						// Only castles whose side string is exactly Enemy become attack targets,
						// so right-clicking any other castle does nothing.
						string side = hit.transform.gameObject.GetComponent<Castle>().getCastleSide();
						if(side == "Enemy"){
							selected_units_KILL(hit.transform.gameObject);
						}
					}
				}
			}

			// This runs after click handling in the same frame, even when the raycast missed, so a
			// drag can start over empty space.
			selectionRectangle();
		}else{
			mouseCursor("normalCursor");
		}
	}

	/// <summary>
	/// Maps a cursor name to one of the three textures and applies it with the shared hotSpot and
	/// cursorMode. Every caller here passes one of the three names.
	/// </summary>
	private void mouseCursor(string mouse){
		Texture2D cursorTexture = null;
		switch(mouse){
			case "selectCursor":
				cursorTexture = selectCursor;
			break;
			case "attackCursor":
				cursorTexture = attackCursor;
			break;

			case "normalCursor":
				cursorTexture = normalCursor;
			break;
		}
		Cursor.SetCursor(cursorTexture, hotSpot, cursorMode);
	}

	/// <summary>
	/// Clears all highlights, then lights the Highlight child of a unit or castle under the cursor,
	/// colored by side. It also picks the cursor: select for own units, attack for enemy units and
	/// castles, and normal for own castles and everything else.
	/// </summary>
	private void highlightObject(GameObject go){

		string hitTag = go.transform.tag;

		string cursor = string.Empty;

		// Dehighlight all first
		dehighlightAll();

		if(hitTag == "Unit"){
			go.transform.FindChild("Highlight").gameObject.active = true;

			Color lightColor;
			if(isUnitInPlayerSide(go)){
				lightColor = highlightPlayerColor;
				cursor = "selectCursor";
			}else{
				lightColor = highlightEnemyColor;
				cursor = "attackCursor";
			}

			go.transform.FindChild("Highlight").gameObject.GetComponent<Light>().color = lightColor;

			// Remembered so that a later hit on non-unit ground can switch this light off.
			highlightedObject = go;
		}
		else if(hitTag == "Castle"){
			go.transform.FindChild("Highlight").gameObject.active = true;

			Color lightColor;
			string castleSide = go.transform.gameObject.GetComponent<Castle>().getCastleSide();
			if(castleSide == "Player"){
				lightColor = highlightPlayerColor;
				cursor = "normalCursor";
			}else{
				lightColor = highlightEnemyColor;
				cursor = "attackCursor";
			}

			go.transform.FindChild("Highlight").gameObject.GetComponent<Light>().color = lightColor;

			highlightedObject = go;
		}
		else{
			if(highlightedObject != null){
				highlightedObject.transform.FindChild("Highlight").gameObject.active = false;
				highlightedObject = null;
			}
			cursor = "normalCursor";
		}

		mouseCursor(cursor);
	}

	/// <summary>
	/// Searches the whole scene for Unit- and Castle-tagged objects on every call, which happens
	/// each frame the raycast hits something. Each of those objects must have a Highlight child.
	/// </summary>
	private void dehighlightAll(){

		// Units
		GameObject[] units = GameObject.FindGameObjectsWithTag("Unit");
		for(int i = 0; i < units.Length; i++){
			units[i].transform.FindChild("Highlight").transform.gameObject.active = false;
		}

		// Camp
		GameObject[] camps = GameObject.FindGameObjectsWithTag("Castle");
		for(int i = 0; i < camps.Length; i++){
			camps[i].transform.FindChild("Highlight").transform.gameObject.active = false;
		}
	}

	/// <summary>
	/// Returns true only for the exact side string Player; any other value counts as not the
	/// player's.
	/// </summary>
	private bool isUnitInPlayerSide(GameObject unit){
		string unitSide = unit.gameObject.GetComponent<Unit>().getUnitSide();
		if(unitSide == "Player"){
			return true;
		}
		return false;
	}

	/// <summary>
	/// Turns off each unit's Selected marker and list item before emptying the list, so the visuals
	/// never disagree with the list.
	/// </summary>
	public void deselectUnits(){
		if(selectedUnits.Count > 0){
			for(int i = 0; i < selectedUnits.Count; i++){
				GameObject go = (GameObject)selectedUnits[i];
				go.transform.FindChild("Selected").gameObject.active = false;
				go.GetComponent<Unit>().unitListItem_selected(false);
				go = null;
			}
			selectedUnits.Clear();
		}
	}

	public bool isUnitIsSelected(GameObject unit){
		for(int i = 0; i < selectedUnits.Count; i++){
			GameObject go = (GameObject)selectedUnits[i];
			if(go == unit){
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Removes only the first match, which suffices because addUnitToSelected never stores a unit
	/// twice. An unselected unit is ignored.
	/// </summary>
	public void removeUnitFromSelected(GameObject unit){
		if(selectedUnits.Count > 0){
			for(int i = 0; i < selectedUnits.Count; i++){
				GameObject go = (GameObject)selectedUnits[i];
				if(go == unit){
					go.transform.FindChild("Selected").gameObject.active = false;
					go.GetComponent<Unit>().unitListItem_selected(false);
					selectedUnits.RemoveAt(i);
					break;
				}
			}
		}
	}

	/// <summary>
	/// Adding an already selected unit does nothing, so shift-click and drag select can call this
	/// freely.
	/// </summary>
	public void addUnitToSelected(GameObject unit){
		if(!isUnitIsSelected(unit)){
			selectedUnits.Add(unit);
			unit.transform.FindChild("Selected").gameObject.active = true;
			unit.GetComponent<Unit>().unitListItem_selected(true);
		}
	}

	/// <summary>
	/// Sends every selected unit to the same point; the false flag is passed straight through to
	/// Unit.setDestination.
	/// </summary>
	private void selected_units_GO(Vector3 point){
		// IF ARRAY NOT EMPTY, GO TO POINT
		if(selectedUnits.Count > 0){
			for(int i = 0; i < selectedUnits.Count; i++){
				GameObject go = (GameObject)selectedUnits[i];
				go.GetComponent<Unit>().setDestination(point, false);
			}
		}
	}

	private void selected_units_KILL(GameObject enemy){
		// If ARRAY IS NOT EMPTY, ATTACK ENEMY
		if(selectedUnits.Count > 0){
			for(int i = 0; i < selectedUnits.Count; i++){
				GameObject go = (GameObject)selectedUnits[i];
				go.GetComponent<Unit>().forceKill(enemy);
			}
		}
	}

	/// <summary>
	/// Converts the drag into a GUI-space rectangle. Input y grows upward and GUI y grows downward,
	/// so both corners go through invertMouseY. Example on a 600-pixel screen, dragging from
	/// (100,100) to (40,160): x is 100, y is 500, width is -60 and height is 440-500 = -60, which
	/// normalizes to x 40, y 440, width 60, height 60.
	/// </summary>
	void selectionRectangle(){
		// IF LCLICK DOWN, STORE MOUSE POINT
		if(Input.GetMouseButtonDown(0)){
			startClick = Input.mousePosition;
		}
		// IF LCLICK UP, RESET MOUSE POSITION
		else if(Input.GetMouseButtonUp(0)){
			startClick = -Vector3.one;
		}

		// IF LCLICK IS BEING PRESSED
		if(Input.GetMouseButton(0)){
			selection = new Rect(
				startClick.x,
				invertMouseY(startClick.y),
				Input.mousePosition.x - startClick.x,
				invertMouseY(Input.mousePosition.y) - invertMouseY(startClick.y)
				);

			// Moves the origin to the smaller corner, so Rect.Contains works for drags in any
			// direction.
			if(selection.width < 0){
				selection.x += selection.width;
				selection.width = -selection.width;
			}

			if(selection.height < 0){
				selection.y += selection.height;
				selection.height = -selection.height;
			}
		}

		// Boxes of 10 pixels or less on either side count as plain clicks and never select by
		// area.
		if(selection.width > 10 && selection.height > 10){
			dragSelect();
		}
	}

	/// <summary>
	/// Acts only on the release frame. By then GetMouseButton is already false, so selection still
	/// holds the box from the last held frame. Player units inside the box are added and those
	/// outside are removed, so the box replaces the selection rather than extending it.
	/// </summary>
	void dragSelect(){
		// If LCLICK UP, KILL BOX
		if(Input.GetMouseButtonUp(0)){

			GameObject[] units = GameObject.FindGameObjectsWithTag("Unit");

			for(int i = 0; i < units.Length; i++){
				
				if(units[i].GetComponent<Unit>().getUnitSide() == "Player"){

					Vector3 unitV = Camera.main.WorldToScreenPoint(units[i].transform.position);

					// WorldToScreenPoint gives a bottom-up y, which is flipped here to match the
					// GUI-space box.
					if(selection.Contains(new Vector2(unitV.x, invertMouseY(unitV.y)))){
						if(!isUnitIsSelected(units[i])){
							addUnitToSelected(units[i]);
						}
					}else{
						if(isUnitIsSelected(units[i])){
							removeUnitFromSelected(units[i]);
						}
					}

				}
			}
		}
	}

	/// <summary>
	/// Draws the half-transparent box only while a drag is active, as shown by the startClick
	/// sentinel.
	/// </summary>
	void OnGUI(){
		if(startClick != -Vector3.one){
			GUI.color = new Color(1,1,1, 0.5f);
			GUI.DrawTexture(selection, selectionTexture);
		}
	}

	/// <summary>
	/// Flips a y value between bottom-up screen space and top-down GUI space. On a 600-pixel
	/// screen, 100 becomes 500 and 500 becomes 100.
	/// </summary>
	public static float invertMouseY(float y){
		return Screen.height - y;
	}

	// Select all units of one type
	public void selectAll(string unitType){

		// IF total war is enabled, don't allow input to be received
		if(mb.isTotalWar()){ return; }
		
		// Replaces the selection rather than extending it, keeping every Player unit whose type
		// equals unitType.
		deselectUnits();
		GameObject[] units = GameObject.FindGameObjectsWithTag("Unit");
		for(int i = 0; i < units.Length; i++){
			if(units[i].GetComponent<Unit>().getUnitSide() == "Player" && units[i].GetComponent<Unit>().getUnitType() == unitType){
				addUnitToSelected(units[i]);
			}
		}
	}

	// BUTTON WITH STATE GO/FOLLOW/POTION/AUTO/FORMATION/F_BALL/F_SQUARE
	public void giveActionToSelected(string action){
		if(mb.isTotalWar()){ return; }

		if(selectedUnits.Count > 0){
			for(int i = 0; i < selectedUnits.Count; i++){
				GameObject go = (GameObject)selectedUnits[i];
				// The action string goes unchanged to each unit's changeState; this class does not
				// check it.
				go.GetComponent<Unit>().changeState(action);
			}
		}
	}

	// Select all units
	public void selectAll(){
		// IF total war is enabled, don't allow input to be received
		if(mb.isTotalWar()){ return; }
		
		deselectUnits();
		GameObject[] units = GameObject.FindGameObjectsWithTag("Unit");
		for(int i = 0; i < units.Length; i++){
			// Only Player units are taken, so enemy units never enter the selection.
			if(units[i].GetComponent<Unit>().getUnitSide() == "Player"){
				addUnitToSelected(units[i]);
			}
		}
	}

	// return amount of units that are selected
	public int getSelectedAmount(){
		return selectedUnits.Count;
	}

	// apply formation state and make a group out of chosen units
	public void formation(string figure){
		if(mb.isTotalWar()){ return; }

		// A formation needs at least three selected units, while makeGroup called on its own
		// accepts two.
		if(selectedUnits.Count > 2){
			makeGroup(figure);
		}
	}

	// group selected units
	public void makeGroup(string formation = ""){
		if(selectedUnits.Count > 1){
			// Passes the selectedUnits list object itself along with the formation name. A plain
			// makeGroup call uses an empty name.
			Group g = new Group(selectedUnits, formation);
			groups.Add(g);
		}
	}

	// Removes which ever units are selected from the list of Groups
	public void removeSelectedFromGroups(){
		if(selectedUnits.Count > 0){
			for(int i = 0; i < selectedUnits.Count; i++){
				GameObject go = (GameObject)selectedUnits[i];
				// Each unit leaves its group through Unit.leaveGroup; the groups list in this
				// class keeps its Group entries.
				go.GetComponent<Unit>().leaveGroup();
			}
		}
	}

	public ArrayList getGroups(){
		// Returns the live list, so callers see groups added later and can change the list.
		return groups;
	}

}

/*
 * Keeps a money balance for the player and enemy sides and spawns random units for a side that can
 * pay. Both balances gain one every second, plus a bonus per kill through AddMoneyBecouseOfKill.
 * makeUnit checks the total-war flag from MenuButton and the balance, then createUnit picks one of
 * ten prefabs, charges the cost, places the unit on a walkable grid node and sets its side and
 * state. Player units also get a row in the on-screen unit list; enemy units get a red selection
 * marker instead.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnitGeneration : MonoBehaviour {
    private MenuButton mb;

    //money stuff
	public int currentMoneyPlayer = 0;
    /// <summary>
    /// A unit costs 10, so with one unit of money per second a side can afford a unit about every
    /// ten seconds without kills.
    /// </summary>
    private int unitCost = 10;
    public int currentMoneyEnemy = 0;
    private int secondMoney = 1;
    private int killMoney = 5;

    //spawn stuff
    public Transform playerSpawn, enemySpawn;
    private Grid grid;
    public Transform unitList;
    public GameObject unitListItem;

    //GUI
    private Text infoScreen; //outthings that are to show

    //what kind of units there can be, Need to be stated choosen in the Editor
    //Order is Watercivilization, Forestcivilization, Desertcivilization, Mudcivilization, Lightcivilization
    public Unit_MELEE_WATER UMW;
    public Unit_MELEE_FOREST UMF;
    public Unit_MELEE_DESERT UMD;
    public Unit_MELEE_MUD UMM;
    public Unit_MELEE_LIGHT UML;

    public Unit_RANGE_WATER URW;
    public Unit_RANGE_FOREST URF;
    public Unit_RANGE_DESERT URD;
    public Unit_RANGE_MUD URM;
    public Unit_RANGE_LIGHT URL; 

    //base setups//----------------------------------------------------------------------------//
    void Start() {
        infoScreen = GameObject.FindGameObjectWithTag("infoscreen").transform.FindChild("CurrentMoney").GetComponent<Text>();
        // Adding 0 only writes the starting balance into the money text, which is why infoScreen
        // has to be found first.
        updateMoneyPlayer(0);
        // The method is called by its name string, so renaming AddMoneyBecouseOfTime stops the
        // income without any error.
        InvokeRepeating("AddMoneyBecouseOfTime", 1, 1); //after n sec, start calling function every n sec
        mb = GameObject.Find("_GM").GetComponent<MenuButton>();
        grid = GameObject.Find("GameWorld").GetComponent<Grid>();
    }
    public int getUnitCost() {
        return unitCost;
    }
    private void updateMoneyPlayer(int amount) {
        currentMoneyPlayer += amount;
        infoScreen.text = currentMoneyPlayer.ToString();
    }
    private void updateMoneyEnemy(int amount) {
        currentMoneyEnemy += amount;
    }
    private void AddMoneyBecouseOfTime() {
        updateMoneyPlayer(secondMoney);
        updateMoneyEnemy(secondMoney);
    }//base setups//--------------------------------------------------------------------------//

    
    /// <summary>
    /// Does nothing during total war; otherwise spawns only when the side's balance covers
    /// unitCost. For example, 9 money spawns nothing, while 10 spawns a unit and leaves 0. Side
    /// strings other than "Player" and "Enemy" are ignored.
    /// </summary>
    public void makeUnit(string unitSide) {
        if (mb.isTotalWar()) {
            return;
        }
        if ((unitSide=="Player")&&(currentMoneyPlayer >= unitCost)) {
            createUnit(unitSide);
        }
        else if ((unitSide=="Enemy")&&(currentMoneyEnemy>=unitCost)) {
            createUnit(unitSide);
        }
    }
    public void AddMoneyBecouseOfKill(string addForSide) {
        if (addForSide == "Player") {   //Money for player
            updateMoneyPlayer(killMoney);
        }
        else if (addForSide == "Enemy") {   //Money for enemy
            updateMoneyEnemy(killMoney);
        }
    }
    /// <summary>
    /// Returns the spawn point itself when its grid node is walkable, otherwise the world position
    /// of the nearest walkable node; in both cases the height is then replaced by 20.
    /// </summary>
    private Vector3 getFreeSpawnPosition(Vector3 startingPosition) {

        Vector3 position;
        Node startOnGrid = grid.getNodeFromWorldPoint(startingPosition);
        if (startOnGrid.walkable) {
            position = startingPosition;
        } else {
            Node nearestNode = grid.getNearestWalkableNode(startOnGrid, startOnGrid);
            position = nearestNode.getWorldPosition();
        }
        position = new Vector3(position.x, 20, position.z);
        return position;
    }
    public Unit createUnit(string unitSide) {
        // The integer overload excludes the upper bound, giving 1 to 10, one equally likely value
        // for each of the ten prefab fields.
        int unitType = Random.Range(1, 11);
        Unit currentType = null;
        switch (unitType) {
        case 1: currentType = UMW; break;
        case 2: currentType = UMF; break;
        case 3: currentType = UMD; break;
        case 4: currentType = UMM; break;
        case 5: currentType = UML; break;

        case 6: currentType = URW; break;
        case 7: currentType = URF; break;
        case 8: currentType = URD; break;
        case 9: currentType = URM; break;
        case 10: currentType = URL; break;
        }
        if (unitSide == "Player") {
            updateMoneyPlayer(-unitCost);
            Vector3 spawnPosition = getFreeSpawnPosition(playerSpawn.transform.position);
            Unit unitAsType =  Instantiate(currentType, spawnPosition, playerSpawn.transform.rotation) as Unit;
            unitAsType.name = "PlayerUnit";
            // Only player units get a row in the on-screen unit list.
            addUnitToUnitList(unitAsType);
            unitAsType.setUnitSide("Player");
            
            unitAsType.changeState("Idle");
            return unitAsType;
        }
        else if (unitSide == "Enemy") { //enemy can now buy units too
            updateMoneyEnemy(-unitCost);
            Vector3 spawnPosition = getFreeSpawnPosition(enemySpawn.transform.position);
            Unit unitAsType = Instantiate(currentType, spawnPosition, enemySpawn.transform.rotation) as Unit;
            unitAsType.name = "EnemyUnit";
            unitAsType.setUnitSide("Enemy");
            unitAsType.changeState("Idle");
            // Enemy units show their selection marker permanently, tinted red with 0.8 alpha.
            unitAsType.transform.FindChild("Selected").gameObject.active = true;
            Image groupImage = unitAsType.transform.FindChild("Selected").
                FindChild("Canvas").FindChild("Image").gameObject.GetComponent<Image>();
            groupImage.color = new Color(1, 0, 0, 0.8f);
            return unitAsType;
        }
        // For a side string other than "Player" or "Enemy", nothing is spawned or charged and the
        // chosen prefab itself is returned.
        return currentType;
    }

    //needed to ai bot 
    public int getPlayerMoney() {
        return currentMoneyPlayer;
    }
    public int getEnemyMoney() {
        return currentMoneyEnemy;
    }

    /// <summary>
    /// Fills a new list row from the unit's name, state, icon and health fraction, links row and
    /// unit both ways, and parents the row under unitList.
    /// </summary>
    private void addUnitToUnitList(Unit unit) {
        GameObject itemObject = Instantiate(unitListItem) as GameObject;
        UnitListItem item = itemObject.GetComponent<UnitListItem>();
        item.unitName.text = unit.getUnitName();
        item.action.text = unit.getUnitState();
        item.icon.sprite = unit.getUnitIcon();
        item.groupIndicator.color = new Color(0, 0, 0, 0);
        item.health.transform.localScale = new Vector3(unit.getCurrentHealth()/unit.getMaxHealth(), 1, 1);
        item.setUnitReference(unit);
        item.transform.SetParent(unitList);
        RectTransform itemRect = item.GetComponent<RectTransform>();
        // After SetParent the scale is reset to 1 and the local x and z are set to 0, keeping only
        // the y from the layout.
        itemRect.localScale = new Vector3(1f, 1f, 1f);
        itemRect.localPosition = new Vector3(0f, itemRect.localPosition.y, 0f);
        unit.getReferenceInList(item);
    }
}

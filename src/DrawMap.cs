/*
 * Builds the visible grid for the current level when the scene starts, one floor tile per cell
 * plus a base tile and an optional item chosen by the cell's value. Start copies the level's grid
 * out of GameContext.mapLevel into a fresh array shared with GameContext.map, merging in
 * UserLevelMap.userMap first when GameContext.userMap is set. It then scales the horizontal offset
 * by the screen's aspect ratio and calls InitMap, which reads GameContext.mapLevel again cell by
 * cell. The level number picks one of four prefab arrays by range (up to 14, 15–29, 30–44, 45–59),
 * and each spawned item has its sorting order set by SetOrderInLayer from a number inside its
 * name. Instance gives other code lazy access to the one DrawMap found in the scene.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Floor tiles end up under the background object, while base tiles and items are parented to this
/// component's own transform, so the two sets live under two different parents.
/// </summary>
public class DrawMap : MonoBehaviour
{
    
    /// <summary>
    /// Prefab copied once per grid cell; copies are laid out 0.4 world units apart in both
    /// directions.
    /// </summary>
    public GameObject bg1;
    public GameObject background;
    /// <summary>
    /// After Start this refers to the very same array object as GameContext.map, since both are
    /// assigned from one expression, so a write through either name is seen through the other.
    /// </summary>
    public int[,] matrixCurLevel;
    /// <summary>
    /// Season 1 reads index 12 as the base tile and indexes 0–11 and 13 as items, so this array
    /// needs at least 14 entries or InitMap throws IndexOutOfRangeException.
    /// </summary>
    public GameObject[] listItemSeasion1;
    /// <summary>
    /// Index 0 is the base tile; items use indexes 1–4 and 6–9 by the cell values handled in the
    /// season 2 branch, so at least 10 entries are needed.
    /// </summary>
    public GameObject[] listItemSeasion2;
    /// <summary>
    /// Index 0 is the base tile and indexes 1–7 are items, so at least 8 entries are needed for
    /// levels 30–44.
    /// </summary>
    public GameObject[] listItemSeasion3;
    /// <summary>
    /// Index 0 is the base tile and indexes 1–7 are items, so at least 8 entries are needed for
    /// levels 45–59.
    /// </summary>
    public GameObject[] listItemSeasion4;
    /// <summary>
    /// Cache filled on first read of Instance; it stays null, and the scene search repeats, while
    /// no DrawMap exists.
    /// </summary>
    static DrawMap mInstance;
    /// <summary>
    /// Copied from GameContext.curLevelMap in Start; it selects both the slice of mapLevel that is
    /// read and which season branch InitMap takes.
    /// </summary>
    int curLevelMap;

    /// <summary>
    /// Set in Start from the screen size; any inspector value is overwritten before use.
    /// </summary>
    public float ratio;
    /// <summary>
    /// Horizontal offset from each floor tile to its base tile. Start multiplies it in place by
    /// ratio before InitMap, so at 1920x1080 an inspector value of 0.3 becomes 0.4.
    /// </summary>
    public float posIMap;
    /// <summary>
    /// Vertical offset from each floor tile to its base tile; unlike posIMap it is used unscaled.
    /// </summary>
    public float posJMap;
    /// <summary>
    /// Unit lift for items above their base tile. Every season branch assigns it before use (0.1
    /// for season 1, 0.05 for the others), so the inspector value never matters.
    /// </summary>
    public float posJItem;

    /// <summary>
    /// Lazy accessor: the first call searches the scene and later calls return the cached
    /// component.
    /// </summary>
    public static DrawMap Instance
    {
        get
        {
            // Unity's overloaded equality also reports a destroyed component as null, so after the
            // object is destroyed the next read searches the scene again.
            if (mInstance == null)
            {
                mInstance = FindObjectOfType<DrawMap>();
            }

            return mInstance;
        }
    }
    // Use this for initialization
    void Start()
    {
        // Taken once here; later changes to GameContext.curLevelMap do not affect a map already
        // drawn.
        this.curLevelMap = GameContext.curLevelMap;
        // Holds a copy of the level's grid, sized maxI by maxJ: the live map, GameContext.map. InitMap
        // reads GameContext.mapLevel directly, not this copy; a map viewed from the editor is put there.
        this.matrixCurLevel = GameContext.map = new int[GameContext.maxI, GameContext.maxJ];
        // Assumes mapLevel is at least maxI by maxJ for this level index, and userMap too when it
        // is used, or the loop throws IndexOutOfRangeException.
        for (int i = 0; i < GameContext.maxI; i++)
        {
            for (int j = 0; j < GameContext.maxJ; j++)
            {
                // The user's value is written into mapLevel before the read just below in the same
                // iteration, so both the copy and the later drawing in InitMap see the user's
                // cell.
                if (GameContext.userMap)
                    GameContext.mapLevel[this.curLevelMap, i, j] = UserLevelMap.userMap[i, j];
                matrixCurLevel[i, j] = GameContext.mapLevel[this.curLevelMap, i, j];
            }
        }

        // GameObject.Find returns null when no active object has this name, and InitMap would then
        // throw NullReferenceException the first time it parents a floor tile.
        this.background = GameObject.Find(EncryptManager.getInstance().decode("IA4OCQIAAhQABg=="));
        // The first product is cast to float before dividing, so there is no integer
        // truncation. The ratio is 1 at a 4:3 screen. At 1920x1080 it is 5760 / 4320 = 1.333.
        ratio = (float)(3 * Screen.width) / (4 * Screen.height);
        // Must run before InitMap, which reads posIMap for every base tile; doing it afterwards
        // would leave tiles placed with the unscaled offset.
        posIMap = posIMap * ratio;
        // Called last because it depends on the copied level number, the background reference and
        // the scaled offset set above.
        InitMap();

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Walks every cell row by row and, for each one, spawns a floor tile, the season's base tile
    /// and at most one item matched to the cell value. Values that a season's chain does not list,
    /// including 0, give only the floor and base tiles.
    /// </summary>
    private void InitMap()
    {
        for (int i = 0; i < GameContext.maxI; i++)
        {
            for (int j = 0; j < GameContext.maxJ; j++)
            {
                // Rows go down and columns go right: cell i=2, j=3 lands at (1.2, -0.8).
                GameObject bg = Instantiate(bg1, new Vector3(j * 0.4f, -i * 0.4f), transform.rotation) as GameObject;

                // seasion 1
                if (this.curLevelMap <= 14)
                {
                    posJItem = 0.1f;
                    // The base tile sits at the floor tile's position shifted by posIMap and
                    // posJMap, and every item below is placed relative to it rather than to the
                    // floor tile.
                    GameObject clone = Instantiate(listItemSeasion1[12], new Vector3(bg.transform.position.x + posIMap, bg.transform.position.y + posJMap), Quaternion.identity) as GameObject;
                    // Names embed the row and column so later lookups by name can find a cell's
                    // object.
                    clone.name = EncryptManager.getInstance().decode("Dw4dQg==") + i + EncryptManager.getInstance().decode("Qg==") + j;
                    bg.name = EncryptManager.getInstance().decode("AAhN") + i + j;
                    bg.transform.parent = background.transform;
                    clone.transform.parent = this.gameObject.transform;

                    // In season 1, values 1 to 12 choose prefab index value minus 1, and value 36
                    // chooses index 13.
                    if (GameContext.mapLevel[this.curLevelMap, i, j] == 1)
                    {
                        // Values 1 and 2 are placed exactly on the base tile with no lift.
                        GameObject clone2 = Instantiate(listItemSeasion1[0], clone.transform.position, Quaternion.identity) as GameObject;
                        clone2.transform.parent = this.gameObject.transform;
                        clone2.name = EncryptManager.getInstance().decode("CxsIDw==") + EncryptManager.getInstance().decode("Qg==") + i + EncryptManager.getInstance().decode("Qg==") + j;
                        // The name has to be assigned before this call, because SetOrderInLayer
                        // reads the sorting order out of the name.
                        SetOrderInLayer(clone2);
                    }

                    else if (GameContext.mapLevel[this.curLevelMap, i, j] == 2)
                    {
                        GameObject clone2 = Instantiate(listItemSeasion1[1], clone.transform.position, Quaternion.identity) as GameObject;
                        clone2.transform.parent = this.gameObject.transform;
                        clone2.name = EncryptManager.getInstance().decode("CxsIDw==") + EncryptManager.getInstance().decode("Qg==") + i + EncryptManager.getInstance().decode("Qg==") + j;
                        SetOrderInLayer(clone2);
                    }
                    else if (GameContext.mapLevel[this.curLevelMap, i, j] == 3)
                    {
                        // Values 3, 4 and 5 are lifted by one posJItem, which is 0.1 in season 1.
                        GameObject clone2 = Instantiate(listItemSeasion1[2], new Vector3(clone.transform.position.x, clone.transform.position.y + posJItem), Quaternion.identity) as GameObject;
                        clone2.name = EncryptManager.getInstance().decode("CxsIDw==") + EncryptManager.getInstance().decode("Qg==") + i + EncryptManager.getInstance().decode("Qg==") + j;
                        clone2.transform.parent = this.gameObject.transform;
                        SetOrderInLayer(clone2);
                    }
                    else if (GameContext.mapLevel[this.curLevelMap, i, j] == 4)
                    {
                        GameObject clone2 = Instantiate(listItemSeasion1[3], new Vector3(clone.transform.position.x, clone.transform.position.y + posJItem * 1), Quaternion.identity) as GameObject;
                        clone2.name = EncryptManager.getInstance().decode("CxsIDw==") + EncryptManager.getInstance().decode("Qg==") + i + EncryptManager.getInstance().decode("Qg==") + j;
                        clone2.transform.parent = this.gameObject.transform;
                        SetOrderInLayer(clone2);
                    }
                    else if (GameContext.mapLevel[this.curLevelMap, i, j] == 5)
                    {
                        GameObject clone2 = Instantiate(listItemSeasion1[4], new Vector3(clone.transform.position.x, clone.transform.position.y + posJItem), Quaternion.identity) as GameObject;
                        clone2.name = EncryptManager.getInstance().decode("CxsIDw==") + EncryptManager.getInstance().decode("Qg==") + i + EncryptManager.getInstance().decode("Qg==") + j;
                        clone2.transform.parent = this.gameObject.transform;
                        SetOrderInLayer(clone2);
                    }
                    else if (GameContext.mapLevel[this.curLevelMap, i, j] == 6)
                    {
                        // Value 6 is lifted twice as far, 0.2 above the base tile.
                        GameObject clone2 = Instantiate(listItemSeasion1[5], new Vector3(clone.transform.position.x, clone.transform.position.y + posJItem * 2), Quaternion.identity) as GameObject;
                        clone2.name = EncryptManager.getInstance().decode("FwEJBxYGHw4X") + EncryptManager.getInstance().decode("Qg==") + i + EncryptManager.getInstance().decode("Qg==") + j;
                        clone2.transform.parent = this.gameObject.transform;
                        SetOrderInLayer(clone2);
                    }
                    else if (GameContext.mapLevel[this.curLevelMap, i, j] == 7)
                    {
                        // Values 7, 8 and 9 use a one-unit lift of 0.1 and share the same name
                        // prefix as value 6.
                        GameObject clone2 = Instantiate(listItemSeasion1[6], new Vector3(clone.transform.position.x, clone.transform.position.y + posJItem * 1), Quaternion.identity) as GameObject;
                        clone2.name = EncryptManager.getInstance().decode("FwEJBxYGHw4X") + EncryptManager.getInstance().decode("Qg==") + i + EncryptManager.getInstance().decode("Qg==") + j;
                        clone2.transform.parent = this.gameObject.transform;
                        SetOrderInLayer(clone2);
                    }
                    else if (GameContext.mapLevel[this.curLevelMap, i, j] == 8)
                    {
                        GameObject clone2 = Instantiate(listItemSeasion1[7], new Vector3(clone.transform.position.x, clone.transform.position.y +posJItem*1), Quaternion.identity) as GameObject;
                        clone2.name = EncryptManager.getInstance().decode("FwEJBxYGHw4X") + EncryptManager.getInstance().decode("Qg==") + i + EncryptManager.getInstance().decode("Qg==") + j;
                        clone2.transform.parent = this.gameObject.transform;
                        SetOrderInLayer(clone2);
                    }
                    else if (GameContext.mapLevel[this.curLevelMap, i, j] == 9)
                    {
                        GameObject clone2 = Instantiate(listItemSeasion1[8], new Vector3(clone.transform.position.x, clone.transform.position.y + posJItem * 1), Quaternion.identity) as GameObject;
                        clone2.name = EncryptManager.getInstance().decode("FwEJBxYGHw4X") + EncryptManager.getInstance().decode("Qg==") + i + EncryptManager.getInstance().decode("Qg==") + j;
                        clone2.transform.parent = this.gameObject.transform;
                        SetOrderInLayer(clone2);
                    }
                    else if (GameContext.mapLevel[this.curLevelMap, i, j] == 10)
                    {
                        // Values 10, 11 and 12 sit on the base tile with no lift and use a
                        // different name prefix from the other items.
                        GameObject clone2 = Instantiate(listItemSeasion1[9], clone.transform.position, Quaternion.identity) as GameObject;
                        clone2.name = EncryptManager.getInstance().decode("Dw4d") + EncryptManager.getInstance().decode("Qg==") + i + EncryptManager.getInstance().decode("Qg==") + j;
                        clone2.transform.parent = this.gameObject.transform;
                        SetOrderInLayer(clone2);
                    }
                    else if (GameContext.mapLevel[this.curLevelMap, i, j] == 11)
                    {
                        GameObject clone2 = Instantiate(listItemSeasion1[10], clone.transform.position, Quaternion.identity) as GameObject;
                        clone2.name = EncryptManager.getInstance().decode("Dw4d") + EncryptManager.getInstance().decode("Qg==") + i + EncryptManager.getInstance().decode("Qg==") + j;
                        clone2.transform.parent = this.gameObject.transform;
                        SetOrderInLayer(clone2);
                    }
                    else if (GameContext.mapLevel[this.curLevelMap, i, j] == 12)
                    {
                        GameObject clone2 = Instantiate(listItemSeasion1[11], clone.transform.position, Quaternion.identity) as GameObject;
                        clone2.name = EncryptManager.getInstance().decode("Dw4d") + EncryptManager.getInstance().decode("Qg==") + i + EncryptManager.getInstance().decode("Qg==") + j;
                        clone2.transform.parent = this.gameObject.transform;
                        SetOrderInLayer(clone2);
                    }
                    else if (GameContext.mapLevel[this.curLevelMap, i, j] == 36)
                    {
                        // Value 36 uses index 13, past the base tile at index 12, and has no lift.
                        GameObject clone2 = Instantiate(listItemSeasion1[13], clone.transform.position, Quaternion.identity) as GameObject;
                        clone2.name = EncryptManager.getInstance().decode("FwEJBxYGHw4X") + EncryptManager.getInstance().decode("Qg==") + i + EncryptManager.getInstance().decode("Qg==") + j;
                        clone2.transform.parent = this.gameObject.transform;
                        SetOrderInLayer(clone2);
                    }
                }
                // seasion 2
                else if (this.curLevelMap >= 15 && curLevelMap <= 29) {
                    // Seasons 2 to 4 use a smaller unit lift of 0.05, so each multiplier below is
                    // applied to 0.05.
                    posJItem = 0.05f;
                    GameObject clone = Instantiate(listItemSeasion2[0], new Vector3(bg.transform.position.x + posIMap, bg.transform.position.y + posJMap), Quaternion.identity) as GameObject;
                    clone.name = EncryptManager.getInstance().decode("Dw4dQg==") + i + EncryptManager.getInstance().decode("Qg==") + j;
                    bg.name = EncryptManager.getInstance().decode("AAhN") + i + j;
                    bg.transform.parent = background.transform;
                    clone.transform.parent = this.gameObject.transform;

                    // Season 2 items: 13 uses index 1, 16 uses index 2, 14 and 17 both use index
                    // 3, 15 uses index 4, 21 uses index 6, and 18, 19 and 20 use indexes 7 to 9.
                    if (GameContext.mapLevel[this.curLevelMap, i, j] == 13) {
					
						// Value 13 and value 18 are lifted by one unit, 0.05.
						GameObject clone2 = Instantiate(listItemSeasion2[1], new Vector3(clone.transform.position.x, clone.transform.position.y + posJItem), Quaternion.identity) as GameObject;
						clone2.name = EncryptManager.getInstance().decode("CxsID0U=") + i + EncryptManager.getInstance().decode("Qg==") + j;
						clone2.transform.parent = this.gameObject.transform;
						SetOrderInLayer(clone2);
					} else if (GameContext.mapLevel[this.curLevelMap, i, j] == 16) {
						
						// Values 16 and 17 are lifted 2.9 units: 2.9 × 0.05 = 0.145.
						GameObject clone2 = Instantiate(listItemSeasion2[2], new Vector3(clone.transform.position.x, clone.transform.position.y + posJItem*2.9f), Quaternion.identity) as GameObject;
						clone2.name = EncryptManager.getInstance().decode("FwEJBxYGHw4XQg==") + i + EncryptManager.getInstance().decode("Qg==") + j;
						clone2.transform.parent = this.gameObject.transform;
						SetOrderInLayer(clone2);
						
					}else if (GameContext.mapLevel[this.curLevelMap, i, j] == 17) {
						
						GameObject clone2 = Instantiate(listItemSeasion2[3],new Vector3(clone.transform.position.x, clone.transform.position.y + posJItem*2.9f), Quaternion.identity) as GameObject;
						clone2.name = EncryptManager.getInstance().decode("FwEJBxYGHw4XQg==") + i + EncryptManager.getInstance().decode("Qg==") + j;
						clone2.transform.parent = this.gameObject.transform;
						SetOrderInLayer(clone2);
						
					}else if (GameContext.mapLevel[this.curLevelMap, i, j] == 14) {
						
						// Value 14 shares prefab index 3 with value 17 but is lifted a little
						// less, 2.7 × 0.05 = 0.135.
						GameObject clone2 = Instantiate(listItemSeasion2[3], new Vector3(clone.transform.position.x, clone.transform.position.y + posJItem*2.7f),Quaternion.identity) as GameObject;
						clone2.name = EncryptManager.getInstance().decode("FwEJBxYGHw4XQg==") + i + EncryptManager.getInstance().decode("Qg==") + j;
						clone2.transform.parent = this.gameObject.transform;
						SetOrderInLayer(clone2);
						
					}else if (GameContext.mapLevel[this.curLevelMap, i, j] == 15) {
						
						// Value 15 is lifted 2.7 units as well, 0.135.
						GameObject clone2 = Instantiate(listItemSeasion2[4], new Vector3(clone.transform.position.x, clone.transform.position.y + posJItem*2.7f), Quaternion.identity) as GameObject;
						clone2.name = EncryptManager.getInstance().decode("FwEJBxYGHw4XQg==") + i + EncryptManager.getInstance().decode("Qg==") + j;
						clone2.transform.parent = this.gameObject.transform;
						SetOrderInLayer(clone2);
						
					}else if (GameContext.mapLevel[this.curLevelMap, i, j] == 15) {
						
						GameObject clone2 = Instantiate(listItemSeasion2[5], clone.transform.position, Quaternion.identity) as GameObject;
						clone2.name = EncryptManager.getInstance().decode("FwEJBxYGHw4XQg==") + i + EncryptManager.getInstance().decode("Qg==") + j;
						clone2.transform.parent = this.gameObject.transform;
						SetOrderInLayer(clone2);
						
					}else if (GameContext.mapLevel[this.curLevelMap, i, j] == 21) {
						
						// Value 21 sits on the base tile with no lift.
						GameObject clone2 = Instantiate(listItemSeasion2[6], clone.transform.position, Quaternion.identity) as GameObject;
						clone2.name = EncryptManager.getInstance().decode("FwEJBxYGHw4XQg==") + i + EncryptManager.getInstance().decode("Qg==") + j;
						clone2.transform.parent = this.gameObject.transform;
						SetOrderInLayer(clone2);
						
					} else if (GameContext.mapLevel[this.curLevelMap, i, j] == 18) {
						
						GameObject clone2 = Instantiate(listItemSeasion2[7], new Vector3(clone.transform.position.x, clone.transform.position.y + posJItem), Quaternion.identity) as GameObject;
						clone2.name = EncryptManager.getInstance().decode("FwEJBxYGHw4XQg==") + i + EncryptManager.getInstance().decode("Qg==") + j;
						clone2.transform.parent = this.gameObject.transform;
						SetOrderInLayer(clone2);
						
					} else if (GameContext.mapLevel[this.curLevelMap, i, j] == 19) {
						
						// Values 19 and 20 are lifted 2.5 units: 2.5 × 0.05 = 0.125.
						GameObject clone2 = Instantiate(listItemSeasion2[8], new Vector3(clone.transform.position.x, clone.transform.position.y + posJItem*2.5f), Quaternion.identity) as GameObject;
						clone2.name = EncryptManager.getInstance().decode("FwEJBxYGHw4XQg==") + i + EncryptManager.getInstance().decode("Qg==") + j;
						clone2.transform.parent = this.gameObject.transform;
						SetOrderInLayer(clone2);
						
					} else if (GameContext.mapLevel[this.curLevelMap, i, j] == 20) {
						
						GameObject clone2 = Instantiate(listItemSeasion2[9], new Vector3(clone.transform.position.x, clone.transform.position.y + posJItem*2.5f), Quaternion.identity) as GameObject;
						clone2.name = EncryptManager.getInstance().decode("FwEJBxYGHw4XQg==") + i + EncryptManager.getInstance().decode("Qg==") + j;
						clone2.transform.parent = this.gameObject.transform;
						SetOrderInLayer(clone2);
						
					}

                }
                // seasion 3
                else if (this.curLevelMap >= 30 && curLevelMap <= 44)
                {
                    // Season 3 items: 22, 23 and 24 use indexes 1 to 3, 26, 27 and 28 use indexes
                    // 4 to 6, and 25 uses index 7.
                    posJItem = 0.05f;
                    GameObject clone = Instantiate(listItemSeasion3[0], new Vector3(bg.transform.position.x + posIMap, bg.transform.position.y + posJMap), Quaternion.identity) as GameObject;
                    clone.name = EncryptManager.getInstance().decode("Dw4dQg==") + i + EncryptManager.getInstance().decode("Qg==") + j;
                    bg.name = EncryptManager.getInstance().decode("AAhN") + i + j;
                    bg.transform.parent = background.transform;
                    clone.transform.parent = this.gameObject.transform;

                    // Values 22, 23, 24 and 28 are lifted 0.05; values 25, 26 and 27 are placed at
                    // the base tile's own height.
                    if (GameContext.mapLevel[this.curLevelMap, i, j] == 22)
                    {

                        GameObject clone2 = Instantiate(listItemSeasion3[1], new Vector3(clone.transform.position.x, clone.transform.position.y + posJItem), Quaternion.identity) as GameObject;
                        clone2.name = EncryptManager.getInstance().decode("CxsID0U=") + i + EncryptManager.getInstance().decode("Qg==") + j;
                        clone2.transform.parent = this.gameObject.transform;
                        SetOrderInLayer(clone2);
                    }
                    else if (GameContext.mapLevel[this.curLevelMap, i, j] == 23)
                    {

                        GameObject clone2 = Instantiate(listItemSeasion3[2], new Vector3(clone.transform.position.x, clone.transform.position.y + posJItem), Quaternion.identity) as GameObject;
                        clone2.name = EncryptManager.getInstance().decode("CxsID0U=") + i + EncryptManager.getInstance().decode("Qg==") + j;
                        clone2.transform.parent = this.gameObject.transform;
                        SetOrderInLayer(clone2);

                    }
                    else if (GameContext.mapLevel[this.curLevelMap, i, j] == 24)
                    {

                        GameObject clone2 = Instantiate(listItemSeasion3[3], new Vector3(clone.transform.position.x, clone.transform.position.y + posJItem), Quaternion.identity) as GameObject;
                        clone2.name = EncryptManager.getInstance().decode("FwEJBxYGHw4XQg==") + i + EncryptManager.getInstance().decode("Qg==") + j;
                        clone2.transform.parent = this.gameObject.transform;
                        SetOrderInLayer(clone2);

                    }
                    else if (GameContext.mapLevel[this.curLevelMap, i, j] == 26)
                    {

                        GameObject clone2 = Instantiate(listItemSeasion3[4], new Vector3(clone.transform.position.x, clone.transform.position.y), Quaternion.identity) as GameObject;
                        clone2.name = EncryptManager.getInstance().decode("FwEJBxYGHw4XQg==") + i + EncryptManager.getInstance().decode("Qg==") + j;
                        clone2.transform.parent = this.gameObject.transform;
                        SetOrderInLayer(clone2);

                    }
                    else if (GameContext.mapLevel[this.curLevelMap, i, j] == 27)
                    {

                        GameObject clone2 = Instantiate(listItemSeasion3[5], new Vector3(clone.transform.position.x, clone.transform.position.y), Quaternion.identity) as GameObject;
                        clone2.name = EncryptManager.getInstance().decode("FwEJBxYGHw4XQg==") + i + EncryptManager.getInstance().decode("Qg==") + j;
                        clone2.transform.parent = this.gameObject.transform;
                        SetOrderInLayer(clone2);

                    }
                    else if (GameContext.mapLevel[this.curLevelMap, i, j] == 28)
                    {

                        GameObject clone2 = Instantiate(listItemSeasion3[6], new Vector3(clone.transform.position.x, clone.transform.position.y + posJItem), Quaternion.identity) as GameObject;
                        clone2.name = EncryptManager.getInstance().decode("FwEJBxYGHw4XQg==") + i + EncryptManager.getInstance().decode("Qg==") + j;
                        clone2.transform.parent = this.gameObject.transform;
                        SetOrderInLayer(clone2);

                    }
                    else if (GameContext.mapLevel[this.curLevelMap, i, j] == 25)
                    {

                        GameObject clone2 = Instantiate(listItemSeasion3[7], new Vector3(clone.transform.position.x, clone.transform.position.y), Quaternion.identity) as GameObject;
                        clone2.name = EncryptManager.getInstance().decode("FwEJBxYGHw4XQg==") + i + EncryptManager.getInstance().decode("Qg==") + j;
                        clone2.transform.parent = this.gameObject.transform;
                        SetOrderInLayer(clone2);

                    }
                }
                // seasion 4
                else if (this.curLevelMap >= 45 && curLevelMap <= 59)
                {
                    // Season 4 items: values 29 to 35 use indexes 1 to 7, that is value minus 28.
                    posJItem = 0.05f;
                    GameObject clone = Instantiate(listItemSeasion4[0], new Vector3(bg.transform.position.x + posIMap, bg.transform.position.y + posJMap), Quaternion.identity) as GameObject;
                    clone.name = EncryptManager.getInstance().decode("Dw4dQg==") + i + EncryptManager.getInstance().decode("Qg==") + j;
                    bg.name = EncryptManager.getInstance().decode("AAhN") + i + j;
                    bg.transform.parent = background.transform;
                    clone.transform.parent = this.gameObject.transform;

                    // Values 29, 30 and 31 are lifted 0.05; values 32 to 35 sit at the base tile's
                    // height.
                    if (GameContext.mapLevel[this.curLevelMap, i, j] == 29)
                    {

                        GameObject clone2 = Instantiate(listItemSeasion4[1], new Vector3(clone.transform.position.x, clone.transform.position.y + posJItem), Quaternion.identity) as GameObject;
                        clone2.name = EncryptManager.getInstance().decode("CxsID0U=") + i + EncryptManager.getInstance().decode("Qg==") + j;
                        clone2.transform.parent = this.gameObject.transform;
                        SetOrderInLayer(clone2);
                    }
                    else if (GameContext.mapLevel[this.curLevelMap, i, j] == 30)
                    {

                        GameObject clone2 = Instantiate(listItemSeasion4[2], new Vector3(clone.transform.position.x, clone.transform.position.y + posJItem), Quaternion.identity) as GameObject;
                        clone2.name = EncryptManager.getInstance().decode("FwEJBxYGHw4XQg==") + i + EncryptManager.getInstance().decode("Qg==") + j;
                        clone2.transform.parent = this.gameObject.transform;
                        SetOrderInLayer(clone2);

                    }
                    else if (GameContext.mapLevel[this.curLevelMap, i, j] == 31)
                    {

                        GameObject clone2 = Instantiate(listItemSeasion4[3], new Vector3(clone.transform.position.x, clone.transform.position.y + posJItem), Quaternion.identity) as GameObject;
                        clone2.name = EncryptManager.getInstance().decode("FwEJBxYGHw4XQg==") + i + EncryptManager.getInstance().decode("Qg==") + j;
                        clone2.transform.parent = this.gameObject.transform;
                        SetOrderInLayer(clone2);

                    }
                    else if (GameContext.mapLevel[this.curLevelMap, i, j] == 32)
                    {

                        GameObject clone2 = Instantiate(listItemSeasion4[4], new Vector3(clone.transform.position.x, clone.transform.position.y), Quaternion.identity) as GameObject;
                        clone2.name = EncryptManager.getInstance().decode("FwEJBxYGHw4XQg==") + i + EncryptManager.getInstance().decode("Qg==") + j;
                        clone2.transform.parent = this.gameObject.transform;
                        SetOrderInLayer(clone2);

                    }
                    else if (GameContext.mapLevel[this.curLevelMap, i, j] == 33)
                    {

                        GameObject clone2 = Instantiate(listItemSeasion4[5], new Vector3(clone.transform.position.x, clone.transform.position.y), Quaternion.identity) as GameObject;
                        clone2.name = EncryptManager.getInstance().decode("FwEJBxYGHw4XQg==") + i + EncryptManager.getInstance().decode("Qg==") + j;
                        clone2.transform.parent = this.gameObject.transform;
                        SetOrderInLayer(clone2);

                    }
                    else if (GameContext.mapLevel[this.curLevelMap, i, j] == 34)
                    {

                        GameObject clone2 = Instantiate(listItemSeasion4[6], new Vector3(clone.transform.position.x, clone.transform.position.y), Quaternion.identity) as GameObject;
                        // Values 34 and 35 take the same name prefix as the base tiles rather than
                        // the item prefixes used for 30 to 33.
                        clone2.name = EncryptManager.getInstance().decode("Dw4dQg==") + i + EncryptManager.getInstance().decode("Qg==") + j;
                        clone2.transform.parent = this.gameObject.transform;
                        SetOrderInLayer(clone2);

                    }else if (GameContext.mapLevel[this.curLevelMap, i, j] == 35)
                    {

                        GameObject clone2 = Instantiate(listItemSeasion4[7], new Vector3(clone.transform.position.x, clone.transform.position.y), Quaternion.identity) as GameObject;
                        clone2.name = EncryptManager.getInstance().decode("Dw4dQg==") + i + EncryptManager.getInstance().decode("Qg==") + j;
                        clone2.transform.parent = this.gameObject.transform;
                        SetOrderInLayer(clone2);

                    }
                }

            }
        }
    }

    /// <summary>
    /// Sets the sprite's draw order from the object's own name, so an item's name also decides how
    /// it layers against its neighbours.
    /// </summary>
    void SetOrderInLayer(GameObject obj)
    {
        // Requires at least one space in the name, or reading str[1] throws
        // IndexOutOfRangeException.
        string[] str = obj.name.Split(' ');
        // Int32.Parse throws FormatException when the second space-separated token is not an
        // integer, and a prefab root without a Renderer gives a NullReferenceException here.
        obj.GetComponent<Renderer>().sortingOrder = System.Int32.Parse(str[1]);
    }
}

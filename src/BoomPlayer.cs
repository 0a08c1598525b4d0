/*
 * Manages one placed bomb on the grid map. Start records its grid cell, copies the blast length
 * from GameContext.typeBomPlayer and, unless remote-bomb mode is on, schedules a timed call after
 * lifeTime. BomNo is the explosion: when the game is running it plays the sound, clears the map
 * cell, switches the animation, spawns the blast arms in four directions, retags the object and
 * updates shared GameContext counters and flags. The trigger callbacks turn the BoxCollider into a
 * trigger while objects with either of two tags overlap it, and make it solid again when they
 * leave.
 */
using UnityEngine;

public class BoomPlayer : MonoBehaviour
{
    /// <summary>
    /// Assigned only in Start, so BomNo needs Start to have run first.
    /// </summary>
    private Animator anim;
    /// <summary>
    /// Delay in seconds for the scheduled call in Start; unused in remote-bomb mode.
    /// </summary>
    public float lifeTime;
    /// <summary>
    /// Prefab for an arm's end piece: the last cell in range, or a cell where the arm meets another
    /// bomb.
    /// </summary>
    public GameObject nhanhBom2;
    public GameObject nhanhBom;
    /// <summary>
    /// Grid row and column, overwritten from the object's position in Start.
    /// </summary>
    public int curI;
    public int curJ;

    public AudioClip clip;

    /// <summary>
    /// Blast length in cells, copied once in Start, so later changes to GameContext.typeBomPlayer
    /// do not affect a bomb already placed.
    /// </summary>
    private int typeBom;
    /// <summary>
    /// Cells counted so far in each arm; they start at 0 and are not reset.
    /// </summary>
    private int countLeft;
    private int countRight;
    private int countUp;
    private int countDown;

    // Use this for initialization
    void Start()
    {
        anim = gameObject.GetComponent<Animator>();
        curI = GameUtil.Instance().getI(gameObject);
        curJ = GameUtil.Instance().getJ(gameObject);

        // In remote-bomb mode no timed call is scheduled, so the bomb waits until something else
        // triggers it.
        if (!GameContext.isRemoteBomb)
            Invoke(EncryptManager.getInstance().decode("IAAALAo="), lifeTime);

        typeBom = GameContext.typeBomPlayer;
    }

    public void BomNo()
    {
        // While paused or after game over the call does nothing: no sound, no arms, no retag and
        // no counter change.
        if (!GameContext.gameOver && !GameContext.isPause)
        {
            SoundGameManager.Instance.PlaySound(clip);
            GameContext.setValueMatrixMap(curI, curJ, 0);
            anim.SetInteger(EncryptManager.getInstance().decode("MRsMFgAwAg4D"), 1);
            // The map cell is cleared before the arms are spawned.
            InstantiateNhanhBom();
            gameObject.tag = EncryptManager.getInstance().decode("DAcMDA0QAgw=");
            GameContext.numberInitBom++;
            GameContext.boomNo = true;
        }
    }

    /// <summary>
    /// Each of the four loops walks outward from the bomb's neighbour cell. At each cell it stops
    /// at an object matching the first name pattern or a map value of 50; if an object matching the
    /// second pattern is there, it puts an end piece on that cell's background object and stops.
    /// Otherwise it counts the cell: below typeBom it places a middle piece, and on reaching
    /// typeBom it places an end piece and stops. With typeBom 3 on an open row, cells 1 and 2 get
    /// middle pieces and cell 3 gets the end piece. With typeBom 0 the count starts at 1, so
    /// neither branch runs and the arm places nothing.
    /// </summary>
    void InstantiateNhanhBom()
    {
        GameScreenControl scControl = GameScreenControl.Instance;
        int i;
        int j;
        // Downward arm along i, as rows run down the screen; it stops at the first blocking object
        // or at a map cell holding 50, before any blast is placed there.
        for (int ii = curI + 1; ii < GameContext.maxI; ii++)
        {
            // Objects are found by exact name: a prefix, the row, a separator and the column.
            GameObject nodeDown = GameObject.Find(EncryptManager.getInstance().decode("FwEJBxYGHw4XQg==") + ii + EncryptManager.getInstance().decode("Qg==") + curJ);
            if (nodeDown || GameContext.map[ii,curJ] == 50)
                break;
            GameObject nodeDownBom = GameObject.Find(EncryptManager.getInstance().decode("CxsID0U=") + ii + EncryptManager.getInstance().decode("Qg==") + curJ);

            if (nodeDownBom)
            {
                i = GameUtil.Instance().getI(nodeDownBom);
                j = GameUtil.Instance().getJ(nodeDownBom);
                GameObject objBG = scControl.GetObjectBG(i, j);
                // The end piece takes the background cell's position and keeps the arm's 90-degree
                // rotation.
                Instantiate(nhanhBom2, objBG.transform.position, Quaternion.Euler(0, 0, 90));
                break;
            }
            GameObject nodeDown2 = GameObject.Find(EncryptManager.getInstance().decode("Dw4dQg==") + ii + EncryptManager.getInstance().decode("Qg==") + curJ);
            // The count is raised before the comparison, so the first cell counts as 1.
            countDown++;
            if (countDown < typeBom)
            {
                Instantiate(nhanhBom, nodeDown2.transform.position, Quaternion.Euler(0, 0, 90));
            }
            else if (countDown == typeBom)
            {
                Instantiate(nhanhBom2, nodeDown2.transform.position, Quaternion.Euler(0, 0, 90));
                break;
            }
        }
        // Upward arm with a 270-degree rotation. Because the loop runs only while ii > 0, row 0 is
        // never reached, while the downward arm goes up to maxI - 1.
        for (int ii = curI - 1; ii > 0; ii--)
        {
            GameObject nodeUp = GameObject.Find(EncryptManager.getInstance().decode("FwEJBxYGHw4XQg==") + ii + EncryptManager.getInstance().decode("Qg==") + curJ);
            if (nodeUp || GameContext.map[ii,curJ] == 50)
                break;
            GameObject nodeUpBom = GameObject.Find(EncryptManager.getInstance().decode("CxsID0U=") + ii + EncryptManager.getInstance().decode("Qg==") + curJ);

            if (nodeUpBom)
            {
                i = GameUtil.Instance().getI(nodeUpBom);
                j = GameUtil.Instance().getJ(nodeUpBom);
                GameObject objBG = scControl.GetObjectBG(i, j);
                Instantiate(nhanhBom2, objBG.transform.position, Quaternion.Euler(0, 0, 270));
                break;
            }
            // Here the count is raised before the lookup, not after it; the result is the same.
            countUp++;
            GameObject nodeUp2 = GameObject.Find(EncryptManager.getInstance().decode("Dw4dQg==") + ii + EncryptManager.getInstance().decode("Qg==") + curJ);
            if (countUp < typeBom)
            {
                Instantiate(nhanhBom, nodeUp2.transform.position, Quaternion.Euler(0, 0, 270));
            }
            else if (countUp == typeBom)
            {
                Instantiate(nhanhBom2, nodeUp2.transform.position, Quaternion.Euler(0, 0, 270));
                break;
            }
        }
        // Rightward arm with a 180-degree rotation, bounded by maxJ.
        for (int jj = curJ + 1; jj < GameContext.maxJ; jj++)
        {
            GameObject nodeRight = GameObject.Find(EncryptManager.getInstance().decode("FwEJBxYGHw4XQg==") + curI + EncryptManager.getInstance().decode("Qg==") + jj);
            if (nodeRight || GameContext.map[curI,jj] == 50)
                break;
            GameObject nodeRightBom = GameObject.Find(EncryptManager.getInstance().decode("CxsID0U=") + curI + EncryptManager.getInstance().decode("Qg==") + jj);

            if (nodeRightBom)
            {
                i = GameUtil.Instance().getI(nodeRightBom);
                j = GameUtil.Instance().getJ(nodeRightBom);
                GameObject objBG = scControl.GetObjectBG(i, j);
                Instantiate(nhanhBom2, objBG.transform.position, Quaternion.Euler(0, 0, 180));
                break;
            }
            GameObject nodeRight2 = GameObject.Find(EncryptManager.getInstance().decode("Dw4dQg==") + curI + EncryptManager.getInstance().decode("Qg==") + jj);
            countRight++;
            if (countRight < typeBom)
            {
                Instantiate(nhanhBom, nodeRight2.transform.position, Quaternion.Euler(0, 0, 180));
            }
            else if (countRight == typeBom)
            {
                Instantiate(nhanhBom2, nodeRight2.transform.position, Quaternion.Euler(0, 0, 180));
                break;
            }

        }
        // As with the upward loop, jj > 0 keeps index 0 out of this arm.
        for (int jj = curJ - 1; jj > 0; jj--)
        {
            GameObject nodeLeft = GameObject.Find(EncryptManager.getInstance().decode("FwEJBxYGHw4XQg==") + curI + EncryptManager.getInstance().decode("Qg==") + jj);
            if (nodeLeft || GameContext.map[curI,jj] == 50)
                break;
            GameObject nodeLeftBom = GameObject.Find(EncryptManager.getInstance().decode("CxsID0U=") + curI + EncryptManager.getInstance().decode("Qg==") + jj);

            if (nodeLeftBom)
            {
                i = GameUtil.Instance().getI(nodeLeftBom);
                j = GameUtil.Instance().getJ(nodeLeftBom);
                GameObject objBG = scControl.GetObjectBG(i, j);
                // Quaternion.identity is the same rotation as the Euler(0, 0, 0) used for the
                // other left pieces.
                Instantiate(nhanhBom2, objBG.transform.position, Quaternion.identity);
                break;
            }
            GameObject nodeLeft2 = GameObject.Find(EncryptManager.getInstance().decode("Dw4dQg==") + curI + EncryptManager.getInstance().decode("Qg==") + jj);
            countLeft++;
            if (countLeft < typeBom)
            {
                Instantiate(nhanhBom, nodeLeft2.transform.position, Quaternion.Euler(0, 0, 0));
            }
            else if (countLeft == typeBom)
            {
                Instantiate(nhanhBom2, nodeLeft2.transform.position, Quaternion.Euler(0, 0, 0));
                break;
            }
        }
    }

    void OnTriggerEnter(Collider coll)
    {
    }

    void OnTriggerStay(Collider coll)
    {
        // Objects with either tag make this collider a trigger for as long as they stay inside it.
        // Only the first tag also sets the shared boomTriggerPlayer flag.
        if (coll.gameObject.tag == EncryptManager.getInstance().decode("MgMMGwAA") || coll.gameObject.tag == EncryptManager.getInstance().decode("JwEIDxw="))
        {
            if (coll.gameObject.tag == EncryptManager.getInstance().decode("MgMMGwAA"))
            {
                GameContext.boomTriggerPlayer = true;
            }
            GetComponent<BoxCollider>().isTrigger = true;
        }
    }
    void OnTriggerExit(Collider coll)
    {
        if (coll.gameObject.tag == EncryptManager.getInstance().decode("MgMMGwAA") || coll.gameObject.tag == EncryptManager.getInstance().decode("JwEIDxw="))
        {
            if (coll.gameObject.tag == EncryptManager.getInstance().decode("MgMMGwAA"))
            {
                GameContext.boomTriggerPlayer = false;
            }
            // The collider becomes solid again only when the powerUpTriggerBomb flag is off. When
            // it is on, the bomb stays passable.
            if (!GameContext.powerUpTriggerBomb)
                GetComponent<BoxCollider>().isTrigger = false;
        }
    }

    public void DestroyObj()
    {
        // Unity removes the object at the end of the current frame, not at once.
        Destroy(gameObject);
    }
}

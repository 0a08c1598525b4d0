/*
 * Each frame, moves this object's x to the player's current x, only within a horizontal band whose
 * width depends on the screen's aspect ratio.
 */
using UnityEngine;

public class FollowPlayer : MonoBehaviour
{

    public Transform player;
    private float ratio;
    private float maxXFlow;
    private PlayerControler pc;

    // Use this for initialization
    void Start()
    {
        ratio = (float)Screen.width / Screen.height;
        // For a 16:9 screen the ratio is about 1.778, so maxXFlow = 16 - 9.778 ≈ 6.22.
        maxXFlow = 16.0f - 5.5f * ratio;
        pc = PlayerControler.Instance;
    }

    // Update is called once per frame
    void Update()
    {
        // If no player instance existed at Start, it is looked up again each frame until one is
        // found.
        if (pc)
        {
            if (transform.position.x >= 0)
            {
                // The object follows only while its own x and the player's x are both within [0,
                // maxXFlow]; otherwise it keeps its last x.
                if (transform.position.x <= maxXFlow && pc.curPos.x >= 0 && pc.curPos.x <= maxXFlow)
                {
                    transform.position = new Vector3(pc.curPos.x, transform.position.y, transform.position.z);
                }
            }
        }
        else
        {
            pc = PlayerControler.Instance;
        }
    }
}

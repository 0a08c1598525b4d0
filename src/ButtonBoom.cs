/*
 * Bomb button that rescales its GUITexture inset in Start, measuring Screen.width against a
 * 610-pixel reference, and calls PlayerControler.Instance.InitBoom when pressed. A press is
 * ignored while GameContext reports the player dead or a dialog shown.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ButtonBoom : MonoBehaviour
{
    private GUITexture guiTexture;
    private Rect size;
    private float origW = 610;
    private float origH = 610;
    private float ratio;

    void Start()
    {
        guiTexture = GetComponent<GUITexture>();
        ratio = ((float)Screen.width * 3) / (Screen.height * 4);
        size = guiTexture.pixelInset;
        // Both factors use Screen.width, so the inset scales uniformly. For example, on a
        // 1220-pixel-wide screen every inset value doubles.
        float sx = Screen.width / origW;
        float sy = Screen.width / origW;
        size.x *= sx;
        size.y *= sy;
        size.width *= sx;
        size.height *= sy;
        guiTexture.pixelInset = size;

    }

    void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable stops the static event from reaching a
        // disabled or destroyed button.
        EasyTouch.On_SimpleTap += On_SimpleTap;
    }

    void OnDisable()
    {
        EasyTouch.On_SimpleTap -= On_SimpleTap;
    }

    /// <summary>
    /// A tap made by a touch is left to Update, which places the bomb as the touch begins; the tap
    /// event places it for a mouse click.
    /// </summary>
    void On_SimpleTap(Gesture gesture)
    {
        if (gesture.pickObject == this.gameObject && Input.touchCount == 0 && !GameContext.playerDie && !GameContext.isShowDialog)
        {
            PlayerControler.Instance.InitBoom();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.touchCount > 0 || Input.GetMouseButtonUp(0))
        {
            foreach (Touch touch in Input.touches)
            {
                if (GetComponent<GUITexture>().HitTest(touch.position))
                {
                    // Acting only on Began fires once per touch, not on every frame the finger
                    // stays on the button.
                    if (touch.phase == TouchPhase.Began)
                    {
                        if (!GameContext.playerDie && !GameContext.isShowDialog)
                        {
                            PlayerControler.Instance.InitBoom();
                        }

                    }
                    if (touch.phase == TouchPhase.Ended)
                    {
                    }

                }
            }
        }
    }
}

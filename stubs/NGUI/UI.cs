// Stand-in for the UI kit (not the kit, and nothing is drawn): a label keeps its text, and a tween
// records which way it last played.
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text = "";
}

public class TweenAlpha : MonoBehaviour
{
    public bool playedForward;
    public void PlayForward() => playedForward = true;
    public void PlayReverse() => playedForward = false;
}

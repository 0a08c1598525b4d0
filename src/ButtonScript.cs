using UnityEngine;

/// <summary>
/// Placeholder button with empty handlers; clicking it does nothing yet.
/// </summary>
public class ButtonScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnMouseDown()
	{
		
	}
}

/*
 * Turns off its BoxCollider when a trigger contact carries a decoded tag. DestroyObj removes its
 * own GameObject.
 */
using UnityEngine;

public class nhanhbom : MonoBehaviour {
	
	public int key;
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void DestroyObj(){
		Destroy (this.gameObject);
	}
	void OnTriggerEnter(Collider other) {
		if (other.gameObject.tag == EncryptManager.getInstance().decode("CxsIDwgTHQ==")) {
			this.GetComponent<BoxCollider>().enabled =false;
		}
	}
}

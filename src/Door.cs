/*
 * When a collider with the checked tag enters this trigger, a coroutine waits one second and then
 * asks Map to spawn an enemy at this door's transform and its posI, posJ cell.
 */
using UnityEngine;
using System.Collections;

public class Door : MonoBehaviour {

	public int posI;
	public int posJ;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter(Collider other){

		if (other.gameObject.tag == EncryptManager.getInstance().decode("DAcMDA0QAgw=")) {

			StartCoroutine(SpawEnemyDoor(gameObject.transform, posI, posJ));

			print (EncryptManager.getInstance().decode("Fh0EBQIXH0EACg4DCkUQAgw="));
		}

	}

	IEnumerator SpawEnemyDoor(Transform pos, int _curI, int _curJ){
		yield return new WaitForSeconds (1);
		Map.Instance.SpawEnemyDoor (pos, _curI, _curJ);
	}

}

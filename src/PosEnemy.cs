/*
 * Stores the i and j that GameUtil reads from each entered object with the checked tag.
 */
using UnityEngine;

public class PosEnemy : MonoBehaviour {
	
	public int i;
	public int j;

	void OnTriggerEnter(Collider other){
		
		if (other.gameObject.tag == EncryptManager.getInstance().decode("AA4OCQIAAhQABg==")) {

			i = GameUtil.Instance().getI(other.gameObject);
			j = GameUtil.Instance().getJ(other.gameObject);
			
		}
	}

}

/*
 * Moves this object's NavMeshAgent to the point the player left-clicks, but only when the ray from
 * the main camera hits a collider with the expected tag.
 */
using UnityEngine;

public class TestNavMeshAgent2 : MonoBehaviour {
	private UnityEngine.NavMeshAgent agent;
	void Start(){
		agent =  GetComponent<NavMeshAgent>();
	}
	void Update(){
		if(Input.GetMouseButtonDown(0)){
			Ray hitray  = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit  hit;
			if(Physics.Raycast(hitray,  out hit)){
				if(hit.collider.tag == EncryptManager.getInstance().decode("JR0CFwsW")){
					agent.SetDestination(hit.point);
					Debug.Log(hit.point);
				}
			}
		}
	}
}

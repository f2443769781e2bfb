using UnityEngine;

public class SearchLight : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
		// Searches for an object tagged Enemy again every frame.
		transform.LookAt (GameObject.FindGameObjectWithTag("Enemy").transform);

	}
}

/*
 * Each frame turns this object to face an object tagged "Enemy", if one exists.
 */
using UnityEngine;

public class SearchLight : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
		GameObject enemy = GameObject.FindGameObjectWithTag("Enemy");
		if (enemy != null)
			transform.LookAt (enemy.transform);

	}
}

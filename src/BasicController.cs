/*
 * Moves the object one world unit per frame for each held key: W and S along z, A and D along x, Q
 * and E along y.
 */
using UnityEngine;

public class BasicController : MonoBehaviour
{
	void Start ()
    {
	
	}

    // Update is called once per frame
    void Update()
    {
        // Steps use world axes, ignore rotation and do not scale by Time.deltaTime, so speed
        // depends on frame rate.
        if (Input.GetKey(KeyCode.W))
        {
            transform.position += Vector3.forward;
        }

        if (Input.GetKey(KeyCode.A))
        {
            transform.position += Vector3.right;
        }
        if (Input.GetKey(KeyCode.S))
        {
            transform.position += Vector3.back;
        }
        if (Input.GetKey(KeyCode.D))
        {
            transform.position += Vector3.left;
        }

        if (Input.GetKey(KeyCode.Q))
        {
            transform.position += Vector3.up;
        }
        if (Input.GetKey(KeyCode.E))
        {
            transform.position += Vector3.down;
        }

    }
}

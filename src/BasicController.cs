using UnityEngine;

public class BasicController : MonoBehaviour
{
	void Start ()
    {
	
	}

    // Update is called once per frame
    void Update()
    {
        // Moves one full unit per frame while a key is held, not scaled by Time.deltaTime, so
        // speed follows frame rate. A adds x, D subtracts x, Q raises and E lowers.
        if (Input.GetKey(KeyCode.W))
        {
            transform.position += new Vector3(0.0f, 0.0f, 1.0f);
        }

        if (Input.GetKey(KeyCode.A))
        {
            transform.position += new Vector3(1.0f, 0.0f, 0.0f);
        }
        if (Input.GetKey(KeyCode.S))
        {
            transform.position += new Vector3(0.0f, 0.0f, -1.0f);
        }
        if (Input.GetKey(KeyCode.D))
        {
            transform.position += new Vector3(-1.0f, 0.0f, 0.0f);
        }

        if (Input.GetKey(KeyCode.Q))
        {
            transform.position += new Vector3(0.0f, 1.0f, 0.0f);
        }
        if (Input.GetKey(KeyCode.E))
        {
            transform.position += new Vector3(0.0f, -1.0f, 0.0f);
        }

    }
}

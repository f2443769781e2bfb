/*
 * Applies a one-time push and spin to this object's Rigidbody at start, and does nothing if there
 * is no Rigidbody.
 */
using UnityEngine;

public class AddForce : MonoBehaviour
{
	public Vector3 Force;
    public bool RandomForce;

	public Vector3 TurqueForce;

    public bool RandomTurque;


    void Start()
    {
        if (!GetComponent<Rigidbody>())
        {
            return;
        }

		// Each axis is drawn between the negative and positive of its set value, so Force.x 5
		// gives -5 to 5, and the field is overwritten.
		if (RandomForce)
		{
			Force = new Vector3(Random.Range(-Force.x,Force.x), 
                                Random.Range(-Force.y,Force.y), 
                                Random.Range(-Force.z,Force.z));
		}

		GetComponent<Rigidbody>().AddForce(Force);


		if (RandomTurque)
		{
			TurqueForce = new Vector3(Random.Range(-TurqueForce.x,TurqueForce.x), 
                                Random.Range(-TurqueForce.y,TurqueForce.y), 
                                Random.Range(-TurqueForce.z,TurqueForce.z));
		}

		GetComponent<Rigidbody>().AddTorque(TurqueForce);
      

    }
}

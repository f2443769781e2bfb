/*
 * Turns this object toward the nearest tagged object and fires a weapon at it. With no target,
 * Update scans every tag in TargetTag, keeps the closest object found and picks a random weapon
 * slot. With a target, it eases the rotation toward it, fires whenever the facing is within about
 * 26 degrees, and drops the target three seconds after choosing it so that the scan runs again.
 */
using UnityEngine;

[RequireComponent(typeof(WeaponController))]
public class AILook : MonoBehaviour
{
    public string[] TargetTag = new string[] { "Enemy" };

	/// <summary>
	/// Slot passed to LaunchWeapon, drawn from 0 to WeaponLists.Length - 1 because integer
	/// Random.Range excludes its upper bound.
	/// </summary>
	private int indexWeapon;

    private GameObject target;
	private WeaponController weapon;
	/// <summary>
	/// Time.time when the current target was picked; the target is released once Time.time passes
	/// this by 3 seconds.
	/// </summary>
	private float timeAIattack;

    void Start()
    {
		weapon = GetComponent<WeaponController>();
    }

    void Update()
    {
        if (target)
        {
            Quaternion targetRotation = Quaternion.LookRotation(target.transform.position - transform.position);
            // A lerp factor of deltaTime * 3 closes about 5% of the remaining turn per frame at 60
            // fps, so turning slows as the aim nears the target.
            transform.rotation = Quaternion.Lerp(transform.rotation, targetRotation, Time.deltaTime * 3.0f);


            Vector3 VectorTarget = (target.transform.position - transform.position).normalized;

            // The dot of two unit vectors is the cosine of the angle between them; 0.9 is about 26
            // degrees.
            float CosAngle = Vector3.Dot(VectorTarget, transform.forward);

            if (CosAngle > 0.9f && weapon)
            {
                weapon.LaunchWeapon(indexWeapon);               
            }

            if (Time.time > timeAIattack + 3.0f)
            {
                target = null;
            }
        }
        else
        {

            // MinDist spans all tags, so the nearest object of any tag becomes the target. The
            // weapon index is rerolled on every closer candidate.
            float MinDist = int.MaxValue;
            for (int i = 0; i < TargetTag.Length; i++)
            {
                if (GameObject.FindGameObjectsWithTag(TargetTag[i]).Length > 0)
                {
                    GameObject[] AiObjArray = GameObject.FindGameObjectsWithTag(TargetTag[i]);

                    for (int j = 0; j < AiObjArray.Length; j++)
                    {
                        float CurDist = Vector3.Distance(AiObjArray[j].transform.position, transform.position);

                        if (MinDist > CurDist)
                        {
                            MinDist = CurDist;
                            target = AiObjArray[j];

                            if (weapon)
                            {
                                indexWeapon = Random.Range(0, weapon.WeaponLists.Length);

                            }
                            timeAIattack = Time.time;

                        }
                    }
                }
            }
        }
    }
}

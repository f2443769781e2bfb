using UnityEngine;

/// <summary>
/// Fires WeaponLists[index] from this object's transform, at most once every firerate seconds.
/// </summary>
public class WeaponController : MonoBehaviour
{
    public GameObject[] WeaponLists;
    public float firerate = 0.5f;
    private float nextfire;

    public void LaunchWeapon(int index)
    {
        if (Time.time > nextfire)
        {
            nextfire = Time.time + firerate;
            Instantiate(WeaponLists[index], transform.position, transform.rotation);
        }
    }
}

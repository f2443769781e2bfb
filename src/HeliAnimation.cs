using UnityEngine;

/// <summary>
/// Goes on the shop helicopter. HeliAnim plays its out animation, whose "Gone" state swaps the model
/// through ModelSwitching when it ends.
/// </summary>
public class HeliAnimation : MonoBehaviour
{
    public static HeliAnimation instance;

    void Awake()
    {
        instance = this;
    }

    public void HeliAnim()
    {
        GetComponent<Animator>().SetTrigger("Out");
    }
}

using UnityEngine;

/// <summary>
/// Keeps a count of live instances in a static field, which stays across scene loads.
/// </summary>
public class HeadChild : MonoBehaviour
{
    public static int numberOfChildren;

    void Awake()
    {
        numberOfChildren++;
    }

    void OnDestroy()
    {
        numberOfChildren--;
    }
}

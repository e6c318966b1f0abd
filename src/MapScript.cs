using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Has no behaviour.
/// </summary>
public class MapScript : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}

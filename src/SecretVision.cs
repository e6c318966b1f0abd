/*
 * Adds a component whose Start and Update do nothing.
 */
using UnityEngine;

public class SecretVision : MonoBehaviour
{
	void Start ()
	{
	
	}
	
	void Update ()
	{
	
	}
}

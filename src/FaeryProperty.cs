/*
 * Declares a MonoBehaviour whose Start and Update hooks contain no statements.
 */
using UnityEngine;

public class FaeryProperty : MonoBehaviour
{
	void Start()
	{
	}

	void Update()
	{
	}
}

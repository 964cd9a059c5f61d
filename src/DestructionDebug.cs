/*
 * Logs an error-level message when its GameObject is enabled, disabled or destroyed.
 */
using UnityEngine;

public class DestructionDebug : MonoBehaviour
{
	void OnEnable()
	{
		Debug.LogError("ENABLED GO");
	}

	void OnDisable()
	{
		Debug.LogError("DISABLED GO");
	}

	void OnDestroy()
	{
		Debug.LogError("DESTROYED");
	} 
}

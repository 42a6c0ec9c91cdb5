/*
 * Declares a MonoBehaviour that holds no fields and runs an empty Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class GMianji : MonoBehaviour
{
	
	private void Awake()
	{
		
	}

}

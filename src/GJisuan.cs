/*
 * A MonoBehaviour with no fields whose Awake body contains no statements.
 */
using UnityEngine;
using UnityEngine.UI;

public class GJisuan : MonoBehaviour
{
	
	private void Awake()
	{
		
	}

}

/*
 * Stores the direct child txt_nameTemplate in a public field when Awake runs.
 */
using UnityEngine;

public class GInfoBoard : MonoBehaviour
{
	public GameObject txt_nameTemplate;

	private void Awake()
	{
		txt_nameTemplate = transform.Find("txt_nameTemplate").gameObject;
	}
}

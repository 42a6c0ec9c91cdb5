/*
 * Caches the btn_changePhoto and btn_disChangePhoto children when Awake runs; both are looked up
 * as direct children of this object.
 */
using UnityEngine;
using UnityEngine.UI;

public class GChangePhoto : MonoBehaviour
{
	public GameObject btn_changePhoto;
	public GameObject btn_disChangePhoto;

	private void Awake()
	{
		btn_changePhoto = transform.Find("btn_changePhoto").gameObject;
		btn_disChangePhoto = transform.Find("btn_disChangePhoto").gameObject;
	}
}

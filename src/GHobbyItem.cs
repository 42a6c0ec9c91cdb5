/*
 * Caches m_select and the txt_name inside it, so the text is visible only while m_select is
 * active.
 */
using UnityEngine;
using UnityEngine.UI;

public class GHobbyItem : MonoBehaviour
{
	public GameObject m_select;
	public GameObject txt_name;

	private void Awake()
	{
		m_select = transform.Find("m_select").gameObject;
		txt_name = transform.Find("m_select/txt_name").gameObject;
	}
}

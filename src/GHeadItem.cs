/*
 * Caches the m_head and m_head_select direct children in public fields during Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class GHeadItem : MonoBehaviour
{
	public GameObject m_head;
	public GameObject m_head_select;

	private void Awake()
	{
		m_head = this.transform.Find("m_head").gameObject;
		m_head_select = this.transform.Find("m_head_select").gameObject;
	}
}

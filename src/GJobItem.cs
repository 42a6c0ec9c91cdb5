/*
 * Looks up the m_bg, m_select and txt_name direct children in Awake and keeps them in public
 * fields.
 */
using UnityEngine;
using UnityEngine.UI;

public class GJobItem : MonoBehaviour
{
	public GameObject m_bg;
	public GameObject m_select;
	public GameObject txt_name;

	private void Awake()
	{
		m_bg = this.transform.Find("m_bg").gameObject;
		m_select = this.transform.Find("m_select").gameObject;
		txt_name = this.transform.Find("txt_name").gameObject;
	}
}

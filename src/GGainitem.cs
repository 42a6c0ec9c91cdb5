/*
 * Finds the m_icon, txt_name and txt_num direct children in Awake and keeps them in public fields.
 */
using UnityEngine;
using UnityEngine.UI;

public class GGainitem : MonoBehaviour
{
	public GameObject m_icon;
	public GameObject txt_name;
	public GameObject txt_num;

	private void Awake()
	{
		m_icon = this.transform.Find("m_icon").gameObject;
		txt_name = this.transform.Find("txt_name").gameObject;
		txt_num = this.transform.Find("txt_num").gameObject;
	}
}

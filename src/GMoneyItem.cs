/*
 * Caches three descendants under the baoshi child in Awake; txt_rmb sits at baoshi/rmb/in, so
 * renaming any node on that path breaks its lookup.
 */
using UnityEngine;
using UnityEngine.UI;

public class GMoneyItem : MonoBehaviour
{
	public GameObject m_icon;
	public GameObject txt_name;
	public GameObject txt_rmb;

	private void Awake()
	{
		m_icon = transform.Find("baoshi/m_icon").gameObject;
		txt_name = transform.Find("baoshi/Image/txt_name").gameObject;
		txt_rmb = transform.Find("baoshi/rmb/in/txt_rmb").gameObject;
	}
}

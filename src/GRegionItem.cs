/*
 * Binds a region row's background, selection marker and name text by child path when it wakes.
 */
using UnityEngine;
using UnityEngine.UI;
public class GRegionItem : MonoBehaviour {
	public GameObject m_bg;
	public GameObject m_select;
	public GameObject txt_name;
	private void Awake() {
		m_bg = transform.Find("m_bg").gameObject;
		m_select = transform.Find("m_select").gameObject;
		txt_name = transform.Find("txt_name").gameObject;
	}
}

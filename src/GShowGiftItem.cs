/*
 * Binds a gift row's icon, count text and sender name text by child path when it wakes.
 */
using UnityEngine;
using UnityEngine.UI;
public class GShowGiftItem : MonoBehaviour {
	public GameObject m_icon;
	public GameObject txt_num;
	public GameObject txt_role_name;
	private void Awake() {
		m_icon = transform.Find("m_icon").gameObject;
		txt_num = transform.Find("txt_num").gameObject;
		txt_role_name = transform.Find("txt_role_name").gameObject;
	}
}

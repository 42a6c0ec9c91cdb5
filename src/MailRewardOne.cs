/*
 * Binds a mail reward entry's count, icon and name text by child path when it wakes.
 */
using UnityEngine;
using UnityEngine.UI;
public class MailRewardOne : MonoBehaviour {
	public GameObject m_count;
	public GameObject m_icon;
	public GameObject txt_name;
	private void Awake() {
		m_count = transform.Find("m_count").gameObject;
		m_icon = transform.Find("m_icon").gameObject;
		txt_name = transform.Find("txt_name").gameObject;
	}
}

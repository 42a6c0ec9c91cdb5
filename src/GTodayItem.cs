/*
 * Binds a daily charm row's medal icons, head, frame, sex icons and texts by child path when it
 * wakes. It throws if any path is absent from the prefab.
 */
using UnityEngine;
using UnityEngine.UI;
public class GTodayItem : MonoBehaviour {
	public GameObject m_bronze;
	public GameObject m_female;
	public GameObject m_gold;
	public GameObject m_head;
	public GameObject m_head_frame;
	public GameObject m_male;
	public GameObject m_silver;
	public GameObject txt_charm_value;
	public GameObject txt_playerName;
	public GameObject txt_rank;
	public GameObject txt_region;
	private void Awake() {
		m_bronze = transform.Find("GameObject/m_bronze").gameObject;
		// The head and sex icons live under a child named GameObject (1), with the space and
		// brackets included. Find matches that name exactly, so the child must not be renamed.
		m_female = transform.Find("GameObject (1)/GameObject/m_female").gameObject;
		m_gold = transform.Find("GameObject/m_gold").gameObject;
		m_head = transform.Find("GameObject (1)/Image/m_head").gameObject;
		m_head_frame = transform.Find("GameObject (1)/Image/m_head_frame").gameObject;
		m_male = transform.Find("GameObject (1)/GameObject/m_male").gameObject;
		m_silver = transform.Find("GameObject/m_silver").gameObject;
		txt_charm_value = transform.Find("txt_charm_value").gameObject;
		txt_playerName = transform.Find("GameObject (1)/txt_playerName").gameObject;
		txt_rank = transform.Find("txt_rank").gameObject;
		txt_region = transform.Find("txt_region").gameObject;
	}
}

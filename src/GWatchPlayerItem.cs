/*
 * Binds a spectator list row's medal icons, head, background, sex icons, rank and name texts by
 * child path in Awake. A missing child throws there.
 */
using UnityEngine;
using UnityEngine.UI;
public class GWatchPlayerItem : MonoBehaviour {
	public GameObject m_bronze;
	public GameObject m_gold;
	public GameObject m_image_bg;
	public GameObject m_image_head;
	public GameObject m_sex_female;
	public GameObject m_sex_male;
	public GameObject m_silver;
	public GameObject txt_rank;
	public GameObject txt_role_name;
	private void Awake() {
		m_bronze = transform.Find("GameObject/m_bronze").gameObject;
		m_gold = transform.Find("GameObject/m_gold").gameObject;
		m_image_bg = transform.Find("m_image_bg").gameObject;
		m_image_head = transform.Find("m_image_head").gameObject;
		// Unlike the medals, the sex icons and the head are direct children of this row rather
		// than of GameObject.
		m_sex_female = transform.Find("m_sex_female").gameObject;
		m_sex_male = transform.Find("m_sex_male").gameObject;
		m_silver = transform.Find("GameObject/m_silver").gameObject;
		txt_rank = transform.Find("txt_rank").gameObject;
		txt_role_name = transform.Find("txt_role_name").gameObject;
	}
}

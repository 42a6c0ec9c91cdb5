/*
 * Binds a spectating row's watch button, battle level display, head, sex icons, name and watcher
 * count in Awake by child path. Each star row comes from a UIGameObjectList component and is kept
 * twice: once as its object array and once as the container GameObject. Any missing path or
 * component throws during Awake.
 */
using UnityEngine;
using UnityEngine.UI;
public class GWatchItem : MonoBehaviour {
	public GameObject btn_watch;
	public GameObject m_battle_level_icon;
	public GameObject m_battle_level_root;
	public GameObject m_battle_type;
	public GameObject m_head;
	public GameObject m_head_frame;
	public GameObject m_sex_female;
	public GameObject m_sex_male;
	public GameObject[] m_star_icon_bg;
	public GameObject m_star_icon_bgObj;
	public GameObject[] m_star_icons;
	public GameObject m_star_iconsObj;
	public GameObject txt_battle_level;
	public GameObject txt_name;
	public GameObject txt_watcher_num;
	private void Awake() {
		btn_watch = transform.Find("btn_watch").gameObject;
		m_battle_level_icon = transform.Find("m_battle_level_root/m_battle_level_icon").gameObject;
		m_battle_level_root = transform.Find("m_battle_level_root").gameObject;
		m_battle_type = transform.Find("m_battle_type").gameObject;
		m_head = transform.Find("head/m_head").gameObject;
		m_head_frame = transform.Find("head/m_head_frame").gameObject;
		m_sex_female = transform.Find("Image (1)/m_sex_female").gameObject;
		m_sex_male = transform.Find("Image (1)/m_sex_male").gameObject;
		// Each star array is read from its own UIGameObjectList, and nothing here makes the
		// background list and the icon list the same length.
		m_star_icon_bg = transform.Find("m_battle_level_root/GameObject/m_star_icon_bg").gameObject.GetComponent<UIGameObjectList>().objects;
		m_star_icon_bgObj = transform.Find("m_battle_level_root/GameObject/m_star_icon_bg").gameObject;
		m_star_icons = transform.Find("m_battle_level_root/GameObject/m_star_icons").gameObject.GetComponent<UIGameObjectList>().objects;
		m_star_iconsObj = transform.Find("m_battle_level_root/GameObject/m_star_icons").gameObject;
		txt_battle_level = transform.Find("m_battle_level_root/txt_battle_level").gameObject;
		// The name text sits beside the sex icons under Image (1), and the watcher count sits
		// under Image (2).
		txt_name = transform.Find("Image (1)/txt_name").gameObject;
		txt_watcher_num = transform.Find("Image (2)/txt_watcher_num").gameObject;
	}
}

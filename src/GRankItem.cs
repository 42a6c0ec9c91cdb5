/*
 * Binds a ranking row's child elements to public fields once, in Awake, by looking each one up
 * under this transform with a slash-separated path. Every path must exist in the prefab, because
 * Find returns null for a missing child and reading .gameObject on that null throws. Renaming or
 * moving a single child therefore breaks the whole row. Other scripts can read these fields only
 * after Awake has run.
 */
using UnityEngine;
using UnityEngine.UI;
public class GRankItem : MonoBehaviour {
	public GameObject m_battle_icon;
	public GameObject m_battle_level_root;
	public GameObject[] m_battle_level_stars;
	public GameObject m_battle_level_starsObj;
	public GameObject m_battle_txt_root;
	public GameObject m_cell_bg;
	public GameObject m_copper;
	public GameObject m_female;
	public GameObject m_gold;
	public GameObject m_head;
	public GameObject m_head_frame;
	public GameObject m_male;
	public GameObject m_no_rank;
	public GameObject m_sliver;
	public GameObject m_top;
	public GameObject txt_area_precent;
	public GameObject txt_battle_level;
	public GameObject txt_battle_name;
	public GameObject txt_name;
	public GameObject txt_rank;
	public GameObject txt_region;
	private void Awake() {
		m_battle_icon = transform.Find("m_battle_level_root/m_battle_icon").gameObject;
		m_battle_level_root = transform.Find("m_battle_level_root").gameObject;
		// The star array is read from the UIGameObjectList component on m_battle_level_stars, and
		// m_battle_level_starsObj keeps that same container object. If the component is absent,
		// GetComponent yields null and reading .objects throws.
		m_battle_level_stars = transform.Find("m_battle_level_root/m_battle_level_stars").gameObject.GetComponent<UIGameObjectList>().objects;
		m_battle_level_starsObj = transform.Find("m_battle_level_root/m_battle_level_stars").gameObject;
		m_battle_txt_root = transform.Find("m_battle_level_root/m_battle_txt_root").gameObject;
		m_cell_bg = transform.Find("m_cell_bg").gameObject;
		m_copper = transform.Find("m_top/m_copper").gameObject;
		// The sex icons sit under a child literally named GameObject, so that name is part of both
		// paths.
		m_female = transform.Find("GameObject/m_female").gameObject;
		m_gold = transform.Find("m_top/m_gold").gameObject;
		m_head = transform.Find("Image/m_head").gameObject;
		m_head_frame = transform.Find("Image/m_head_frame").gameObject;
		m_male = transform.Find("GameObject/m_male").gameObject;
		m_no_rank = transform.Find("m_top/m_no_rank").gameObject;
		m_sliver = transform.Find("m_top/m_sliver").gameObject;
		m_top = transform.Find("m_top").gameObject;
		txt_area_precent = transform.Find("txt_area_precent").gameObject;
		txt_battle_level = transform.Find("m_battle_level_root/m_battle_txt_root/txt_battle_level").gameObject;
		txt_battle_name = transform.Find("m_battle_level_root/txt_battle_name").gameObject;
		txt_name = transform.Find("txt_name").gameObject;
		txt_rank = transform.Find("txt_rank").gameObject;
		txt_region = transform.Find("txt_region").gameObject;
	}
}

/*
 * Stores eight descendants in Awake; m_copper, m_sliver and m_other_rank_bg share the GameObject
 * parent, and the remaining images and the name text sit directly under this object.
 */
using UnityEngine;
using UnityEngine.UI;

public class GFlowerYesterDayItem : MonoBehaviour
{
	public GameObject m_copper;
	public GameObject m_female;
	public GameObject m_male;
	public GameObject m_other_rank_bg;
	public GameObject m_photo;
	public GameObject m_sliver;
	public GameObject txt_player_name;
	public GameObject txt_rank;

	private void Awake()
	{
		m_copper = this.transform.Find("GameObject/m_copper").gameObject;
		m_female = this.transform.Find("m_female").gameObject;
		m_male = this.transform.Find("m_male").gameObject;
		m_other_rank_bg = this.transform.Find("GameObject/m_other_rank_bg").gameObject;
		m_photo = this.transform.Find("m_photo").gameObject;
		m_sliver = this.transform.Find("GameObject/m_sliver").gameObject;
		txt_player_name = this.transform.Find("txt_player_name").gameObject;
		// txt_rank is a child of m_other_rank_bg, so it is visible only while that background
		// object is active.
		txt_rank = this.transform.Find("GameObject/m_other_rank_bg/txt_rank").gameObject;
	}
}

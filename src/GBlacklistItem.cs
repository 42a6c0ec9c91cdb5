/*
 * A row view for a blacklisted role. It finds its child objects by path when it wakes, and roleid
 * records which role the row shows once a filler sets it.
 */
using UnityEngine;
public class GBlacklistItem : MonoBehaviour
{
	public GameObject btn_delete;
	public GameObject m_head_frame;
	public GameObject m_head_image;
	public GameObject m_image_bg;
	public GameObject m_image_female;
	public GameObject m_image_male;
	public GameObject txt_add_time;
	public GameObject txt_role_name;
	public long roleid { get; set; }
	void Start()
	{}
	void Update()
	{}
	/// <summary>
	/// Each path must exist under the row, or Find returns null and the .gameObject access throws.
	/// </summary>
	void Awake()
	{
		btn_delete = transform.Find("btn_delete").gameObject;
		m_head_frame = transform.Find("head/m_head_frame").gameObject;
		m_head_image = transform.Find("head/m_head_image").gameObject;
		m_image_bg = transform.Find("m_image_bg").gameObject;
		m_image_female = transform.Find("go_sex/m_image_female").gameObject;
		m_image_male = transform.Find("go_sex/m_image_male").gameObject;
		txt_add_time = transform.Find("txt_add_time").gameObject;
		txt_role_name = transform.Find("txt_role_name").gameObject;
	}
}

/*
 * A row view for a cared-for role. Awake locates its child objects by path, including an options
 * group that holds the cancel-care and remark buttons. Start then collapses that group, so every
 * row begins with its options hidden. roleid records which role the row shows.
 */
using UnityEngine;

public class GCareItem : MonoBehaviour {
	public GameObject btn_cancel_care;
	public GameObject btn_chat;
	public GameObject btn_more;
	public GameObject btn_remark;
	public GameObject m_eachother_care;
	public GameObject m_head_frame;
	public GameObject m_image_bg;
	public GameObject m_image_female;
	public GameObject m_image_head;
	public GameObject m_image_male;
	public GameObject m_options;
	public GameObject txt_online_status;
	public GameObject txt_remark;
	public GameObject txt_role_name;
	public long roleid { get; set; }
	/// <summary>
	/// Runs after Awake has located m_options, so hiding it here also hides the cancel-care and
	/// remark buttons nested inside.
	/// </summary>
	void Start()
	{
		m_options.SetActive(false);
	}
	void Update()
	{}
	/// <summary>
	/// Each path must exist under the row, or Find returns null and the .gameObject access throws.
	/// </summary>
	void Awake()
	{
		btn_cancel_care = transform.Find("m_options/btn_cancel_care").gameObject;
		btn_chat = transform.Find("btn_chat").gameObject;
		btn_more = transform.Find("btn_more").gameObject;
		btn_remark = transform.Find("m_options/btn_remark").gameObject;
		m_eachother_care = transform.Find("head/m_eachother_care").gameObject;
		m_head_frame = transform.Find("head/m_head_frame").gameObject;
		m_image_bg = transform.Find("m_image_bg").gameObject;
		m_image_female = transform.Find("go_sex/m_image_female").gameObject;
		m_image_head = transform.Find("head/m_image_head").gameObject;
		m_image_male = transform.Find("go_sex/m_image_male").gameObject;
		m_options = transform.Find("m_options").gameObject;
		txt_online_status = transform.Find("txt_online_status").gameObject;
		txt_remark = transform.Find("txt_remark").gameObject;
		txt_role_name = transform.Find("txt_role_name").gameObject;
	}
}

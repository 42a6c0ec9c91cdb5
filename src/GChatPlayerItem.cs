/*
 * Finds fourteen descendants in Awake and keeps them in public fields: m_chat_red and its number
 * child, the head and frame under head, the female and male images under go_sex, two icons under
 * GameObject, the m_select and m_no_select objects and three text children.
 */
using UnityEngine;
using UnityEngine.UI;

public class GChatPlayerItem : MonoBehaviour
{
	public GameObject m_chat_red;
	public GameObject m_chat_red_num;
	public GameObject m_eachother_care;
	public GameObject m_head_frame;
	public GameObject m_image_female;
	public GameObject m_image_male;
	public GameObject m_mute_icon;
	public GameObject m_no_select;
	public GameObject m_player_head;
	public GameObject m_select;
	public GameObject m_stick_icon;
	public GameObject txt_content;
	public GameObject txt_date;
	public GameObject txt_remark;

	private void Awake()
	{
		m_chat_red = this.transform.Find("m_chat_red").gameObject;
		// m_chat_red_num is a child of m_chat_red, so deactivating m_chat_red also hides it.
		m_chat_red_num = this.transform.Find("m_chat_red/m_chat_red_num").gameObject;
		m_eachother_care = this.transform.Find("head/m_eachother_care").gameObject;
		m_head_frame = this.transform.Find("head/m_player_head/m_head_frame").gameObject;
		m_image_female = this.transform.Find("go_sex/m_image_female").gameObject;
		m_image_male = this.transform.Find("go_sex/m_image_male").gameObject;
		m_mute_icon = this.transform.Find("GameObject/m_mute_icon").gameObject;
		// m_no_select and m_select are separate direct children, and nothing here ties their
		// active states together.
		m_no_select = this.transform.Find("m_no_select").gameObject;
		m_player_head = this.transform.Find("head/m_player_head").gameObject;
		m_select = this.transform.Find("m_select").gameObject;
		m_stick_icon = this.transform.Find("GameObject/m_stick_icon").gameObject;
		txt_content = this.transform.Find("txt_content").gameObject;
		txt_date = this.transform.Find("txt_date").gameObject;
		txt_remark = this.transform.Find("txt_remark").gameObject;
	}
}

/*
 * Binds a player search row's follow button, head, frame, sex icons and name texts by child path
 * in Awake. Each path must exist, or the lookup throws.
 */
using UnityEngine;
using UnityEngine.UI;
public class GSearchUser : MonoBehaviour {
	public GameObject btn_care;
	public GameObject m_head_frame;
	public GameObject m_image_bg;
	public GameObject m_image_female;
	public GameObject m_image_head;
	public GameObject m_image_male;
	public GameObject txt_had_care;
	public GameObject txt_role_name;
	private void Awake() {
		btn_care = transform.Find("btn_care").gameObject;
		// The frame is nested under the head image, so moving m_image_head changes this path too.
		m_head_frame = transform.Find("Image/m_image_head/m_head_frame").gameObject;
		m_image_bg = transform.Find("m_image_bg").gameObject;
		m_image_female = transform.Find("GameObject/m_image_female").gameObject;
		m_image_head = transform.Find("Image/m_image_head").gameObject;
		m_image_male = transform.Find("GameObject/m_image_male").gameObject;
		txt_had_care = transform.Find("txt_had_care").gameObject;
		txt_role_name = transform.Find("txt_role_name").gameObject;
	}
}

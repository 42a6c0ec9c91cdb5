/*
 * Resolves six descendants of this object by path when Awake runs and keeps each GameObject in a
 * public field, so other scripts can reach the invite button and its label, the head parts, the
 * background and the name text without searching.
 */
using UnityEngine;
using UnityEngine.UI;

public class GAllAddressItem : MonoBehaviour
{
	public GameObject btn_invite;
	public GameObject m_head_frame;
	public GameObject m_image_bg;
	public GameObject m_image_head;
	public GameObject txt_is_invite;
	public GameObject txt_role_name;

	private void Awake()
	{
		btn_invite = transform.Find("btn_invite").gameObject;
		m_head_frame = transform.Find("head/m_image_head/m_head_frame").gameObject;
		m_image_bg = transform.Find("m_image_bg").gameObject;
		m_image_head = transform.Find("head/m_image_head").gameObject;
		txt_is_invite = transform.Find("btn_invite/txt_is_invite").gameObject;
		txt_role_name = transform.Find("txt_role_name").gameObject;
	}
}

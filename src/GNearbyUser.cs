/*
 * Resolves eight descendants in Awake: head image and frame under Image, the female and male
 * images under GameObject, the distance image and text under GameObject (1), and the background
 * and name text as direct children.
 */
using UnityEngine;
using UnityEngine.UI;

public class GNearbyUser : MonoBehaviour
{
	public GameObject m_head_frame;
	public GameObject m_image_bg;
	public GameObject m_image_distance;
	public GameObject m_image_female;
	public GameObject m_image_head;
	public GameObject m_image_male;
	public GameObject txt_distance;
	public GameObject txt_role_name;

	/// <summary>
	/// GameObject and GameObject (1) differ only by suffix, and Find matches exact names, so each
	/// path depends on that suffix.
	/// </summary>
	private void Awake()
	{
		m_head_frame = transform.Find("Image/m_image_head/m_head_frame").gameObject;
		m_image_bg = transform.Find("m_image_bg").gameObject;
		m_image_distance = transform.Find("GameObject (1)/m_image_distance").gameObject;
		m_image_female = transform.Find("GameObject/m_image_female").gameObject;
		m_image_head = transform.Find("Image/m_image_head").gameObject;
		m_image_male = transform.Find("GameObject/m_image_male").gameObject;
		txt_distance = transform.Find("GameObject (1)/txt_distance").gameObject;
		txt_role_name = transform.Find("txt_role_name").gameObject;
	}
}

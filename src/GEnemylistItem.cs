/*
 * Resolves eight descendants in Awake: head image and frame under head, the female and male images
 * under go_sex, and the background plus three text children directly below this object. A failed
 * lookup throws from Awake and leaves the remaining fields unassigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class GEnemylistItem : MonoBehaviour
{
	public GameObject m_head_frame;
	public GameObject m_head_image;
	public GameObject m_image_bg;
	public GameObject m_image_female;
	public GameObject m_image_male;
	public GameObject txt_bei_rob_num;
	public GameObject txt_rob_num;
	public GameObject txt_role_name;

	private void Awake()
	{
		m_head_frame = transform.Find("head/m_head_frame").gameObject;
		m_head_image = transform.Find("head/m_head_image").gameObject;
		m_image_bg = transform.Find("m_image_bg").gameObject;
		m_image_female = transform.Find("go_sex/m_image_female").gameObject;
		m_image_male = transform.Find("go_sex/m_image_male").gameObject;
		txt_bei_rob_num = transform.Find("txt_bei_rob_num").gameObject;
		txt_rob_num = transform.Find("txt_rob_num").gameObject;
		txt_role_name = transform.Find("txt_role_name").gameObject;
	}
}

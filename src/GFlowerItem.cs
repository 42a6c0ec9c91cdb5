/*
 * Caches five descendants in Awake; txt_name lives under Image (1) while txt_player_name lives
 * under Image, so both wrapper names must stay exactly as written.
 */
using UnityEngine;
using UnityEngine.UI;

public class GFlowerItem : MonoBehaviour
{
	public GameObject m_female;
	public GameObject m_male;
	public GameObject m_photo;
	public GameObject txt_name;
	public GameObject txt_player_name;

	private void Awake()
	{
		m_female = this.transform.Find("m_female").gameObject;
		m_male = this.transform.Find("m_male").gameObject;
		m_photo = this.transform.Find("m_photo").gameObject;
		txt_name = this.transform.Find("Image (1)/txt_name").gameObject;
		txt_player_name = this.transform.Find("Image/txt_player_name").gameObject;
	}
}

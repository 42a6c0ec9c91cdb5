/*
 * Looks up six direct children by name in Awake and caches them, so callers can set the head, the
 * two background colour objects and the text fields without repeated searches.
 */
using UnityEngine;
using UnityEngine.UI;

public class GBattlePlayerInfo : MonoBehaviour
{
	public GameObject m_head;
	public GameObject m_headBgColor;
	public GameObject m_labelBgColor;
	public GameObject txt_area;
	public GameObject txt_name;
	public GameObject txt_rank;

	private void Awake()
	{
		m_head = transform.Find("m_head").gameObject;
		m_headBgColor = transform.Find("m_headBgColor").gameObject;
		m_labelBgColor = transform.Find("m_labelBgColor").gameObject;
		txt_area = transform.Find("txt_area").gameObject;
		txt_name = transform.Find("txt_name").gameObject;
		txt_rank = transform.Find("txt_rank").gameObject;
	}
}

/*
 * Caches thirteen descendants in Awake: three button objects under GameObject (2), the m_gold,
 * m_silver and m_bronze objects under GameObject, the head pair under Image, and the background
 * and text children directly below this object.
 */
using UnityEngine;
using UnityEngine.UI;

public class GBattleRankCell : MonoBehaviour
{
	public GameObject btn_care_player;
	public GameObject btn_cared_eachother;
	public GameObject btn_cared_player;
	public GameObject m_bg;
	public GameObject m_bronze;
	public GameObject m_gold;
	public GameObject m_head;
	public GameObject m_headFrame;
	public GameObject m_silver;
	public GameObject txt_area;
	public GameObject txt_kill;
	public GameObject txt_playerName;
	public GameObject txt_rank;

	/// <summary>
	/// Awake is not called while this GameObject is inactive, so these fields keep their serialized
	/// values until the object is first activated; read them only after that.
	/// </summary>
	private void Awake()
	{
		btn_care_player = transform.Find("GameObject (2)/btn_care_player").gameObject;
		btn_cared_eachother = transform.Find("GameObject (2)/btn_cared_eachother").gameObject;
		btn_cared_player = transform.Find("GameObject (2)/btn_cared_player").gameObject;
		m_bg = transform.Find("m_bg").gameObject;
		m_bronze = transform.Find("GameObject/m_bronze").gameObject;
		m_gold = transform.Find("GameObject/m_gold").gameObject;
		m_head = transform.Find("Image/m_head").gameObject;
		m_headFrame = transform.Find("Image/m_headFrame").gameObject;
		m_silver = transform.Find("GameObject/m_silver").gameObject;
		txt_area = transform.Find("txt_area").gameObject;
		txt_kill = transform.Find("txt_kill").gameObject;
		txt_playerName = transform.Find("txt_playerName").gameObject;
		txt_rank = transform.Find("txt_rank").gameObject;
	}
}

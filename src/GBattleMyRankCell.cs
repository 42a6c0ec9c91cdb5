/*
 * Fills six public fields with descendants found by path when Awake runs; the head and its frame
 * sit under a child whose name, Image (1), must match exactly, including the space and
 * parentheses.
 */
using UnityEngine;
using UnityEngine.UI;

public class GBattleMyRankCell : MonoBehaviour
{
	public GameObject m_head;
	public GameObject m_headFrame;
	public GameObject txt_area;
	public GameObject txt_kill;
	public GameObject txt_playerName;
	public GameObject txt_rank;

	private void Awake()
	{
		m_head = transform.Find("Image (1)/m_head").gameObject;
		m_headFrame = transform.Find("Image (1)/m_headFrame").gameObject;
		txt_area = transform.Find("txt_area").gameObject;
		txt_kill = transform.Find("txt_kill").gameObject;
		txt_playerName = transform.Find("txt_playerName").gameObject;
		txt_rank = transform.Find("txt_rank").gameObject;
	}
}

/*
 * Stores the direct child named m_giftImage in a public field during Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class GBattleGift : MonoBehaviour
{
	public GameObject m_giftImage;

	private void Awake()
	{
		m_giftImage = transform.Find("m_giftImage").gameObject;
	}
}

/*
 * Stores the m_chipIcon and txt_chipNum direct children in public fields during Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class GBoxChip : MonoBehaviour
{
	public GameObject m_chipIcon;
	public GameObject txt_chipNum;

	private void Awake()
	{
		m_chipIcon = transform.Find("m_chipIcon").gameObject;
		txt_chipNum = transform.Find("txt_chipNum").gameObject;
	}
}

/*
 * Resolves fifteen objects in Awake; all but m_noBox live under the m_haveBox branch, whose
 * m_beginDeblock, m_canOpen and m_diamondOpen children each hold their own button and texts. Code
 * that updates the display can use these cached objects instead of searching the hierarchy again.
 */
using UnityEngine;
using UnityEngine.UI;

public class GBox : MonoBehaviour
{
	public GameObject btn_beginDeblock;
	public GameObject btn_Open;
	public GameObject btn_useDiamondOpenBox;
	public GameObject m_animParent;
	public GameObject m_beginDeblock;
	public GameObject m_canOpen;
	public GameObject m_diamondOpen;
	public GameObject m_haveBox;
	public GameObject m_icon;
	public GameObject m_noBox;
	public GameObject m_timeAnim;
	public GameObject txt_diamond;
	public GameObject txt_name;
	public GameObject txt_needTime;
	public GameObject txt_RemainTime;

	private void Awake()
	{
		// Transform.Find also matches inactive descendants, so these lookups succeed even when a
		// branch such as m_canOpen is hidden at load time.
		btn_beginDeblock = transform.Find("m_haveBox/m_beginDeblock/btn_beginDeblock").gameObject;
		btn_Open = transform.Find("m_haveBox/m_canOpen/btn_Open").gameObject;
		btn_useDiamondOpenBox = transform.Find("m_haveBox/m_diamondOpen/btn_useDiamondOpenBox").gameObject;
		m_animParent = transform.Find("m_haveBox/m_animParent").gameObject;
		m_beginDeblock = transform.Find("m_haveBox/m_beginDeblock").gameObject;
		m_canOpen = transform.Find("m_haveBox/m_canOpen").gameObject;
		m_diamondOpen = transform.Find("m_haveBox/m_diamondOpen").gameObject;
		m_haveBox = transform.Find("m_haveBox").gameObject;
		m_icon = transform.Find("m_haveBox/m_icon").gameObject;
		m_noBox = transform.Find("m_noBox").gameObject;
		// Deep paths like this one fail if any intermediate object is renamed or moved; Find then
		// returns null, reading gameObject throws, and every field assigned after this line stays
		// unset.
		m_timeAnim = transform.Find("m_haveBox/m_diamondOpen/GameObject/GameObject/m_timeAnim").gameObject;
		txt_diamond = transform.Find("m_haveBox/m_diamondOpen/btn_useDiamondOpenBox/baoshi/txt_diamond").gameObject;
		txt_name = transform.Find("m_haveBox/txt_name").gameObject;
		txt_needTime = transform.Find("m_haveBox/m_beginDeblock/Image/txt_needTime").gameObject;
		txt_RemainTime = transform.Find("m_haveBox/m_diamondOpen/GameObject/Image/txt_RemainTime").gameObject;
	}
}

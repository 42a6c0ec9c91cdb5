/*
 * Caches the m_icon and txt_name direct children by name when Awake runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class GGitfItem : MonoBehaviour
{
	public GameObject m_icon;
	public GameObject txt_name;

	private void Awake()
	{
		m_icon = this.transform.Find("m_icon").gameObject;
		txt_name = this.transform.Find("txt_name").gameObject;
	}
}

/*
 * Stores three descendants in Awake, with txt_frame reached through a child named Image (1) that
 * must keep that exact name.
 */
using UnityEngine;
using UnityEngine.UI;

public class GHeadFrameItem : MonoBehaviour
{
	public GameObject m_frame_select;
	public GameObject m_head_frame;
	public GameObject txt_frame;

	private void Awake()
	{
		m_frame_select = transform.Find("m_frame_select").gameObject;
		m_head_frame = transform.Find("m_head_frame").gameObject;
		txt_frame = transform.Find("Image (1)/txt_frame").gameObject;
	}
}

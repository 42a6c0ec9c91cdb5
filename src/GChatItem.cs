/*
 * Caches twenty-two descendants in Awake: two branches, m_own and m_other, built with the same
 * path shapes, each with head, frame, text, voice and emoji objects, plus separate m_system and
 * m_time branches with their text children.
 */
using UnityEngine;
using UnityEngine.UI;

public class GChatItem : MonoBehaviour
{
	public GameObject m_other;
	public GameObject m_other_emoji;
	public GameObject m_other_emoji_root;
	public GameObject m_other_head;
	public GameObject m_other_head_frame;
	public GameObject m_other_text;
	public GameObject m_other_voice;
	public GameObject m_own;
	public GameObject m_own_emoji;
	public GameObject m_own_emoji_root;
	public GameObject m_own_head;
	public GameObject m_own_head_frame;
	public GameObject m_own_text;
	public GameObject m_own_voice;
	public GameObject m_system;
	public GameObject m_time;
	public GameObject txt_other_text;
	public GameObject txt_other_time;
	public GameObject txt_own_text;
	public GameObject txt_own_time;
	public GameObject txt_system_content;
	public GameObject txt_time;

	/// <summary>
	/// Awake replaces whatever was assigned to these public fields in the Inspector, so values set
	/// there have no effect once the object wakes.
	/// </summary>
	private void Awake()
	{
		m_other = this.transform.Find("m_other").gameObject;
		// The emoji is found through its root, and the root is cached as its own field, so both
		// the wrapper and the inner object are reachable without another search.
		m_other_emoji = this.transform.Find("m_other/m_other_emoji_root/m_other_emoji").gameObject;
		m_other_emoji_root = this.transform.Find("m_other/m_other_emoji_root").gameObject;
		m_other_head = this.transform.Find("m_other/m_other_head").gameObject;
		m_other_head_frame = this.transform.Find("m_other/m_other_head/m_other_head_frame").gameObject;
		m_other_text = this.transform.Find("m_other/m_other_text").gameObject;
		m_other_voice = this.transform.Find("m_other/m_other_voice").gameObject;
		m_own = this.transform.Find("m_own").gameObject;
		m_own_emoji = this.transform.Find("m_own/m_own_emoji_root/m_own_emoji").gameObject;
		m_own_emoji_root = this.transform.Find("m_own/m_own_emoji_root").gameObject;
		m_own_head = this.transform.Find("m_own/m_own_head").gameObject;
		m_own_head_frame = this.transform.Find("m_own/m_own_head/m_own_head_frame").gameObject;
		m_own_text = this.transform.Find("m_own/m_own_text").gameObject;
		m_own_voice = this.transform.Find("m_own/m_own_voice").gameObject;
		m_system = this.transform.Find("m_system").gameObject;
		m_time = this.transform.Find("m_time").gameObject;
		txt_other_text = this.transform.Find("m_other/m_other_text/txt_other_text").gameObject;
		// The two *_time texts sit inside the voice objects, not in m_time, so txt_other_time and
		// txt_time are different objects despite their similar names.
		txt_other_time = this.transform.Find("m_other/m_other_voice/txt_other_time").gameObject;
		txt_own_text = this.transform.Find("m_own/m_own_text/txt_own_text").gameObject;
		txt_own_time = this.transform.Find("m_own/m_own_voice/txt_own_time").gameObject;
		txt_system_content = this.transform.Find("m_system/txt_system_content").gameObject;
		txt_time = this.transform.Find("m_time/txt_time").gameObject;
	}
}

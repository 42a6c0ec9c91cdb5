/*
 * Caches the direct child m_image in a public field when Awake runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class GColorItem : MonoBehaviour
{
	public GameObject m_image;

	private void Awake()
	{
		m_image = this.transform.Find("m_image").gameObject;
	}
}

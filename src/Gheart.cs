/*
 * Binds the red heart child of this object when it wakes.
 */
using UnityEngine;
using UnityEngine.UI;
public class Gheart : MonoBehaviour {
	public GameObject m_redHeart;
	private void Awake() {
		m_redHeart = transform.Find("m_redHeart").gameObject;
	}
}

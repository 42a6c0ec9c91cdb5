/*
 * Binds a server cell's button and the name text nested inside that button when it wakes.
 */
using UnityEngine;
using UnityEngine.UI;
public class GServerSelectCell : MonoBehaviour {
	public GameObject btn_serverBtn;
	public GameObject txt_serverName;
	private void Awake() {
		btn_serverBtn = transform.Find("btn_serverBtn").gameObject;
		txt_serverName = transform.Find("btn_serverBtn/txt_serverName").gameObject;
	}
}

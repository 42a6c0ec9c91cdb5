/*
 * Binds a task row's buttons, reward area and texts in Awake by path. Most of them sit under
 * WUPING or GameObject, so those container names are part of nearly every lookup.
 */
using UnityEngine;
using UnityEngine.UI;
public class GTaskItem : MonoBehaviour {
	public GameObject btn_get;
	public GameObject btn_go;
	public GameObject m_drop_root;
	public GDropItem m_item ;
	public GameObject txt_desc;
	public GameObject txt_get;
	public GameObject txt_go;
	public GameObject txt_name;
	public GameObject txt_Progress;
	private void Awake() {
		btn_get = transform.Find("WUPING/btn_get").gameObject;
		btn_go = transform.Find("WUPING/btn_go").gameObject;
		m_drop_root = transform.Find("WUPING/m_drop_root").gameObject;
		// m_item holds the GDropItem returned by View.AddComponentIfNotExist for the m_item child,
		// rather than a bare GameObject.
		m_item = View.AddComponentIfNotExist<GDropItem>(transform.Find("WUPING/m_drop_root/m_item").gameObject);
		txt_desc = transform.Find("GameObject/txt_desc").gameObject;
		txt_get = transform.Find("WUPING/btn_get/txt_get").gameObject;
		txt_go = transform.Find("WUPING/btn_go/txt_go").gameObject;
		txt_name = transform.Find("GameObject/txt_name").gameObject;
		txt_Progress = transform.Find("txt_Progress").gameObject;
	}
}

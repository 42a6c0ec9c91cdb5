/*
 * Caches twenty-six descendants in Awake, grouped under m_select/m_no_level (four buttons with an
 * icon and texts inside them), m_debris (level progress and two star rows), m_consume,
 * m_box_unLock and a few direct children. Two fields are GameObject arrays taken from a
 * UIGameObjectList component rather than single objects, and each is paired with a field holding
 * the object that carries that component.
 */
using UnityEngine;
using UnityEngine.UI;

public class GEfffectItem : MonoBehaviour
{
	public GameObject btn_buy_level;
	public GameObject btn_buy_no_level;
	public GameObject btn_delete_no_level;
	public GameObject btn_use_no_level;
	public GameObject m_box_unLock;
	public GameObject m_consume;
	public GameObject m_consume_icon;
	public GameObject m_debris;
	public GameObject m_frag_sprite;
	public GameObject m_icon;
	public GameObject m_level_exp;
	public GameObject m_level_progress;
	public GameObject[] m_level_star;
	public GameObject m_level_starObj;
	public GameObject[] m_level_starbg;
	public GameObject m_level_starbgObj;
	public GameObject m_no_level;
	public GameObject m_select;
	public GameObject m_star_root;
	public GameObject m_used;
	public GameObject m_zekou;
	public GameObject txt_box_unlock;
	public GameObject txt_consume;
	public GameObject txt_level_progress;
	public GameObject txt_name;
	public GameObject txt_use_no_level;

	private void Awake()
	{
		btn_buy_level = transform.Find("m_select/m_no_level/btn_buy_level").gameObject;
		btn_buy_no_level = transform.Find("m_select/m_no_level/btn_buy_no_level").gameObject;
		btn_delete_no_level = transform.Find("m_select/m_no_level/btn_delete_no_level").gameObject;
		btn_use_no_level = transform.Find("m_select/m_no_level/btn_use_no_level").gameObject;
		m_box_unLock = transform.Find("m_box_unLock").gameObject;
		m_consume = transform.Find("m_consume").gameObject;
		// m_consume_icon and txt_consume are inside btn_buy_no_level, while m_zekou sits under the
		// separate m_consume branch, so the two consume-named groups are unrelated in the
		// hierarchy.
		m_consume_icon = transform.Find("m_select/m_no_level/btn_buy_no_level/m_consume_icon").gameObject;
		m_debris = transform.Find("m_debris").gameObject;
		m_frag_sprite = transform.Find("m_debris/m_level_exp/m_frag_sprite").gameObject;
		m_icon = transform.Find("m_icon").gameObject;
		m_level_exp = transform.Find("m_debris/m_level_exp").gameObject;
		m_level_progress = transform.Find("m_debris/m_level_exp/m_level_progress").gameObject;
		// GetComponent returns null when m_level_star has no UIGameObjectList, and reading objects
		// then throws in Awake; the star objects come from that component's list, not from a Find
		// per star.
		m_level_star = transform.Find("m_debris/m_star_root/m_level_star").gameObject.GetComponent<UIGameObjectList>().objects;
		// The same node is found again to keep the GameObject itself, since the array field above
		// does not refer to the object that owns it.
		m_level_starObj = transform.Find("m_debris/m_star_root/m_level_star").gameObject;
		m_level_starbg = transform.Find("m_debris/m_star_root/m_level_starbg").gameObject.GetComponent<UIGameObjectList>().objects;
		m_level_starbgObj = transform.Find("m_debris/m_star_root/m_level_starbg").gameObject;
		m_no_level = transform.Find("m_select/m_no_level").gameObject;
		m_select = transform.Find("m_select").gameObject;
		m_star_root = transform.Find("m_debris/m_star_root").gameObject;
		m_used = transform.Find("m_used").gameObject;
		m_zekou = transform.Find("m_consume/m_zekou").gameObject;
		txt_box_unlock = transform.Find("m_box_unLock/txt_box_unlock").gameObject;
		txt_consume = transform.Find("m_select/m_no_level/btn_buy_no_level/txt_consume").gameObject;
		txt_level_progress = transform.Find("m_debris/m_level_exp/txt_level_progress").gameObject;
		txt_name = transform.Find("txt_name").gameObject;
		txt_use_no_level = transform.Find("m_select/m_no_level/btn_use_no_level/txt_use_no_level").gameObject;
	}
}

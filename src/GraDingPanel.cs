/*
 * Binds the rank tier panel's background, battle icon, paging buttons, level texts and two object
 * lists from the GameObjectData component by fixed index, then registers the panel with ViewMgr.
 * The index order must match the inspector list: swapping entries binds the wrong elements, and a
 * shorter list throws.
 */
using UnityEngine;
using UnityEngine.UI;

public class GraDingPanel : View {
	private GameObject m_gBgImage;
	private GameObject m_battle_icon;
	private GameObject[] m_battle_level_root;
	private GameObject m_battle_level_rootObj;
	private GameObject btn_left;
	private GameObject btn_right;
	private GameObject txt_battle_level_name;
	private GameObject m_battle_level_text_root;
	private GameObject txt_battle_level;
	private GameObject[] m_battle_level_bg_root;
	private GameObject m_battle_level_bg_rootObj;
	protected override void Awake() {
		base.Awake();
		GameObjectData m_gameObjectData = gameObject.GetComponent<GameObjectData>();
		m_gBgImage = m_gameObjectData.GameObjects[0].gameObject;
		m_battle_icon = m_gameObjectData.GameObjects[1].gameObject;
		m_battle_level_root = m_gameObjectData.GameObjects[2].gameObject.GetComponent<UIGameObjectList>().objects;
		m_battle_level_rootObj = m_gameObjectData.GameObjects[2].gameObject;
		btn_left = m_gameObjectData.GameObjects[3].gameObject;
		btn_right = m_gameObjectData.GameObjects[4].gameObject;
		txt_battle_level_name = m_gameObjectData.GameObjects[5].gameObject;
		m_battle_level_text_root = m_gameObjectData.GameObjects[6].gameObject;
		txt_battle_level = m_gameObjectData.GameObjects[7].gameObject;
		m_battle_level_bg_root = m_gameObjectData.GameObjects[8].gameObject.GetComponent<UIGameObjectList>().objects;
		m_battle_level_bg_rootObj = m_gameObjectData.GameObjects[8].gameObject;
		// Registration comes last, so the view manager only receives this panel after every field
		// is bound.
		ViewMgr.Ins.addView(this);
	}
}

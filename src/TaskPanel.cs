/*
 * Binds the task panel's mask, panel, tab highlights, on and off tab texts, red dots, scroll area
 * and template cell from GameObjectData by indexes 0 to 11, then registers with ViewMgr. Each
 * tab's select, off, on and red entries occupy four consecutive indexes.
 */
using UnityEngine;
using UnityEngine.UI;

public class TaskPanel : View {
	private GameObject m_mask;
	private GameObject m_panel;
	private GameObject m_main_select;
	private GameObject txt_main_task_off;
	private GameObject txt_main_task_on;
	private GameObject m_main_red;
	private GameObject m_daily_select;
	private GameObject txt_daily_task_off;
	private GameObject txt_daily_task_on;
	private GameObject m_daily_red;
	private GameObject scp_xinjia;
	private GTaskItem m_cell;
	protected override void Awake() {
		base.Awake();
		GameObjectData m_gameObjectData = gameObject.GetComponent<GameObjectData>();
		m_mask = m_gameObjectData.GameObjects[0].gameObject;
		m_panel = m_gameObjectData.GameObjects[1].gameObject;
		m_main_select = m_gameObjectData.GameObjects[2].gameObject;
		txt_main_task_off = m_gameObjectData.GameObjects[3].gameObject;
		txt_main_task_on = m_gameObjectData.GameObjects[4].gameObject;
		m_main_red = m_gameObjectData.GameObjects[5].gameObject;
		m_daily_select = m_gameObjectData.GameObjects[6].gameObject;
		txt_daily_task_off = m_gameObjectData.GameObjects[7].gameObject;
		txt_daily_task_on = m_gameObjectData.GameObjects[8].gameObject;
		m_daily_red = m_gameObjectData.GameObjects[9].gameObject;
		scp_xinjia = m_gameObjectData.GameObjects[10].gameObject;
		// The element at index 11 is taken as a GTaskItem, whose Awake looks up WUPING and
		// GameObject children, so that element must carry them.
		m_cell = View.AddComponentIfNotExist<GTaskItem>(m_gameObjectData.GameObjects[11].gameObject);
		ViewMgr.Ins.addView(this);
	}
}

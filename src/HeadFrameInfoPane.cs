/*
 * Runs the base View wake-up and registers with ViewMgr, binding no elements.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeadFrameInfoPane : View {
	protected override void Awake() {
		base.Awake();
		GameObjectData m_gameObjectData = gameObject.GetComponent<GameObjectData>();
		ViewMgr.Ins.addView(this);
	}
}

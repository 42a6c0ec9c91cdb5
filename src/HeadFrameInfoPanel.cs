/*
 * Shows a head frame's icon, name, description and unlock condition in a popup opened with a
 * HeadFrameCfg. Tapping the background hides it, and the icon bobs between y 130 and 120.
 */
using cfg;
using DG.Tweening;
using UnityEngine;

public class HeadFrameInfoPanel : View {

	GameObject m_bg;
	GameObject m_icon;
	GameObject txt_name;
	GameObject txt_desc;
	GameObject txt_conditions;
	GameObject m_di;
	GameObject m_no_gain;
	GameObject m_root;

	protected override void onInit ()
	{
		UIEventListener.Get (m_bg).onClick = go => {
			Hide ();
		};
	}

	protected override void onShow (object param = null, string childView = null)
	{
		HeadFrameCfg headFrame = param as HeadFrameCfg;
		SetSpriteAsync(m_icon, headFrame.resPath);
		SetLabelText(txt_name, headFrame.name);
		SetLabelText(txt_desc, headFrame.desc);
		// The condition is formatted into text 171.
		SetLabelText(txt_conditions, Utils.GetString(171, headFrame.condition));
		m_icon.transform.localPosition = new Vector3 (0, 130);
		m_di.transform.localScale = Vector3.one;
		Ani ();
	}


	Sequence _sequence;
	Tweener _tweener;

	void Ani(){
		// Kills the earlier endless yoyo without completing it, so each opening runs a single
		// tween from y 130 toward 120.
		_tweener.Kill (false);
		_tweener = m_icon.transform.DOLocalMoveY (120, 1f).SetLoops (-1, LoopType.Yoyo).SetEase(Ease.Linear);
	}


	protected override void Awake()
	{
		base.Awake ();
		GameObjectData data = gameObject.GetComponent<GameObjectData> ();
		m_bg = data.GameObjects [0];
		m_icon = data.GameObjects [1];
		txt_name = data.GameObjects [2];
		txt_desc = data.GameObjects [3];
		txt_conditions = data.GameObjects [4];
		m_di = data.GameObjects [5];
		m_no_gain = data.GameObjects [6];
		m_root = data.GameObjects [7];
		ViewMgr.Ins.addView(this);
	}

}

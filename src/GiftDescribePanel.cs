/*
 * Shows one gift's icon, name and description in a popup with a bobbing icon. It opens from a
 * GiftCfg passed to ShowView, or by id through ShowGiftDescPanel.
 */
using DG.Tweening;
using UnityEngine;


public class GiftDescribePanel : View {

	GameObject btn_return;
	GameObject txt_name;
	GameObject m_icon;
	GameObject txt_des;
	GameObject m_di;

	protected override void onInit ()
	{
		ClickListener.Get (btn_return).onClick = Return;
	}

	protected override void onShow (object param = null, string childView = null)
	{
		cfg.GiftCfg giftCfg = param as cfg.GiftCfg;
		SetSpriteAsync(m_icon, giftCfg.icon);

		SetLabelText(txt_name, giftCfg.name);
		SetLabelText(txt_des, giftCfg.desc);
		// Resetting to y 130 starts each opening's bob from the same point; the tween then moves
		// the icon between 130 and 120.
		m_icon.transform.localPosition = new Vector3 (0, 130);
		m_di.transform.localScale = Vector3.one;
		Ani ();
	}

	public static void ShowGiftDescPanel(int id)
	{
		cfg.GiftCfg giftCfg = cfg.GiftCfg.Get(id);
		ViewMgr.Ins.ShowView<GiftDescribePanel>(giftCfg);
	}

	Sequence _sequence;
	Tweener _tweener;

	void Ani(){
		// Stops the earlier endless tween so that reopening the popup doesn't stack a second one
		// on the icon.
		_tweener.Kill (false);
		_tweener = m_icon.transform.DOLocalMoveY (120, 1f).SetLoops (-1, LoopType.Yoyo).SetEase(Ease.Linear);
	}


	protected override void Awake()
	{
		base.Awake ();
		GameObjectData data = gameObject.GetComponent<GameObjectData> ();
		btn_return = data.GameObjects [0];
		txt_name = data.GameObjects [1];
		m_icon = data.GameObjects [2];
		txt_des = data.GameObjects [3];
		m_di = data.GameObjects [4];
		ViewMgr.Ins.addView (this);
	}

	void Return(GameObject go){
		Hide ();
	}

}

/*
 * Lets the player send gifts to another player, whose id arrives in onShow. Tapping a gift cell
 * opens a buy page where the quantity is set by add, minus, max or typing. Each of these paths
 * keeps the quantity within 1..GIFT_BUY_MAX and refreshes the total price. buy checks the player's
 * gold or diamonds and sends a CGiveGift request. The SGiveGift reply is handled only while the
 * panel is shown; it shows an alert and closes the buy page.
 */
using System.Collections.Generic;
using cfg;
using gs.rolespace.msg;
using UnityEngine;
using UnityEngine.UI;

public class GiveGiftPanel : View {

	GameObject btn_return;
	GameObject scp_gift;
	GGiveGiftItem m_cell;
	GameObject m_buy_page;
	GameObject m_icon;
	GameObject txt_name;
	GameObject txt_desc;
	GameObject btn_minus;
	GameObject inp_num;
	GameObject btn_add;
	GameObject btn_max;
	GameObject btn_buy;
	GameObject m_bg;
	GameObject m_buy_bg;
	GameObject txt_consume;
	GameObject m_diamond;
	GameObject m_gold;
	GameObject m_isAnonym;


	List<GiftCfg> gifts;
	UIScrollPanel giftScp;
	GiftCfg _GiftCfg;
	/// <summary>
	/// Quantity on the buy page, kept between 1 and Consts.GIFT_BUY_MAX.
	/// </summary>
	int buyNum = 1;
	long _otherId;

	protected override void onInit ()
	{
		giftScp = scp_gift.GetComponent<UIScrollPanel> ();
		gifts = GiftCfg.GetAllList ();
		m_cell.gameObject.SetActive (false);

		UIEventListener.Get (btn_return).onClick = go => {
			Hide ();
		};
		UIEventListener.Get (m_buy_bg).onClick = o => {
			m_buy_page.SetActive (false);
		};

		UIEventListener.Get (btn_add).onClick = add;
		UIEventListener.Get (btn_minus).onClick = minus;
		UIEventListener.Get (btn_max).onClick = max;
		UIEventListener.Get (btn_buy).onClick = buy;

		inp_num.GetComponent<InputField>().onEndEdit.AddListener(OnEndEdit);
	}

void OnEndEdit(string text)
{
		// A failed parse sets buyNum to 0, which the next check lifts to 1.
		int.TryParse(text, out buyNum);
		if (buyNum < 1)
		{
			buyNum = 1;
		}
		if (buyNum > Consts.GIFT_BUY_MAX)
		{
			buyNum = Consts.GIFT_BUY_MAX;
		}
		SetInputText(inp_num, buyNum.ToString());
        setMoney(_GiftCfg);

}
	protected override void onShow(object param = null, string childView = null)
	{
		// The cast unboxes param, so it must be a boxed long; a boxed int throws
		// InvalidCastException.
		_otherId = (long) param;
		// This is paired with the removal in onHide, so the reply handler is attached once per
		// showing.
		SGiveGift.handler += SGiveGiftHandle;
		giftScp.Reset (gifts.Count, InitHeadFrameItemCallBack);
		m_buy_page.SetActive (false);
		SetCheckbox(m_isAnonym, false);
	}

	protected override void onHide(string childView = null)
	{
		SGiveGift.handler -= SGiveGiftHandle;
	}

	void SGiveGiftHandle (SGiveGift s)
	{
		AlertBox.Show (47);
		m_buy_page.SetActive (false);
	}

	private void InitHeadFrameItemCallBack(GameObject cell, int index)
	{
		var headFrame = cell.GetComponent<GGiveGiftItem>();
		var e = gifts[index];
		if (e == null)
		{
			return;
		}
		SetSpriteAsync(headFrame.m_icon, e.icon);
		SetLabelText(headFrame.txt_name, e.name);

		// The _GiftCfg set here is what add, minus, max and buy read, so those buttons depend on a
		// cell having been tapped first.
		UIEventListener.Get(cell).onClick = go => {
			m_buy_page.SetActive(true);
			setBuyPage(e);
			_GiftCfg = e;
		}; 
	}


	void setBuyPage(GiftCfg giftCfg){
		buyNum = 1;
		SetInputText (inp_num, buyNum.ToString());
		SetLabelText (txt_name, giftCfg.name);
		SetLabelText (txt_desc, giftCfg.desc);
		SetSpriteAsync (m_icon, giftCfg.icon);
		setMoney(giftCfg);
		// Type 3 is priced in gold and type 2 in diamonds, matching the balance checks in max and
		// buy.
		m_gold.SetActive (giftCfg.sellMoneyType == 3);
		m_diamond.SetActive (giftCfg.sellMoneyType == 2);
	}
	void setMoney(GiftCfg giftCfg){
		// sellDiscount is a percentage, and a negative value means no discount. For example, price
		// 99 at 80 gives ceil(79.2) = 80 per gift, so 3 gifts show 240.
		int sellMoney = giftCfg.sellDiscount < 0 ? giftCfg.sellMoney : Mathf.CeilToInt (giftCfg.sellMoney * giftCfg.sellDiscount * 0.01f);
		SetLabelText (txt_consume, sellMoney * buyNum);
	}


	protected override void Awake()
	{
		base.Awake ();
		GameObjectData data = gameObject.GetComponent<GameObjectData> ();
		scp_gift = data.GameObjects [0];
		m_cell = AddComponentIfNotExist<GGiveGiftItem>(data.GameObjects [1]); 
		m_buy_page = data.GameObjects [2];
		m_icon = data.GameObjects [3];
		txt_name = data.GameObjects [4];
		txt_desc = data.GameObjects [5];
		btn_minus = data.GameObjects [6];
		inp_num = data.GameObjects [7];
		btn_add = data.GameObjects [8];
		btn_max = data.GameObjects [9];
		btn_buy = data.GameObjects [10];
		m_bg = data.GameObjects [11];
		m_buy_bg = data.GameObjects [12];
		txt_consume = data.GameObjects [13];
		m_diamond = data.GameObjects [14];
		m_gold = data.GameObjects [15];
		m_isAnonym = data.GameObjects [16];
		btn_return = data.GameObjects [17];
		ViewMgr.Ins.addView (this);
	}

	void add(GameObject o){
		if (buyNum == Consts.GIFT_BUY_MAX)
		{
			return;
		}
		buyNum++;
		SetInputText(inp_num, buyNum.ToString());
        setMoney(_GiftCfg);
    }

	void minus(GameObject o){
		if (buyNum == 1)
		{
			buyNum = 1;
			return;
		}
		buyNum--;
		SetInputText (inp_num, buyNum.ToString ());
        setMoney(_GiftCfg);

    }

	void max(GameObject o){
		// Takes the largest affordable count by integer division: 500 gold at 80 each gives 6. A
		// currency type other than 2 or 3 leaves the count unchanged before it is clamped.
		int sellMoney = _GiftCfg.sellDiscount < 0 ? _GiftCfg.sellMoney : Mathf.CeilToInt (_GiftCfg.sellMoney * _GiftCfg.sellDiscount * 0.01f);
		if (_GiftCfg.sellMoneyType == 3)
		{
			buyNum = Singleton<RoleMgr>.Ins.Gold / sellMoney;
		}
		if (_GiftCfg.sellMoneyType == 2)
		{
			buyNum = Singleton<RoleMgr>.Ins.Diamond / sellMoney;
		}
		if (buyNum < 1)
		{
			buyNum = 1;
		}
		if (buyNum > Consts.GIFT_BUY_MAX)
		{
			buyNum = Consts.GIFT_BUY_MAX;
		}
		SetInputText (inp_num, buyNum.ToString());
		
        setMoney(_GiftCfg);
    }

	void buy(GameObject o){
		// Uses the same unit price as setMoney and checks it against the balance for the whole
		// quantity before anything is sent.
		float sellMoney = _GiftCfg.sellDiscount < 0 ? _GiftCfg.sellMoney : Mathf.CeilToInt (_GiftCfg.sellMoney * _GiftCfg.sellDiscount * 0.01f);
		if (_GiftCfg.sellMoneyType == 3 && Singleton<RoleMgr>.Ins.Gold < sellMoney * buyNum)
		{
			AlertBox.Show(18);
			return;
		}
		if (_GiftCfg.sellMoneyType == 2 && Singleton<RoleMgr>.Ins.Diamond < sellMoney * buyNum)
		{
			AlertBox.Show(19);
			return;
		}

		CGiveGift cGiveGift = new CGiveGift ();
		cGiveGift.otheadId = _otherId;
		cGiveGift.giftId = _GiftCfg.id;
		cGiveGift.isAnonym = IsCheckboxChecked (m_isAnonym);
		cGiveGift.giftNum = buyNum;
		// The buy page stays open until the SGiveGift reply arrives.
		Client2Gs.Ins.Send (cGiveGift);
	}
}

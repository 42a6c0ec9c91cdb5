/*
 * Shows the device address book as a scrollable list with an invite button per contact, plus a tab
 * of contacts invited while this panel lives. Awake binds the child objects by index, onInit wires
 * the buttons and starts an asynchronous contact read, and OnReadContactsCompletion fills the
 * all-contacts panel. An invite stores the tapped contact in addressInvitePhoto and sends a text
 * message, and OnInviteCompletion moves that contact into the invited list, which starts empty in
 * onInit.
 */
using UnityEngine;
using System.Collections.Generic;

using VoxelBusters.NativePlugins;


public class FriendAddressListPanel : View 
{
    private UIScrollPanel allAddressPanel;
    private UIScrollPanel hadInviteAddressPanel;

    private List<AddressBookContact> allAddressList;
    private List<AddressBookContact> hadInviteAddressList;

    /// <summary>
    /// Contact whose invite message is pending; the invite button sets it and OnInviteCompletion
    /// reads it, so a second tap before completion replaces it.
    /// </summary>
    private AddressBookContact addressInvitePhoto;

    private GameObject btn_close;
    private GameObject ckb_all;
    private GameObject ckb_had_invite;
    private GameObject scp_had_invite;
    private GAllAddressItem m_cell;
    private GameObject txt_not_invite;
    private GameObject scp_all;
    private GameObject m_invite;
    private GHadInviteItem m_cell_0;

    protected override void onInit()
    {
        m_invite.SetActive(false);
        allAddressList = new List<AddressBookContact>();
        hadInviteAddressList = new List<AddressBookContact>();
        allAddressPanel = scp_all.GetComponent<UIScrollPanel>();
        hadInviteAddressPanel = scp_had_invite.GetComponent<UIScrollPanel>();

        ClickListener.Get(btn_close).onClick = o => { this.Hide(); };
        ClickListener.Get(ckb_all).onClick = o => { this.OnAllTab(true); };
        ClickListener.Get(ckb_had_invite).onClick = o => { this.OnHadinviteTab(true); };
        m_cell.gameObject.SetActive(false);
        m_cell_0.gameObject.SetActive(false);
        // Contacts arrive later through OnReadContactsCompletion; until then allAddressPanel stays
        // unfilled.
        Utils.ReadContacts(OnReadContactsCompletion);
    }
    protected override void onShow(object param = null, string childView = null)
    {
    
    }
    protected override void onHide(string childView = null)
    {
    
    }
    private void OnAllTab(bool bCheck)
    {
        scp_all.SetActive(bCheck);
        m_invite.SetActive(!bCheck);
  
    }
    /// <summary>
    /// With true, the invited tab shows its scroll list when at least one contact was invited,
    /// otherwise the txt_not_invite placeholder; false only swaps scp_all and m_invite back.
    /// </summary>
    private void OnHadinviteTab(bool bCheck)
    {
        scp_all.SetActive(!bCheck);
        m_invite.SetActive(bCheck);
      
        if (bCheck) 
        {
            if (hadInviteAddressList.Count > 0)
            {
                scp_had_invite.SetActive(true);
                txt_not_invite.SetActive(false);
            }
            else
            {
                scp_had_invite.SetActive(false);
                txt_not_invite.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Fills one row from allAddressList[index], joining FirstName and LastName with no separator.
    /// The click handler captures this contact, ignores it when it has no phone numbers, and texts
    /// only the first number.
    /// </summary>
    private void FillAllAddressListInfo(GameObject cell, int index)
    {
        GAllAddressItem item = cell.GetComponent<GAllAddressItem>();
        AddressBookContact info = allAddressList[index];
        View.SetLabelText(item.txt_role_name, info.FirstName + info.LastName);
        ClickListener.Get(item.btn_invite).onClick = o => 
        {
            if (info.PhoneNumberList == null || info.PhoneNumberList.Count == 0)
                return;
            addressInvitePhoto = info;
            Utils.SendTextMessage(info.PhoneNumberList[0], OnInviteCompletion);
        };
    }
    private void FilHadinviteListInfo(GameObject cell, int index)
    {
        GHadInviteItem item = cell.GetComponent<GHadInviteItem>();
        AddressBookContact info = hadInviteAddressList[index];
        View.SetLabelText(item.txt_role_name, info.FirstName + info.LastName);
    }

    /// <summary>
    /// Appends to allAddressList and resets the panel to the new count, so the count passed matches
    /// the list the fill method indexes.
    /// </summary>
    public void OnReadContactsCompletion(eABAuthorizationStatus _authorizationStatus, AddressBookContact[] _contactList)
    {
        allAddressList.AddRange(_contactList);
        allAddressPanel.Reset(allAddressList.Count, FillAllAddressListInfo);
    }
    /// <summary>
    /// Only a COMPLETED send counts. A contact already in the invited list, matched by reference,
    /// is not added again and addressInvitePhoto stays set; otherwise it is appended, the invited
    /// panel refreshed and the placeholder hidden.
    /// </summary>
    public void OnInviteCompletion(eShareResult _result)
    {
        if (_result != eShareResult.COMPLETED)
            return;
        foreach (var addressBook in hadInviteAddressList)
        {
            if ((object)addressBook == (object)addressInvitePhoto)
                return;
        }
        hadInviteAddressList.Add(addressInvitePhoto);
        hadInviteAddressPanel.ResetNoPos(hadInviteAddressList.Count, FilHadinviteListInfo);
        addressInvitePhoto = null;
        txt_not_invite.SetActive(false);
    }

    #region Trunk
    /// <summary>
    /// Binds fields by position in GameObjectData.GameObjects, so indices 0 to 8 must match the
    /// prefab's order; slots 4 and 8 get their item components added when missing, and the view
    /// registers with ViewMgr only after binding.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        GameObjectData goData = this.gameObject.GetComponent<GameObjectData>();
        btn_close = goData.GameObjects[0].gameObject;
        ckb_all = goData.GameObjects[1].gameObject;
        ckb_had_invite = goData.GameObjects[2].gameObject;
        scp_had_invite = goData.GameObjects[3].gameObject;
        m_cell = View.AddComponentIfNotExist<GAllAddressItem>(goData.GameObjects[4].gameObject);
        txt_not_invite = goData.GameObjects[5].gameObject;
        scp_all = goData.GameObjects[6].gameObject;
        m_invite = goData.GameObjects[7].gameObject;
        m_cell_0 = View.AddComponentIfNotExist<GHadInviteItem>(goData.GameObjects[8].gameObject);

        ViewMgr.Ins.addView(this);
    }
    #endregion Trunk
}

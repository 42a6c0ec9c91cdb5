/*
 * Binds one follower list entry to its child UI objects by hierarchy path and starts with the
 * options group hidden. Awake fills every field before Start runs, so Start can use m_options;
 * roleid is stored but never read here.
 */
using UnityEngine;
using UnityEngine.UI;
public class GFansItem : MonoBehaviour {

    public GameObject btn_cancel_care;
    public GameObject btn_chat;
    public GameObject btn_remark;
    public GameObject m_eachother_care;
    public GameObject m_head_frame;
    public GameObject m_image_bg;
    public GameObject m_image_female;
    public GameObject m_image_head;
    public GameObject m_image_male;
    public GameObject m_options;
    public GameObject txt_distance;
    public GameObject txt_role_fans_num;
    public GameObject txt_role_name;
    public GameObject txt_role_remark;
    public long roleid { get; set; }

    // Use this for initialization
    void Start() {
        // Relies on Awake having already assigned m_options, which Unity guarantees by calling
        // Awake before Start, so the options group stays hidden until something activates it.
        m_options.SetActive(false);
    }

    // Update is called once per frame
    void Update() {

    }

    /// <summary>
    /// Overwrites any inspector assignments with lookups relative to this transform; if a path is
    /// missing, Find returns null and reading gameObject throws, so renaming a child in the prefab
    /// breaks this method.
    /// </summary>
    void Awake() {
        btn_cancel_care = transform.Find("m_options/btn_cancel_care").gameObject;
        btn_chat = transform.Find("btn_chat").gameObject;
        btn_remark = transform.Find("m_options/btn_remark").gameObject;
        m_eachother_care = transform.Find("head/m_eachother_care").gameObject;
        m_head_frame = transform.Find("head/m_head_frame").gameObject;
        m_image_bg = transform.Find("m_image_bg").gameObject;
        m_image_female = transform.Find("go_sex/m_image_female").gameObject;
        m_image_head = transform.Find("head/m_image_head").gameObject;
        m_image_male = transform.Find("go_sex/m_image_male").gameObject;
        m_options = transform.Find("m_options").gameObject;
        // The parent segment must match the hierarchy name exactly, including its space and
        // parentheses.
        txt_distance = transform.Find("GameObject (2)/txt_distance").gameObject;
        txt_role_fans_num = transform.Find("txt_role_fans_num").gameObject;
        txt_role_name = transform.Find("txt_role_name").gameObject;
        txt_role_remark = transform.Find("txt_role_remark").gameObject;
    }
}

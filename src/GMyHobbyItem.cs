/*
 * Fills one interest category row with its name and either the category description, when nothing
 * is chosen, or a wrapping flow of interest tags. It returns the number of lines used so
 * GHobbyPage can stack rows. Tags are clones of m_hobby_item kept in a pool, and pooled tags
 * beyond the current count are hidden.
 */
using cfg;
using gs.rolespace.msg;
using UnityEngine;

public class GMyHobbyItem : MonoBehaviour
{
    /// <summary>
    /// Pooled tag clones reused across SetItem calls; slot i holds the i-th shown tag.
    /// </summary>
    readonly System.Collections.Generic.List<GameObject> txts = new System.Collections.Generic.List<GameObject>();

    public float SetItem(InterestType type, Interests interests)
    {
        // The template tag stays hidden; only its clones are shown.
        this.m_hobby_item.SetActive(false);
        float row = 0;
        float x = 0;

        View.SetLabelText(txt_hobby_name, type.typeName);

        // A row with no chosen interests counts as one line.
        if (interests == null || interests.ins.Count == 0)
        {

            m_hobby_item_root.SetActive(false);
            m_hobby_desc.SetActive(true);
            View.SetLabelText(txt_hobby_desc, type.desc);
            return 1;
        }

        m_hobby_item_root.SetActive(true);
        m_hobby_desc.SetActive(false);

        int i = 0;
        foreach (int id in interests.ins)
        {
            InterestCfg interestCfg = InterestCfg.Get(id);
            // Ids without a config entry are skipped and take no pool slot.
            if (interestCfg == null)
            {
                continue;
            }
            GameObject a;
            if (i >= txts.Count)
            {
                a = Instantiate(m_hobby_item);
                a.transform.parent = m_hobby_item_root.transform;
                a.transform.localScale = Vector3.one;
                txts.Add(a);
            }
            else
            {
                a = txts[i];
            }
            a.SetActive(true);
            Transform t = a.transform.GetChild(0);
            // Tags that RoleMgr's own InterestsDic also holds for this category get white; the
            // rest get GameConst.HobbySelect.
            if (Singleton<RoleMgr>.Ins.InterestsDic.ContainsKey(type.id) && Singleton<RoleMgr>.Ins.InterestsDic[type.id].ins.Contains(interestCfg.id))
            {
                View.SetImageColor(a, Color.white);
            }
            else
            {
                View.SetImageColor(a, GameConst.HobbySelect);
            }
            View.SetLabelText(t.gameObject, interestCfg.name);

            // Tag width is label width plus 85; a tag that would pass 960 starts a new line at x
            // 0, so x 900 with width 120 gives 1020 and moves it to row + 1.
            float width = View.GetTextWidth(t) + 85;
            if (x + width > 960)
            {
                row++;
                x = 0;
            }
            a.transform.localPosition = new Vector3(x, -70 * row);
            a.SetActive(true);
            x += width;
            i++;
        }

        for (; i < txts.Count; i++)
        {
            txts[i].SetActive(false);
        }

        // Returns lines used, the last row index plus one.
        return row + 1;
    }

    public GameObject m_hobby_desc;
    public GameObject m_hobby_item;
    public GameObject m_hobby_item_root;
    public GameObject txt_hobby_desc;
    public GameObject txt_hobby_itme_name;
    public GameObject txt_hobby_name;

    void Awake()
    {
        // Fields are found by fixed child paths, so the prefab hierarchy must keep these names.
        this.m_hobby_desc = transform.Find("m_hobby_desc").gameObject;
        this.m_hobby_item = transform.Find("m_hobby_item_root/m_hobby_item").gameObject;
        this.m_hobby_item_root = transform.Find("m_hobby_item_root").gameObject;
        this.txt_hobby_desc = transform.Find("m_hobby_desc/txt_hobby_desc").gameObject;
        this.txt_hobby_itme_name = transform.Find("m_hobby_item_root/m_hobby_item/txt_hobby_itme_name").gameObject;
        this.txt_hobby_name = transform.Find("txt_hobby_name").gameObject;
    }
}

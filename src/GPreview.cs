/*
 * Drives a small preview of a role walking a path over a grid of watermark images. Awake binds the
 * child objects by name, and init must run before isPlay is set, because it adds the two waypoints
 * and creates the watermark images and the role image that Update reads. While playing, each frame
 * Update steps the role toward the next waypoint; when it passes the last one, the role snaps back
 * to the start and all foot markers are hidden. Foot markers are pooled: creatFoot reuses hidden
 * ones in order, and HideFoot returns them all to the pool.
 */
using cfg;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class GPreview : MonoBehaviour
{
    public GameObject m_bg;
    public GameObject m_footpoint_root;
    public GameObject m_image;
    public GameObject m_role_root;
    public GameObject m_watermark_root;
    GameObject Role;
    /// <summary>
    /// Number of pooled foot markers in use; it is the index of the next marker creatFoot reuses,
    /// and HideFoot resets it to 0.
    /// </summary>
    int footCount;
    /// <summary>
    /// The selected config ids start at 0, so a first SetRole(0) or SetFootPoint(0) returns at
    /// once.
    /// </summary>
    int userole;
    int useeffect;
    int usefootpoint;
    int usewatermark;
    List<GameObject> warterMarks = new List<GameObject>();
    List<GameObject> Foots = new List<GameObject>();
    Vector3 RoleStartPos;
    List<Vector3> RoleMove = new List<Vector3>();
    float Speed = 100;
    public bool isPlay = false;
    float foottime;

    int index;
    float tempdis;

    public void init()
    {
        // Waypoints in order; with these two, the role walks straight down 230 units and then
        // Update restarts it at the first.
        RoleMove.Add(new Vector3(138, -138));
        RoleMove.Add(new Vector3(138, -368, 0));
        creatWaterMark();
        creatRole();
    }

    public void creatWaterMark()
    {
        creatWaterMark(3, 9, 27);
    }

    /// <summary>
    /// Lays out count copies in rows of col, 46 units apart, going down. With col 9, i 0-8 stay in
    /// row 0, i 9 moves r to 1 at x 0, y -46, and i 18 starts row 2.
    /// </summary>
    void creatWaterMark(int row, int col, int count)
    {
        int r = 0;
        for(int i = 0; i < count; i++)
        {
            // One increment per item is enough because i grows by one, so it crosses each row
            // boundary exactly once.
            if(i >= col * (r + 1))
            {
                r++;
            }
            var go = Instantiate(m_image);
            go.transform.parent = m_watermark_root.transform;
            go.transform.localPosition = new Vector3((i - col * r) * 46, -r * 46);
            go.transform.localScale = Vector3.one;
            warterMarks.Add(go);
        }
    }
    void creatRole()
    {
        Role = Instantiate(m_image);
        Role.transform.parent = m_role_root.transform;
        Role.transform.localScale = Vector3.one;
        Role.transform.localPosition = new Vector3(138, -138);
        var image = Role.GetComponent<Image>();
        // The role image is disabled, so the role moves without being drawn until its Image is
        // enabled.
        image.enabled = false;
        var rt = image.rectTransform;
        var z = MathUtils.GetOrientation(0, -420);
        rt.localEulerAngles = new Vector3(0, 0, -z);
    }
    void MoveRole()
    {
    }
    void creatFoot(Vector3 pos)
    {
        var diy = RoleResCfg.Get(usefootpoint);
        // With no config for the current foot id, no marker is placed and footCount stays
        // unchanged.
        if(diy == null)
        {
            return;
        }
        GameObject go;
        // Reuses the next pooled marker if one exists, otherwise creates one and adds it, so the
        // pool only grows.
        if(footCount < Foots.Count)
        {
            go = Foots[footCount];
        }
        else
        {
            go = Instantiate(m_image);
            go.transform.parent = m_footpoint_root.transform;
            go.transform.localScale = Vector3.one;
            Foots.Add(go);
        }
        footCount++;
        go.SetActive(true);
        go.transform.localPosition = pos;
    }
    void HideFoot()
    {
        for(int i = 0; i < Foots.Count; i++)
        {
            Foots[i].SetActive(false);
        }
        footCount = 0;
    }
    public void SetColor(Color color)
    {
        for(int i = 0; i < warterMarks.Count; i++)
        {
            View.SetImageColor(warterMarks[i], color);
        }
    }
    public void SetRole(int id)
    {
        if(userole == id)
        {
            return;
        }
        userole = id;

        var diy = RoleResCfg.Get(id);
        if(diy == null)
        {
            return;
        }
        if(Role.transform.childCount > 0)
        {
            DestroyImmediate(Role.transform.GetChild(0).gameObject);
        }
    }
    public void SetEffect(int id)
    {

    }
    public void SetFootPoint(int id)
    {
        if(usefootpoint == id)
        {
            return;
        }
        // The id is stored before the lookup, so an id with no config is still remembered and a
        // repeat call returns early.
        usefootpoint = id;

        var diy = RoleResCfg.Get(id);
        if(diy == null)
        {
            return;
        }
        for(int i = 0; i < Foots.Count; i++)
        {
            View.SetSpriteAsync(Foots[i], diy.path);
        }
    }
    public void SetWaterMark(int id)
    {

    }
    void Update()
    {
        if(!isPlay)
        {
            return;
        }
        // Squared distance before the step; if the step does not bring the role closer, it has
        // reached or passed the target. From (138,-138) toward (138,-368) at Speed 100, the role
        // moves 100 units down per second until a step past -368 makes the distance grow.
        tempdis = Vector3.SqrMagnitude(RoleMove[index + 1] - Role.transform.localPosition);
        // Movement follows the segment direction instead of aiming at the target, so any overshoot
        // stays until the check below.
        Role.transform.localPosition = Role.transform.localPosition + Vector3.Normalize(RoleMove[index + 1] - RoleMove[index]) * Speed * Time.deltaTime;
        if(Vector3.SqrMagnitude(RoleMove[index + 1] - Role.transform.localPosition) >= tempdis)
        {
            // With two waypoints, Count - 2 is 0, so reaching point 1 always restarts at point 0
            // and clears the foot markers.
            if(index >= RoleMove.Count - 2)
            {
                index = 0;
                Role.transform.localPosition = RoleMove[index];
                foottime = 0;
                HideFoot();
            }
            else
            {
                index++;
            }
        }
        foottime -= Time.deltaTime;
        // The countdown restarts at half a second whenever it reaches zero.
        if(foottime <= 0)
        {
            foottime = 0.5f;
        }
    }
    public void Clear()
    {

    }
    void Awake()
    {
         // Find searches direct children by name; a missing child makes .gameObject throw.
         m_bg = this.transform.Find("m_bg").gameObject ;
         m_footpoint_root = this.transform.Find("m_footpoint_root").gameObject ;
         m_image = this.transform.Find("m_image").gameObject ;
         m_role_root = this.transform.Find("m_role_root").gameObject ;
         m_watermark_root = this.transform.Find("m_watermark_root").gameObject ;
    }
}

using UnityEngine;

public class FriendRadarRun : MonoBehaviour {

    public bool bRadarRun { set; get; }

    private RectTransform radarRect;

    private float speed = -60;
    // Use this for initialization
    void Start () {
        radarRect = gameObject.GetComponent<RectTransform>();
    }
	
	// Update is called once per frame
	void Update () {
        if (bRadarRun)
        {
            Vector3 v = radarRect.eulerAngles;

            v.z += speed * Time.deltaTime;

            radarRect.eulerAngles = v;
        }
        
    }
}

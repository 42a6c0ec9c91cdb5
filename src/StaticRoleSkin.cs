/*
 * Role skin that keeps fixed attachment objects and owns a Trail graphic for its path. Awake
 * creates the trail under WorldData.Ins.FootprintRoot rather than under this object, which is why
 * OnDestroy destroys it explicitly. OnBirth and OnDie show or hide the trail and hide the speed-up
 * effect if one is set. ClearTail and AppendTrail pass through to the trail.
 */
using UnityEngine;

public class StaticRoleSkin : RoleSkin
{
    Trail mTrail;

    GameObject _trailGameObject;

    [Header("拖尾特效挂点")]
    public GameObject tail;
    [Header("血条挂点")]
    public GameObject infoBoard;
    [Header("拖尾图片")]
    public Texture trailTexture;

    public GameObject _speedUpEffect;

	void Awake(){
		GameObject trailGO = new GameObject("Trail");
		// AddComponent runs Trail's Awake at once, so the texture set below replaces the default
		// tile length.
		mTrail = trailGO.AddComponent< Trail>();
		trailGO.transform.SetParent(WorldData.Ins.FootprintRoot,false);
		trailGO.transform.localPosition = Vector3.zero;
		mTrail.SetTrailTexture(trailTexture);

        _trailGameObject = trailGO;
	}

    public override GameObject GetTrailGameObject()
    {
        return _trailGameObject;
    }
	
	void OnDestroy()
	{
		Destroy(mTrail.gameObject);
	}

    public override GameObject Tail 
    {
        get
        {
            return tail;
        }
        set
        {
            tail = value;
        }
    }

    public override GameObject InfoBoard
    {

        get
        {
            return infoBoard;
        }
        set
        { 
            infoBoard = value;
        }
    }

    public override GameObject SpeedUpEffect
    {

        get
        {
            return _speedUpEffect;
        }
        set
        {
            _speedUpEffect = value;
        }
    }
	
	public override void OnBirth()
	{
		mTrail.gameObject.SetActive(true);
        if (_speedUpEffect != null)
        {
            _speedUpEffect.SetActive(false);
        }
	}
	
	public override void OnDie()
	{
		mTrail.gameObject.SetActive(false);
        if (_speedUpEffect != null)
        {
            _speedUpEffect.SetActive(false);
        }
    }
	
	public override void OnHurtOther(bool otherDead)
	{
		
	}

	public override void SetSide(int index)
	{
		if(mTrail.TrailTexture == null)
		{
			// Only an untextured trail is tinted with the side's home color.
			mTrail.color = SkinConsts.HomeColors[index];
		}
	}
	
	public override void StartDrawTail()
	{
		
	}
	
	public override void ClearTail()
	{
	    // Guards against the trail having already been destroyed.
	    if (mTrail != null)
	    {
            mTrail.Clear();
        }
	}
	
	public override void AppendTrail(Vector2 position)
	{
	    if (mTrail != null)
	    {
            mTrail.Append(position);
        }
	}
}

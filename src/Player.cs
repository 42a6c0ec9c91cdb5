/*
 * A player in a grid-based territory battle, built on MovableObject. SetInfo allocates a colour
 * and starts asynchronous asset loads, and their callbacks (SetRoleSkin, SetHomeSkin, the effect
 * loaders) wire visuals up whenever they arrive, so gameplay code checks for null skins and
 * buffers trail points until one exists. While alive and outside team-owned ground, each LogicTick
 * extends a tail and a footprint path. On returning, the path occupies cells and FillHome claims
 * every enclosed cell inside HomeRect. Collisions cost lives, and Die and Birth move the player
 * between Battle's alive and dead lists, release or claim cells and play DOTween hide/show
 * animations, with UI notifications queued through Battle.Ins.AddEvent.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

public class Player : MovableObject
{
	
	/// <summary>
	/// Trail positions collected while RoleSkin is still null; SetRoleSkin replays them, and every
	/// place that clears the tail clears this list too.
	/// </summary>
	List<Vector2> mLostTrailPoints = new List<Vector2> ();
	/// <summary>
	/// Work stack reused by FillHome; its while loop drains it, so it is empty between calls.
	/// </summary>
	Stack<MapCell> mFillStack = new Stack<MapCell> ();

	public const float StepSize = 30.0f;
	public const float PlayerRadius = 20.0f;
	public const string RoleResPath = "role/";
	/// <summary>
	/// Seconds of FangFei effect and of its cooldown; StartFangfei sets both and LogicTick counts
	/// them down by the tick time.
	/// </summary>
	public const float Const_FangFeiTime = 5f;
	public const float Const_FangFeiCoolTime = 30f;
	
    public bs.battle.msg.PlayerInfo	Info;

    protected long	mId;
	protected float	mRadius;

	public IntRect	HomeRect;

	protected RoleSkin RoleSkin;

	protected RectTransform RoleSkinRectTransform;
	public GameObject InfoBoard;
	public HomeSkin HomeArea { get; set; }
	public BorderImage BorderArea { get; set; }
	
	/// <summary>
	/// Distance walked since the last footprint. The value -1 marks "on team ground", so the first
	/// tick off that ground starts a fresh tail and resets this to 0.
	/// </summary>
	float mStepDistance;
	PlayerPath mPath;
	MapCell mOldCell;
	bool quandi = false; //是否圈地
	public int TeamId { get; private set; }
    public string Name { get { return Info.name; } }
    public float RemainFangfeiTime { get { return mRemainFangfeiTime; } }

    public int Rank { get; set; }
	public int HomeCellNum { get; set; }
	public int LastKillNum { get; private set; }
	public int LastHomeCellNum { get; private set; }
    public int KillNum { get; set; }
    public int LifeNum { get; private set; }
	public int LifeMax { get; private set; }
	public bool Dead { get; set; }
	public int GamingTime { get; set; }
	public int RewardCoinNum { get; set; }
	
	/// <summary>
	/// Both count down in LogicTick only while alive, because LogicTick returns early when Dead.
	/// </summary>
	float mRemainFangfeiTime = 0;
	float mFangfeiCoolTime = 0;
	public float FangfeiCoolTime { get { return mFangfeiCoolTime; } }
	/// <summary>
	/// Stride and extent, in cells, of the blocks AddStar tests for a star.
	/// </summary>
	readonly int _addStarRadius = 7;
	/// <summary>
	/// Scratch list that CanUseForStar refills with this player's cells in the block just tested;
	/// AddStar reads it right after a true result.
	/// </summary>
	readonly List<MapCell> _myHomeCell = new List<MapCell> ();
	/// <summary>
	/// Set when Die hands the colour index back (robots only), so Birth allocates a new one and
	/// Reset does not return it a second time.
	/// </summary>
	bool _colorReturned = false;

	public Player (bs.battle.msg.PlayerInfo info)
	{
		SetInfo (info);
	}

	protected Player ()
	{
	}

	public  int SpeakId;

	public Color SelfColor { get; private set; }

	public int SelfIndex { get; private set; }

	/// <summary>
	/// Dead starts true, so skins that finish loading stay hidden until Birth runs. LastHomeCellNum
	/// starts at 9, the size of the 3×3 block Birth assigns.
	/// </summary>
	protected void SetInfo (bs.battle.msg.PlayerInfo info)
	{
		this.Info = info;
		this.mId = info.roleId;
		mRadius = PlayerRadius;

		LifeNum = LifeMax = 1;
		// The colour index drives every skin's SetSide and the particle render-order offset; it
		// goes back to Battle in Die (robots) or Reset.
		SelfIndex = Battle.Ins.AllocOneColor ();
		SelfColor = (Color)Battle.Ins.GetColor (SelfIndex);
		mPath = new PlayerPath (this, info.roleId == Battle.Ins.SelfPlayerId);
		Dead = true;

		LastHomeCellNum = 9;
		TeamId = -1;

		// Only the local player owns a BorderImage; AddHomeCell and RemoveHomeCell draw teammates'
		// cells into it as well.
		if (mId == Battle.Ins.SelfPlayerId) {
			GameObject tmpGo = new GameObject ("border_" + mId);
			var rectTransform = tmpGo.AddComponent<RectTransform> ();
			rectTransform.SetParent (WorldData.Ins.SelfLingdiRoot, false);
			rectTransform.pivot = Vector2.zero;
			rectTransform.anchorMax =  rectTransform.anchorMin = Vector2.zero;
			rectTransform.anchoredPosition = Vector2.zero;
			rectTransform.localScale = Vector3.one;
			BorderArea = tmpGo.AddComponent<BorderImage> ();
			BorderArea.color = SkinConsts.BorderColors [SelfIndex];
			// First sibling places the border beneath the local home area, which SetHomeSkin moves
			// to last sibling, so the area draws over it.
			rectTransform.SetAsFirstSibling ();
			tmpGo.SetActive (true);
		}

		// An unknown role skin falls back to the default skin for this colour index; the load is
		// skipped only if that also has no config.
		cfg.RoleResCfg roleCfg = cfg.RoleResCfg.Get (info.roleskin);
		if (roleCfg == null) {
			roleCfg = cfg.RoleResCfg.Get (SkinConsts.DefaultRoleSkin [SelfIndex]);
		}
		if (roleCfg != null) {
			ResMgr.Ins.CreateFromAB (RoleResPath + roleCfg.path + ".ab", null, SetRoleSkin);
		}

		var homeSkinCfg = cfg.RoleResCfg.Get (info.homeskin);
		// With no configured home skin, a local SpriteHomeSkin object is built and passed through
		// the same SetHomeSkin path that the asset callback uses.
		if (homeSkinCfg == null) {
			GameObject tmpGo = new GameObject ("area_" + mId);
			var rectTransform = tmpGo.AddComponent<RectTransform> ();
			var homeSkin = tmpGo.AddComponent<SpriteHomeSkin> ();
			homeSkin.CanChangeColor = true;
			SetHomeSkin (tmpGo);
		} else {
			ResMgr.Ins.CreateFromAB ("other/" + homeSkinCfg.path + ".ab", null, SetHomeSkin);
		}

		int vision = GameConst.GetVision (info.photoSerial);
		// The map slot index is looked up before the download starts. The callback caches the
		// texture by player id, and it swaps the minimap photo only if a slot was found (index not
		// -1).
		if (vision > 0 && SetCanUsePhoto ()) {
			int index = Battle.Ins.Map.FindIndexChangePhoto (mId);
			ResMgr.Ins.GetTextureFromServer (mId, info.photoSerial, delegate(Texture2D o) {
				Texture tex = o;
				Battle.Ins.PhotoCacheDic.Add (mId, tex);
				if (index != -1) {
					Battle.Ins.Map.PhotoIndex2PhotoInfo [index].ChangePhoto (tex, mId);
				}
			});
		}
		// Photo roots are shared, so a player whose settings deny photos hides them for everyone.
		if (!SetCanUsePhoto ()) {
			WorldData.Ins.SelfPhotoRoot.gameObject.SetActive (false);
			WorldData.Ins.PhotoRoot.gameObject.SetActive (false);
		}
	}

	public void SetTeamId (int teamId)
	{
		TeamId = teamId;
	}

	/// <summary>
	/// 设置是否启用照片相关的功能
	/// </summary>
	public bool SetCanUsePhoto ()
	{
		if (PlayerPrefsData.PhotoOpencondition == PlayerPrefsData.OpenCondition.Photo_open_all) {
			return true;
		} else if (PlayerPrefsData.PhotoOpencondition == PlayerPrefsData.OpenCondition.Photo_close) {
			return false;
		} else if (PlayerPrefsData.PhotoOpencondition == PlayerPrefsData.OpenCondition.Photo_open_only_wifi) {
			if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork) {
				return true;
			} else {
				return false;
			}
		}
		return false;
	}

	/// <summary>
	/// Asset-load callback for the role skin. It parents the skin under PlayerRoot at the current
	/// logical position and plays the birth animation. It then gives particles a render-order
	/// offset of SelfIndex*100 (index 3 gives 300), so each player's effects sort in their own
	/// band.
	/// </summary>
	private void SetRoleSkin (Object o)
	{
		GameObject go = o as GameObject; 
		go.name = Name;
		this.RoleSkin = go.GetComponent<RoleSkin> ();
		RoleSkinRectTransform = go.GetComponent<RectTransform> ();
		if (RoleSkinRectTransform == null) {
			Debug.LogError (go.name + "RoleSkinRectTransform is null");
		} else {
			RoleSkinRectTransform.SetParent (WorldData.Ins.PlayerRoot, false);
			RoleSkinRectTransform.localScale = Vector3.one;
			RoleSkinRectTransform.anchoredPosition = mPos;
			BirthAnim ();
		}

		var renderQueueFixer = go.GetComponent<RenderQueueFixerInUIForParticle> ();
		if (renderQueueFixer == null) {
			Debug.LogError (o.name + "RenderQueueFixerInUIForParticle is null");
		} else {
			renderQueueFixer.extraOrder = SelfIndex * 100;
			renderQueueFixer.StartSetting ();
		}

		SetInfoBoard ();

		

		if (this.RoleSkin != null) {
			

			this.RoleSkin.SetSide (SelfIndex);

			InitSpeedUpEffect ();

			InitFangfeiEffect ();

			//添加在皮肤前就过去的点
			if (mLostTrailPoints.Count > 0) {
				this.RoleSkin.StartDrawTail ();
				for (int i = 0, imax = mLostTrailPoints.Count; i < imax; i++) {
					this.RoleSkin.AppendTrail (mLostTrailPoints [i]);
				}
				mLostTrailPoints.Clear ();
			}

			
		}
		// The tail effect is requested only after the skin is in place, because SetTrailEffect
		// parents it under RoleSkin.Tail.
		cfg.RoleResCfg tailCfg = cfg.RoleResCfg.Get (Info.tailEffect);
		if (tailCfg != null) {
			ResMgr.Ins.CreateFromAB ("effect/" + tailCfg.path + ".ab", null, SetTrailEffect);
		}
		// BirthAnim above activates the skin, so a player still dead when the asset arrives is
		// hidden again here.
		if (Dead) {
			this.RoleSkin.gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// Null until the fangfei asset finishes loading, which is why LogicTick tests it before
	/// toggling.
	/// </summary>
	GameObject _fangFeiEffect = null;
	float _stencil;
	float _lasteffectAngle;
	/// <summary>
	/// Loads the speed-up effect inactive under the skin; SpeedUp activates it and SpeedUpStop
	/// deactivates it.
	/// </summary>
	private void InitSpeedUpEffect ()
	{
		ResMgr.Ins.CreateFromAB ("effect/jiasu_03.ab", null, delegate(GameObject effectGo) {

			Transform effectTransform = effectGo.transform as Transform;
			effectTransform.SetParent (RoleSkinRectTransform, false);
			effectTransform.localPosition = Vector3.zero;
			effectTransform.localScale = Vector3.one;
			effectGo.gameObject.SetActive (false);

			var renderQueueFixer = effectGo.GetComponent<RenderQueueFixerInUIForParticle> ();
			if (renderQueueFixer != null) {
				renderQueueFixer.extraOrder = SelfIndex * 100;
				renderQueueFixer.StartSetting ();
			}
			
			if (RoleSkin != null) {
				RoleSkin.SpeedUpEffect = effectGo;
			}

		});
	}

	/// <summary>
	/// Loads the fangfei effect inactive; LogicTick later shows it while time remains and hides it
	/// once the player is on foreign ground with no time left.
	/// </summary>
	private void InitFangfeiEffect ()
	{
		ResMgr.Ins.CreateFromAB ("effect/fangfei_02.ab", null, delegate(GameObject effectGo) {

			Transform effectTransform = effectGo.transform as Transform;
			effectTransform.SetParent (RoleSkinRectTransform, false);
			effectTransform.localPosition = Vector3.zero;
			effectTransform.localScale = Vector3.one;
			effectGo.gameObject.SetActive (false);

			var renderQueueFixer = effectGo.GetComponent<RenderQueueFixerInUIForParticle> ();
			if (renderQueueFixer != null) {
				renderQueueFixer.extraOrder = SelfIndex * 100;
				renderQueueFixer.StartSetting ();
			}
			
			_fangFeiEffect = effectGo;

		});
	}

	/// <summary>
	/// Parents the loaded tail effect under the skin's tail at unit scale and starts its
	/// render-queue setting.
	/// </summary>
	private void SetTrailEffect (Object o)
	{
		GameObject go = o as GameObject;
		go.transform.SetParent (RoleSkin.Tail.transform, false);
		go.transform.localScale = Vector3.one;
		go.transform.localPosition = Vector3.zero;
		go.GetComponent<RenderQueueFixerInUIForParticle> ().StartSetting ();
	}

	/// <summary>
	/// The local player's area goes under SelfLingdiRoot as last sibling, and other players' areas
	/// go under LingdiRoot. If the player is already alive when the skin arrives, the loop redraws
	/// the shown cells it already owns inside HomeRect.
	/// </summary>
	private void SetHomeSkin (Object o)
	{
		GameObject go = o as GameObject;
		go.name = "area_" + mId;
		var rectTransform = go.GetComponent<RectTransform> ();
		
		if (mId == Battle.Ins.SelfPlayerId) {
			rectTransform.SetParent (WorldData.Ins.SelfLingdiRoot, false);
			rectTransform.SetAsLastSibling ();
		} else {
			rectTransform.SetParent (WorldData.Ins.LingdiRoot, false);
		}
		rectTransform.pivot = Vector2.zero;
		rectTransform.anchorMax =  rectTransform.anchorMin = Vector2.zero;
		rectTransform.anchoredPosition = Vector2.zero;
		rectTransform.localScale = Vector3.one;
		HomeArea = go.GetComponent<HomeSkin> ();

		HomeArea.SetSide (SelfIndex);
		var renderQueueFixer = go.GetComponent<RenderQueueFixerInUIForParticle> ();
		if (renderQueueFixer != null) {
			renderQueueFixer.StartSetting ();
		}
		
		
		if (Dead) {
			HomeArea.gameObject.SetActive (false);
		} else {
			for (int row = HomeRect.Bottom; row <= HomeRect.Top; row++) {
				for (int col = HomeRect.Left; col <= HomeRect.Right; col++) {
					MapCell cell = Battle.Ins.Map.GetCell (row, col);
					if (cell.OwnerId == mId && cell.IsShow) {
						AddHomeCell (cell);
					}
				}
			}
		}
	}

	/// <summary>
	/// Needs both InfoBoard and RoleSkin; SetRoleSkin calls it, so a board assigned earlier is
	/// attached once the skin loads.
	/// </summary>
	public void SetInfoBoard ()
	{
		if (InfoBoard != null && RoleSkin != null) {
			RectTransform rectTransform = InfoBoard.GetComponent<RectTransform> ();
			InfoBoard.transform.SetParent (RoleSkin.InfoBoard.transform, false);
			rectTransform.anchoredPosition = Vector3.zero;
		}
	}

	public PlayerPath Path {
		get { return mPath; }
	}

	public long Id {
		get { return mId; }
	}

	public float Radius {
		get { return mRadius; }
	}

	/// <summary>
	/// A position outside [0, 2760) on either axis costs a life through OnOutMap instead of moving.
	/// Otherwise the clamped 3×3 neighbourhood is checked for collisions. For a cell at column 0,
	/// left clamps to 0 and only columns 0–1 are scanned.
	/// </summary>
	public override void SetPos (Vector2 pos)
	{
		if (pos.x < 0 || pos.x >= 2760f || pos.y < 0 || pos.y >= 2760f) {
			OnOutMap ();
		} else {
			base.SetPos (pos);
			int left = mCell.Col - 1;
			if (left < 0) {
				left = 0;
			}
			int right = mCell.Col + 1;
			if (right >= 60) {
				right = 59;
			}
			int bottom = mCell.Row - 1;
			if (bottom < 0) {
				bottom = 0;
			}
			int top = mCell.Row + 1;
			if (top >= 60) {
				top = 59;
			}
			for (int row = bottom; row <= top; row++) {
				for (int col = left; col <= right; col++) {
					MapCell cell = Battle.Ins.Map.GetCell (row, col);
					cell.CheckThenHandleCollision (this);
				}
			}
		}
	}


	public override void SetTargetVelocity (float angle)
	{
		base.SetTargetVelocity (angle);
		OnMoveDirectionChanged (angle);
	}

	/// <summary>
	/// Rotates the active speed-up effect to mTargetAngle rather than the argument. The values 90
	/// and 270 are swapped; every other angle is used unchanged.
	/// </summary>
	public void OnMoveDirectionChanged (float angle)
	{
		if (RoleSkin != null && RoleSkin.SpeedUpEffect != null && RoleSkin.SpeedUpEffect.activeSelf) {
			float day = mTargetAngle;
			if (mTargetAngle == 90) {
				day = 270;
			}
			if (mTargetAngle == 270) {
				day = 90;
			}

			RoleSkin.SpeedUpEffect.transform.localEulerAngles = new Vector3 (0, 0, day);
		}
	}
	
	/// <summary>
	/// Ignored during cooldown. Because the 30 s cooldown starts together with the 5 s effect, the
	/// next use is possible 25 s after the effect ends.
	/// </summary>
	public void StartFangfei ()
	{
		if (mFangfeiCoolTime > 0)
			return;
		if (mId == Battle.Ins.SelfPlayerId) {
			AudioManager.Ins.Play2D ("fly");
		}
		mFangfeiCoolTime = Const_FangFeiCoolTime; //30秒免疫时间
		mRemainFangfeiTime = Const_FangFeiTime; //5秒防御的时间
	}

	/// <summary>
	/// Off team ground with no fangfei time, the player extends its tail and lays a footprint each
	/// time mStepDistance reaches mRadius. With radius 20 and 12 units per tick, the second tick
	/// reaches 24, adds a footprint and resets to 0, dropping the extra 4. On team ground, or while
	/// fangfei runs, any pending path is occupied and FillHome claims the enclosed cells.
	/// </summary>
	protected override void LogicTick (float time, bool isRebuid)
	{
		if (Dead) {
			return;
		}
		Vector2 oldPos = mPos;
		base.LogicTick (time, isRebuid);
		if (!Dead) {
			if (mRemainFangfeiTime <= 0 && !IsTeamMember (mCell.OwnerId)) {
				if (_fangFeiEffect) {
					if (_fangFeiEffect.activeSelf) {
						_fangFeiEffect.SetActive (false);
					}
				}
				if (mStepDistance < 0) {
					mStepDistance = 0;
					quandi = true;
					if (this.RoleSkin != null) {
						this.RoleSkin.StartDrawTail ();
					}
				}
				if (this.RoleSkin != null) {
					this.RoleSkin.AppendTrail (mPos);
				} else {
					mLostTrailPoints.Add (mPos);
				}

				mStepDistance += Vector2.Distance (oldPos, mPos);
				if (mStepDistance >= mRadius) {
					mStepDistance = 0;
					mPath.AddFootprint (mPos);
				}
			} else {
				// Returning to team ground (or fangfei) ends the tail; the -1 makes the next
				// excursion restart drawing.
				mStepDistance = -1;
				quandi = false;
				if (this.RoleSkin != null) {
					this.RoleSkin.ClearTail ();
				} else {
					mLostTrailPoints.Clear ();
				}
				if (!mPath.IsEmpty) {
					mPath.OccupyAndClearPath ();
					FillHome ();
				}
			}

			// Reports the change as a delta for the local player only; going from 9 to 15 cells
			// sends +6.
			if (LastHomeCellNum != HomeCellNum) {
				int changeHomeCellNum = HomeCellNum - LastHomeCellNum;
				LastHomeCellNum = HomeCellNum;
				if (mId == Battle.Ins.SelfPlayerId) {
					Battle.Ins.AddEvent (delegate {
						Utils.TriggerEvent (BattleEvent.onChangeHomeCellNum, changeHomeCellNum);
					});
				}
			}
		}

		// The effect is shown before the decrement, so the tick that brings the time to zero or
		// below still shows it; the next tick on foreign ground hides it.
		if (mRemainFangfeiTime > 0) {
			if (_fangFeiEffect) {
				if (!_fangFeiEffect.activeSelf) {
					_fangFeiEffect.SetActive (true);
				}
			}
			mRemainFangfeiTime -= time;
		}
		if (mFangfeiCoolTime > 0) {
			mFangfeiCoolTime -= time;
		}
	}

	/// <summary>
	/// Copies the interpolated view position onto the skin once the base tick has updated it.
	/// </summary>
	protected override void GameTick (float time, bool isRebuilding)
	{
		if (Dead) {
			return;
		}
		base.GameTick (time, isRebuilding);

		if (this.RoleSkin != null) {
			this.RoleSkinRectTransform.anchoredPosition = ViewPos;
		}
	}

	/// <summary>
	/// Falling off the map costs a life with no killer (-1) and no both-dead flag.
	/// </summary>
	protected virtual void OnOutMap ()
	{
		ReduceLifeNum (-1, false);
	}

	/// <summary>
	/// The same id is always a member. A team of -1 or an owner id of -1 is never a member.
	/// Otherwise the other player is looked up in Battle, and a failed lookup counts as not a
	/// member.
	/// </summary>
	public bool IsTeamMember (long otherId)
	{
		if (mId == otherId) {
			return true;
		}
		if (TeamId == -1 || otherId == -1) {
			return false;
		}
		Player other = Battle.Ins.GetPlayer (otherId);
		if (other == null) {
			return false;
		}
		return other.TeamId == TeamId;
	}

	/// <summary>
	/// Overload without a lookup; unlike the id version, it does not special-case -1 on the other
	/// player's team.
	/// </summary>
	public bool IsTeamMember (Player other)
	{
		if (other.Id == mId) {
			return true;
		}
		if (TeamId == -1) {
			return false;
		}
		return other.TeamId == TeamId;
	}

	//检查与玩家是否有碰撞，碰撞返回true，并且处理碰撞
	public override bool CheckThenHandleCollision (MapCell cell, Player player)
	{
		long otherPlayerId = player.Id;
		//同一玩家不及检查
		if (player.IsTeamMember (mId)) {
			return false;
		}
		Vector2 otherPlayerPos = player.GetPos ();
		float otherPlayerRadius = player.Radius;
		float dis2 = (otherPlayerPos - mPos).sqrMagnitude;
		float sum = otherPlayerRadius + mRadius;
		if (dis2 <= sum * sum) {
			//若碰撞触发相关玩家减小生命值
			Player playerA = this;
			Player playerB = Battle.Ins.GetAlivePlayer (otherPlayerId);
			bool aOnSelfCell = playerA.IsOnSelfCell ();
			bool bOnSelfCell = playerB.IsOnSelfCell ();
			bool aBothDead = (!aOnSelfCell && playerA.LifeNum <= 1);
			bool bBothDead = (!bOnSelfCell && playerB.LifeNum <= 1);
			if (!aOnSelfCell) {
				playerA.ReduceLifeNum (otherPlayerId, aBothDead && bBothDead);
			}
			if (!bOnSelfCell) {
				playerB.ReduceLifeNum (mId, aBothDead && bBothDead);
			}

			if (playerA.Dead) {
				playerB.AddKillNum ();
			}
			if (playerB.Dead) {
				playerA.AddKillNum ();
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// mOldCell is set only on the first cell entered; afterwards OnRemoveFromCell keeps it
	/// current.
	/// </summary>
	public override void OnAddToCell (MapCell cell)
	{
		base.OnAddToCell (cell);
		if (mOldCell == null)
			mOldCell = cell;
		if (RoleSkin != null) {
			if (cell.IsShow) {
				RoleSkin.gameObject.SetActive (true);
			}
		}
	}

	/// <summary>
	/// While drawing a tail off team ground, every cell left behind becomes a step cell of the path
	/// that will later be occupied.
	/// </summary>
	public override void OnRemoveFromCell (MapCell cell)
	{
		base.OnRemoveFromCell (cell);
		mOldCell = cell;
		if (!IsTeamMember (cell.OwnerId) && quandi) {
			mPath.AddStepCell (cell);
		}
		if (RoleSkin != null) {
			if (!cell.IsShow) {
				RoleSkin.gameObject.SetActive (false);
			}
		}
	}

	public bool IsOnSelfCell ()
	{
		return IsTeamMember (mCell.OwnerId);
	}

	/// <summary>
	/// Applies a signed change and never lets the count drop below zero.
	/// </summary>
	public void ChangeHomeCellNum (int change)
	{
		HomeCellNum += change;
		if (HomeCellNum <= 0) {
			HomeCellNum = 0;
		}
	}

	/// <summary>
	/// A dead player gets no credit. While LifeNum is below LifeMax, each even KillNum (the 2nd,
	/// 4th, …) queues onLifeNumChanged; the local player also gets the new kill count.
	/// </summary>
	public void AddKillNum ()
	{
		if (Dead) {
			return;
		}
		KillNum++;
		if (LifeNum < LifeMax) {
			if (KillNum % 2 == 0) {
				Battle.Ins.AddEvent (delegate {
					TriggerEvent (BattleEvent.onLifeNumChanged, this);
				});
			}
		}

		if (mId == Battle.Ins.SelfPlayerId) {
			Battle.Ins.AddEvent (delegate {
				Utils.TriggerEvent (BattleEvent.onKillNumChanged, KillNum);
			});
		}
	}

	// 根据占地大小改变 生命值上限
	private void UpdateLifeMax ()
	{
		int lastLifeMax = LifeMax;
		// LifeMax 是从 1 开始的
		if (HomeCellNum >= cfg.Consts.AddLifeMaxHomeAreaThreshold2) {
			LifeMax = 3;
		} else if (HomeCellNum >= cfg.Consts.AddLifeMaxHomeAreaThreshold1) {
			LifeMax = 2;		
		} else {
			LifeMax = 1;
		}

		if (LifeMax != lastLifeMax) {
			Battle.Ins.AddEvent (delegate {
				TriggerEvent (BattleEvent.onLifeMaxChanged, this);
			});
			if (LifeNum > LifeMax) {
				LifeNum = LifeMax;
				Battle.Ins.AddEvent (delegate {
					TriggerEvent (BattleEvent.onLifeNumChanged, this);
				});
			}
		}
	}

	// 出生
	public virtual void Birth ()
	{
		if (!Dead)
			return;
		Battle.Ins.RemoveDeadPlayer (mId);
		Battle.Ins.AddPlayer (mId, this);
		if (_colorReturned) {
			_colorReturned = false;
			ChangeIndex (Battle.Ins.AllocOneColor ());
			SelfColor = (Color)Battle.Ins.GetColor (SelfIndex);
		}
		LifeNum = LifeMax = 1;
		KillNum = 0;
		HomeCellNum = 0;

		MapCell randCell = Battle.Ins.Map.RandBirthCell ();
		int row = randCell.Row;
		int col = randCell.Col;

		int left = col - 1;
		int right = col + 1;
		int bottom = row - 1;
		int top = row + 1;

		for (int row1 = bottom; row1 <= top; row1++) {
			for (int col1 = left; col1 <= right; col1++) {
				Battle.Ins.Map.SetCellOwner (row1, col1, mId);
			}
		}

		if (TeamId == -1) {
			HomeRect.Set (left, right, bottom, top);
		} else {
			HomeRect.Set (0, 59, 0, 59);
		}

		Vector2 pos = randCell.GetCenterPos ();
		SetPos (pos);
		float angle = MathUtils.GetOrientation (1380f - pos.x, 1380f - pos.y);
		angle = MathUtils.NormalizeAngle (angle);
		InitVelocity ((float)angle);

		Dead = false;
		SetShowHide (true);

		if (mId == Battle.Ins.SelfPlayerId) {
			Battle.Ins.SetCameraFollow (mId);
			AudioManager.Ins.Play2D ("relive");
			Battle.Ins.AddEvent (delegate {
				Utils.TriggerEvent (BattleEvent.onSelfBirth);
			});
		}

		// When watching a battle, the birth of the watched role makes it the followed and "self"
		// player.
		if (Battle.Ins.BattleMode == Battle.Mode.WatchBattle && mId == WatchBattlePanel.nWatchedRoleid) {
			Battle.Ins.SetCameraFollow (mId);
			Battle.Ins.SelfPlayerId = mId;
			Battle.Ins.SelfPlayer = this;
			Battle.Ins.AddEvent (delegate {
				Utils.TriggerEvent (BattleEvent.onSelfBirth);
			});
		}
		Battle.Ins.AddEvent (delegate {
			TriggerEvent (BattleEvent.onLifeMaxChanged, this);
		});
		Battle.Ins.AddEvent (delegate {
			TriggerEvent (BattleEvent.onLifeNumChanged, this);
		});
		//播放动画
		if (this.RoleSkin != null) {
			this.RoleSkin.OnBirth ();
		}
	}
	//减少生命值，并且如果减少成功返回true
	public bool ReduceLifeNum (long killerId, bool bothDead)
	{
		if (LifeNum <= 0) {
			return false;
		}
		--LifeNum;

		// 减少生命值的话，清空buff
		mRemainFangfeiTime = 0;
		RemainSpeedupTime = 0;

		if (LifeNum > 0) {
			if (this.RoleSkin != null) {
				this.RoleSkin.gameObject.SetActive (false);
			}
			mStepDistance = 0;
			quandi = false;
			mLostTrailPoints.Clear ();
			mPath.Clear ();
			if (this.RoleSkin != null) {
				this.RoleSkin.ClearTail ();
			}

			MapCell randCell = RandCellFromHome ();
			Vector2 pos = randCell.GetCenterPos ();
			SetPos (pos);
			float angle = MathUtils.GetOrientation (1380f - pos.x, 1380f - pos.y);
			angle = MathUtils.NormalizeAngle (angle);
			InitVelocity ((float)angle);
			SetShowHide (true);

			Battle.Ins.AddEvent (delegate {
				TriggerEvent (BattleEvent.onLifeNumChanged, this);
			});
			if (killerId != -1) {
				var player = Battle.Ins.GetPlayer (killerId);
				if (player.RoleSkin != null) {
					player.RoleSkin.OnHurtOther (false);
				}
			}
		} else {
			LifeNum = 0;
			Die (killerId, bothDead);
			if (killerId != -1) {
				var player = Battle.Ins.GetPlayer (killerId);
				if (player.RoleSkin != null) {
					player.RoleSkin.OnHurtOther (true);
				}
			}
		}

		return true;
	}


	/// <summary>
	/// 在圈地范围添加星星
	/// </summary>
	private void AddStar ()
	{
		System.Random rand = Battle.Ins.Rand;
		int left = HomeRect.Left;
		int right = HomeRect.Right;
		int bottom = HomeRect.Bottom;
		int top = HomeRect.Top;
		for (int row = left; row <= right; row += _addStarRadius) {
			for (int col = bottom; col <= top; col += _addStarRadius) {
				int homeLeft = row + _addStarRadius;
				if (homeLeft > right) {
					continue;
				}
				int homeTop = col + _addStarRadius;
				if (homeTop > top) {
					continue;
				}
				IntRect homeRect = new IntRect (row, homeLeft, col, homeTop);
				if (!CanUseForStar (homeRect)) {
					continue;
				}

				if (_myHomeCell.Count == 0) {
					continue; // 找不到可用的格子
				}
				int index = (_myHomeCell.Count - 1) / 2;
				MapCell cell = _myHomeCell [index];
				StarCell star = new StarCell ();
				star.Cell = cell;
				cell.AddCellObject (star);
			}
		}
	}

	/// <summary>
	/// 能否在 homeRect 范围内用于创建星星
	/// </summary>
	/// <returns><c>true</c> if this instance can use for star the specified size; otherwise, <c>false</c>.</returns>
	/// <param name="homeRect">home rect.</param>
	private bool CanUseForStar (IntRect homeRect)
	{
		_myHomeCell.Clear ();

		int left = homeRect.Left;
		int right = homeRect.Right;
		int bottom = homeRect.Bottom;
		int top = homeRect.Top;
		int ownerCount = 0;
		for (int col = left; col <= right; col++) {
			for (int row = bottom; row <= top; row++) {
				MapCell cell = Battle.Ins.Map.GetCell (row, col);
				if (cell.HaveStar) {
					return false;
				}

				if (cell.OwnerId == mId) {
					_myHomeCell.Add (cell);
					ownerCount++;
				}
			}
		}

		float percent = (float)ownerCount / (float)((right - left + 1) * (top - bottom + 1));
		if (percent > 0.5f) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// The order matters: AddStar runs before ClearHome because it counts cells still owned by mId.
	/// Last* values are snapshotted before counters reset elsewhere. The camera and self-death
	/// handling wait for the hide animation's callback.
	/// </summary>
	public virtual void Die (long killerId, bool bothDead)
	{
		if (Dead) {
			return;
		}
		Dead = true;
		if (_fangFeiEffect != null) {
			_fangFeiEffect.SetActive (false);
		}
		
		AddStar ();

		mCell.RemoveCellObject (this);
		mCell = null;
		mOldCell = null;

		LifeNum = LifeMax = 0;

		LastHomeCellNum = HomeCellNum;
		LastKillNum = KillNum;

		mPath.Clear ();
		mLostTrailPoints.Clear ();
		if (this.RoleSkin != null) {
			this.RoleSkin.ClearTail ();
		}
		mStepDistance = 0;
		mRemainFangfeiTime = 0;
		RemainSpeedupTime = 0;
		quandi = false;

		ClearHome ();
		// 清掉小地图上玩家说话 图片信息
		Battle.Ins.Map.ResetPlayerPhotoInfo (mId);

		Battle.Ins.RemovePlayer (mId);
		Battle.Ins.AddDeadPlayers (mId, this);

		// 如果是机器人
		if (mId <= 0) {
			Battle.Ins.ReturnOneColor (SelfIndex);
			_colorReturned = true;
		}

		// 会触发战斗事件
		Battle.Ins.AddEvent (delegate {
			Utils.TriggerEvent (BattleEvent.onKill, killerId, mId);
		});

		Battle.Ins.AddEvent (delegate {
			Utils.TriggerEvent (BattleEvent.onDie, mPos);
		});
		// After the hide animation, the camera moves to the killer, or to the nearest alive player
		// when both died or there was no killer.
		SetShowHide (false, delegate() {
			if (mId == Battle.Ins.SelfPlayerId) {
				if (Battle.Ins.BattleMode == Battle.Mode.RobotXianshi && mId == Battle.Ins.SelfPlayerId) {
					Battle.Ins.OnBattleEnd (null);
				} else {
					Battle.Ins.AddEvent (delegate {
						Utils.TriggerEvent (BattleEvent.onSelfDie, killerId);
					});
				}
			}
			if (mId == Battle.Ins.CameraFollowPlayerId) {
				long followId = killerId;
				if (bothDead) {
					followId = -1;
				}
				if (followId == -1) {
					followId = Battle.Ins.FindNearestAlivePlayerId (mPos);
				}
				if (followId != -1) {
					Battle.Ins.SetCameraFollow (followId);
					if (Battle.Ins.BattleMode == Battle.Mode.WatchBattle) {
						Battle.Ins.SelfPlayer = Battle.Ins.GetPlayer (followId);
						Battle.Ins.SelfPlayerId = followId;
					}
				}
			}
		});
		//播放动画
		if (this.RoleSkin != null) {
			this.RoleSkin.OnDie ();
		}
	}

	//HomeArea buttom->top left->right 小格子，（不是Cell格子）
	public void AddHomeCell (MapCell cell, float alpha = 1)
	{
		
		IntVector2 IntVector2 = new IntVector2 (cell.Row, cell.Col);
		if (HomeArea != null) {
			HomeArea.ShowCell (IntVector2);
			HomeArea.SetCellAlpha (IntVector2, alpha);
		}
		
		if (BorderArea != null) {
			BorderArea.AddCell (cell);
		} else if (Battle.Ins.SelfPlayer != null && TeamId != -1 && TeamId == Battle.Ins.SelfPlayer.TeamId) {
			Battle.Ins.SelfPlayer.BorderArea.AddCell (cell);
		}

	}


	public void SetHomeCellAlpha (IntVector2 cell, float alpha)
	{
		if (HomeArea != null) {
			HomeArea.SetCellAlpha (cell, alpha);
		}
	}

	/// <summary>
	/// Mirror of AddHomeCell: hides the area cell and removes it from the same border AddHomeCell
	/// would have used.
	/// </summary>
	public void RemoveHomeCell (MapCell cell)
	{
		if (HomeArea != null) {
			HomeArea.HideCell (new IntVector2 (cell.Row, cell.Col));
		}
		if (BorderArea != null) {
			BorderArea.RemoveCell (cell);
		} else if (Battle.Ins.SelfPlayer != null && TeamId != -1 && TeamId == Battle.Ins.SelfPlayer.TeamId) {
			Battle.Ins.SelfPlayer.BorderArea.RemoveCell (cell);
		}
	}

	/// <summary>
	/// Every cell in HomeRect owned by this player goes to killId, which is -1 (unowned) by
	/// default.
	/// </summary>
	private void ClearHome (long killId = -1)
	{
		for (int row = HomeRect.Bottom; row <= HomeRect.Top; row++) {
			for (int col = HomeRect.Left; col <= HomeRect.Right; col++) {
				MapCell cell = Battle.Ins.Map.GetCell (row, col);
				if (cell.OwnerId != mId) {
					continue;
				}
				cell.SetOwner (killId);
			}
		}
	}

	/// <summary>
	/// Flood fill from HomeRect's edges over non-team cells, marking each cell reached with a fresh
	/// serial number so that earlier marks never need clearing. Cells that are neither team-owned
	/// nor reached are enclosed and get claimed. For example, a foreign cell fully ringed by owned
	/// cells keeps an old serial and is taken.
	/// </summary>
	private void FillHome ()
	{
		BattleMap map = Battle.Ins.Map;
		int serialNum = ++map.SerialNum;

		for (int col = HomeRect.Left; col <= HomeRect.Right; col++) {
			MapCell cell = map.GetCell (HomeRect.Bottom, col);
			if (!IsTeamMember (cell.OwnerId)) {
				cell.SerialNum = serialNum;
				mFillStack.Push (cell);
			}
			cell = Battle.Ins.Map.GetCell (HomeRect.Top, col);
			if (!IsTeamMember (cell.OwnerId)) {
				cell.SerialNum = serialNum;
				mFillStack.Push (cell);
			}
		}
		for (int row = HomeRect.Bottom + 1; row <= HomeRect.Top - 1; row++) {
			MapCell cell = map.GetCell (row, HomeRect.Left);
			if (!IsTeamMember (cell.OwnerId)) {
				cell.SerialNum = serialNum;
				mFillStack.Push (cell);
			}
			cell = Battle.Ins.Map.GetCell (row, HomeRect.Right);
			if (!IsTeamMember (cell.OwnerId)) {
				cell.SerialNum = serialNum;
				mFillStack.Push (cell);
			}
		}
		// Neighbour bounds are strict, so edge cells, which were already seeded, are not pushed
		// again, and the fill never leaves HomeRect.
		while (mFillStack.Count > 0) {
			MapCell cell = mFillStack.Pop ();
			int row = cell.Row;
			int col = cell.Col - 1;
			if (col > HomeRect.Left) {
				MapCell around = map.GetCell (row, col);
				if (around.SerialNum != serialNum && !IsTeamMember (around.OwnerId)) {
					around.SerialNum = serialNum;
					mFillStack.Push (around);
				}
			}
			row = cell.Row;
			col = cell.Col + 1;
			if (col < HomeRect.Right) {
				MapCell around = map.GetCell (row, col);
				if (around.SerialNum != serialNum && !IsTeamMember (around.OwnerId)) {
					around.SerialNum = serialNum;
					mFillStack.Push (around);
				}
			}
			row = cell.Row + 1;
			col = cell.Col;
			if (row < HomeRect.Top) {
				MapCell around = map.GetCell (row, col);
				if (around.SerialNum != serialNum && !IsTeamMember (around.OwnerId)) {
					around.SerialNum = serialNum;
					mFillStack.Push (around);
				}
			}
			row = cell.Row - 1;
			col = cell.Col;
			if (row > HomeRect.Bottom) {
				MapCell around = map.GetCell (row, col);
				if (around.SerialNum != serialNum && !IsTeamMember (around.OwnerId)) {
					around.SerialNum = serialNum;
					mFillStack.Push (around);
				}
			}
		}
		// Final pass: any cell the fill could not reach from outside becomes this player's.
		for (int row = HomeRect.Bottom; row <= HomeRect.Top; row++) {
			for (int col = HomeRect.Left; col <= HomeRect.Right; col++) {
				MapCell cell = map.GetCell (row, col);
				if (IsTeamMember (cell.OwnerId) || cell.SerialNum == serialNum) {
					continue;
				}
				cell.SetOwner (mId);
			}
		}
	}

	/// <summary>
	/// Releases owned cells, returns the colour unless Die already did, destroys every visual
	/// object and unregisters the speaker.
	/// </summary>
	public override void Reset ()
	{
		base.Reset ();
		ClearHome ();
		mPath.Reset ();
		mLostTrailPoints.Clear ();
		HomeCellNum = 0;
		KillNum = 0;
		if (!_colorReturned) {
			Battle.Ins.ReturnOneColor (SelfIndex);
		}
		SelfIndex = 0;
		quandi = false;
		mRemainFangfeiTime = 0;
		if (RoleSkin != null) {
			Object.Destroy (RoleSkin.gameObject);
			RoleSkin = null;
		}
		if (InfoBoard != null) {
			Object.Destroy (InfoBoard.gameObject);
		}
		if (HomeArea != null) {
			Object.Destroy (HomeArea.gameObject);
			HomeArea = null;
		}
		if (BorderArea != null) {
			Object.Destroy (BorderArea.gameObject);
			BorderArea = null;
		}
		if (SpeakId >= 0) {
			Battle.Ins.RemoveSpeaker (SpeakId);
			SpeakId = -1;
		}
	}

	public override void Destroy ()
	{
		base.Destroy ();
		Reset ();
	}

	//出生动画
	private Sequence BirthAnim ()
	{
		this.RoleSkin.gameObject.SetActive (true);
		RoleSkinRectTransform.localScale = Vector3.zero;
		RoleSkinRectTransform.localRotation = Quaternion.identity;
		var sequence = DOTween.Sequence ();

		//新的动画逻辑
		this.RoleSkin.transform.localScale = Vector3.one * 2;
		sequence.Append (this.RoleSkin.transform.DOScale (Vector3.one * 0.8f, 0.2f));
		sequence.Append (this.RoleSkin.transform.DOScale (Vector3.one * 1.3f, 0.15f));
		sequence.Append (this.RoleSkin.transform.DOScale (Vector3.one, 0.1f));
		return sequence;
	}

	/// <summary>
	/// Sets mPauseTime to 0.5 when showing and 1 when hiding. Hiding spins the skin -720° over 0.5
	/// s while shrinking it to 0.2, then deactivates it and fires onCompelte. With no skin, the
	/// callback fires at once. The home area and info board toggle immediately either way.
	/// </summary>
	protected void SetShowHide (bool show, Utils.VoidDelegate onCompelte = null)
	{
		if (show) {
			mPauseTime = 0.5f;
		} else {
			mPauseTime = 1;
		}
		if (RoleSkin != null) {
			if (show) {
				BirthAnim ().OnComplete (delegate {
					Utils.TriggerEvent (onCompelte);
				});
			} else {
				Sequence sequence = DOTween.Sequence ();
				//新的动画逻辑
				sequence.AppendCallback (delegate {
					RoleSkinRectTransform.DOLocalRotate(new Vector3(0, 0, -720), 0.5f, RotateMode.FastBeyond360);//只转两圈，不然Y轴用3D视角小时时方向反
				});
				sequence.Append (this.RoleSkin.transform.DOScale (Vector3.one * 0.2f, 0.5f));
				sequence.AppendCallback (delegate {
					RoleSkin.gameObject.SetActive (false);
				});
				sequence.AppendInterval (0)
				 .OnComplete (delegate {
					Utils.TriggerEvent (onCompelte);
				});
			}

		} else {
			Utils.TriggerEvent (onCompelte);
		}
		if (HomeArea != null) {
			HomeArea.gameObject.SetActive (show);
		}

		if (InfoBoard != null) {
			InfoBoard.gameObject.SetActive (show);
		}
	}

	//从网域中随机抽取玩家网域中的cell
	public MapCell RandCellFromHome ()
	{
		if (HomeCellNum <= 0) {
			return null;
		}
		int randIndex = Battle.Ins.Rand.Next (HomeCellNum);
		for (int row = HomeRect.Bottom; row <= HomeRect.Top; row++) {
			for (int col = HomeRect.Left; col <= HomeRect.Right; col++) {
				MapCell cell = Battle.Ins.Map.GetCell (row, col);
				if (cell.OwnerId != mId) {
					continue;
				}
				if (randIndex == 0) {
					return cell;
				}
				randIndex--;
			}
		}
		return null;
	}

	/// <summary>
	/// 随机网域外cell
	/// </summary>
	/// <returns>The cell out home.</returns>
	public MapCell RandCellOutHome ()
	{
		if (HomeCellNum <= 0) {
			return null;
		}
		int totalCell = (HomeRect.Right - HomeRect.Left) * (HomeRect.Top - HomeRect.Bottom);
		int randIndex = Battle.Ins.Rand.Next (totalCell);
		for (int row = HomeRect.Bottom + rangeCount; row <= HomeRect.Top + rangeCount; row++) {
			for (int col = HomeRect.Left + rangeCount; col <= HomeRect.Right + rangeCount; col++) {
				if (row >= 60) {
					break;
				}
				if (col >= 60) {
					break;
				}
				MapCell cell = Battle.Ins.Map.GetCell (row, col);
				if (row == 60 && col == 60 && cell.OwnerId == mId) {
					break;
				}
				if (cell.OwnerId == mId) {
					continue;
				}
				if (randIndex == 0) {
					return cell;
				}
				randIndex--;
			}
		}
		return null;
	}

	/// <summary>
	/// Offset that RandCellOutHome adds to every edge of HomeRect.
	/// </summary>
	public int rangeCount = 2;

	private void TriggerEvent (BattleEvent.PlayerCallBack callBack, Player p)
	{
		if (callBack != null) {
			callBack.Invoke (p);
		}
	}

	/// <summary>
	/// Re-applies a new colour index to the home area and role skin; SelfColor is not touched here,
	/// so Birth sets it right after calling this.
	/// </summary>
	public void ChangeIndex (int index)
	{
		if (SelfIndex == index) {
			return;
		}
		SelfIndex = index;
		//更改占地和尾巴的颜色
		if (HomeArea != null) {
			HomeArea.SetSide (index);
		}
		if (RoleSkin != null) {
			//更改头像颜色
			RoleSkin.SetSide (index);
		}
		
	}

	/// <summary>
	/// The speed-up sound plays for the local player only when RemainSpeedupTime equals exactly 5;
	/// the effect is shown and rotated with the same 90/270 swap as OnMoveDirectionChanged.
	/// </summary>
	public override void SpeedUp ()
	{
		base.SpeedUp ();
		if (RoleSkin != null && RoleSkin.SpeedUpEffect != null && RemainSpeedupTime > 0) {
			if (mId == Battle.Ins.SelfPlayerId) {
				if (RemainSpeedupTime == 5f) {
					AudioManager.Ins.Play2D ("speedup");
				}
			}

			RoleSkin.SpeedUpEffect.SetActive (true);

			float day = mTargetAngle;
			if (mTargetAngle == 90) {
				day = 270;
			}
			if (mTargetAngle == 270) {
				day = 90;
			}

			RoleSkin.SpeedUpEffect.transform.localEulerAngles = new Vector3 (0, 0, day);
		}
	}
	
	public override void SpeedUpStop ()
	{
		base.SpeedUpStop ();
		if (RoleSkin != null && RoleSkin.SpeedUpEffect != null) {
			RoleSkin.SpeedUpEffect.SetActive (false);
		}
	}

	/// <summary>
	/// Skin visibility follows the visibility of the cell the player stands in.
	/// </summary>
	public override void OnCellShow (MapCell cell)
	{
		base.OnCellShow (cell);
		if (RoleSkin != null) {
			RoleSkin.gameObject.SetActive (true);
		}
	}

	public override void OnCellHide (MapCell cell)
	{
		base.OnCellHide (cell);
		if (RoleSkin != null) {
			RoleSkin.gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// 吃到星星
	/// </summary>
	public void OnEatStar ()
	{
		//画封闭的尾巴
		if (RoleSkin != null) {
			RoleSkin.ClearTail ();
		} else {
			mLostTrailPoints.Clear ();
		}

		if (!mPath.IsEmpty) {
			mPath.AddStepCell (mCell);
			mPath.OccupyAndClearPath ();
			FillHome ();
		}

		mStepDistance = -1;
	}
}

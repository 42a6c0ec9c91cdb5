/*
 * Drives the tutorial on screen: it shows the manager's current line of text, plays its voice
 * clip, and turns each tap into an advance of the manager's step. Taps go through ShowNextText. It
 * calls the manager's click action first, then either shows the updated line or, once the step id
 * passes the step count, closes the panel and opens the main menu. Each step change comes back
 * through OnStepChange, which switches views, rewires tap handlers, pauses or resumes the player
 * and spawns units. The joystick is stopped while the panel shows and re-initialised when it
 * hides.
 */
using UnityEngine;
using UniGif;
using cfg;

public class NewPlayerBootPanel : View
{
	private NewPlayerMgr newPlayerMgr;
	private UniGifImage uniGifImage;

	/// <summary>
	/// Self player cast to NewPlayer, captured at step 3 and again at step 12; every later step
	/// pauses and resumes the player through this field.
	/// </summary>
	private NewPlayer _newPlayer;

	private GameObject btn_canClick;
	private GameObject txt_info;
	private GameObject btn_step2;
	private GameObject m_info;
	private GameObject m_movie;
	private GameObject m_clickEffect;
	private GameObject btn_bg;

	/// <summary>
	/// Local positions for the tap hint: over the text box, and over the movie area for steps 4 and
	/// 10.
	/// </summary>
	Vector2 clickEffectLabelPos = new Vector2(471, -324);
	Vector2 clickEffectMoviePos = new Vector2(291, -211);

	protected override void onInit()
	{
		newPlayerMgr = Singleton<NewPlayerMgr>.Ins;
		// The manager is a singleton that outlives this panel, so this subscription is removed
		// again in onDestroy.
		newPlayerMgr.onStepChange += OnStepChange;

		ClickListener.Get(m_info).onClick = OnClickText;
		ClickListener.Get(btn_bg).onClick = OnClickText;
		ClickListener.Get(btn_step2).onClick = OnClickEnterBattle;

		uniGifImage = m_movie.GetComponent<UniGifImage>();
	}

	protected override void onShow(object param = null, string childView = null)
	{
		// 新手引导剧情
		if (param == null)
		{
			// With no parameter the panel opens on the current step and shows its first line and
			// voice without advancing.
			SetLabelText(txt_info, newPlayerMgr.CurStepFont);

			SingletonMono<AudioManager>.Ins.Play2D(newPlayerMgr.CurStepSound);
			btn_canClick.SetActive(false);
			btn_step2.SetActive(false);
			m_movie.transform.parent.gameObject.SetActive(false);
			m_info.SetActive(true);

			m_clickEffect.SetActive(true);
			m_clickEffect.transform.localPosition = clickEffectLabelPos;
		}
		// 进入战场
		else
		{
			// Any non-null parameter advances at once, as if the text had been tapped.
			OnClickText(null);
		}

		// 新手引导没摇杆
		if (Singleton<Battle>.Ins.Joystick != null)
		{
			// Stopped here and re-initialised in onHide, so the joystick is inactive only while
			// the panel is up.
			Singleton<Battle>.Ins.Joystick.Stop();
		}
	}

	protected override void onHide(string childView = null)
	{
		if (Singleton<Battle>.Ins.Joystick != null)
		{
			Singleton<Battle>.Ins.Joystick.Init();
		}
	}

	protected override void  onDestroy()
	{
		newPlayerMgr.onStepChange -= OnStepChange;
		ClickListener.Get(m_movie).onClick -= OnClickMovie;
	}	

	public override void _SetRenderSort(int RendingSort)
	{
		// The RendingSort argument is not used; the canvas is set to override sorting at a fixed
		// order of 30, and only then is the particle hint's render queue adjusted.
		var canvas = GetComponent<Canvas>();
		if (canvas == null) return;
		canvas.pixelPerfect = true;
		canvas.overrideSorting = true;
		canvas.sortingOrder = 30;

		//UPUI粒子额外设置
		m_clickEffect.GetComponent<RenderQueueFixerInUIForParticle>().StartSetting();
	}
	#region Function Part
	// 播放动画后的点击
	private void OnClickMovie(GameObject go)
	{
		// Advances past the movie step, then routes background taps back to OnClickText and drops
		// the movie's own listener, undoing AddMovieClickListener.
		ShowNextText();
		ClickListener.Get(btn_bg).onClick = OnClickText;
		ClickListener.Get(m_movie).onClick = null;
	}

	// 点击进入战场
	private void OnClickEnterBattle(GameObject go)
	{
		// This is the only way past step 2, whose background tap is cleared. The practice battle
		// starts before the step advances, so step 3 finds a self player to pause.
		Singleton<Battle>.Ins.Start(Battle.Mode.NewPlayerBoot);
		ShowNextText();
	}

	// 点击事件
	private void OnClickText(GameObject go)
	{
		ShowNextText();
	}

	public void ShowNextText()
	{
		// The manager's click action must run first: it moves the line index or the step, firing
		// OnStepChange, and the text and voice below are read only after it. If no click action is
		// subscribed, nothing advances.
		if (newPlayerMgr.onClickText != null)
		{
			newPlayerMgr.onClickText();
		}
        
		// True once the manager's step id has passed the last configured step. The panel then
		// hides, opens MainTwoPanel or MainPanel depending on GameConst.IsCheck, and clears
		// NeedOpenNewPlayerBoot.
		if (newPlayerMgr.CurStepId > newPlayerMgr.AllStepCount)
		{
			Hide();
			if (GameConst.IsCheck)
			{
			    ViewMgr.Ins.ShowView<MainTwoPanel>(null, true);
			}
			else
			{
			    ViewMgr.Ins.ShowView<MainPanel>(null, true);
			}
			PlayerPrefsData.NeedOpenNewPlayerBoot = false;
		}
		else
		{
			// A null line or voice means the step has none; the label then keeps its previous
			// text.
			if (newPlayerMgr.CurStepFont != null)
			{
				SetLabelText(txt_info, newPlayerMgr.CurStepFont);
			}
			if (newPlayerMgr.CurStepSound != null)
			{
				SingletonMono<AudioManager>.Ins.Play2D(newPlayerMgr.CurStepSound);
			}
		}
	}

	// 为电影添加点击监听
	private void AddMovieClickListener()
	{
		// Invoked four seconds after a movie step starts. Until then both taps are cleared, so the
		// clip cannot be skipped early. It also re-shows the tap hint that the movie steps hide.
		ClickListener.Get(btn_bg).onClick = OnClickMovie;
		ClickListener.Get(m_movie).onClick = OnClickMovie;

		m_clickEffect.SetActive(true);
	}

	private void OnStepChange()
	{
		// Runs after NextStep has already loaded the new step's text and voice. Steps 6, 8, 12 and
		// 14 hide the panel and let the player move, so no tap on the panel can advance them.
		switch (newPlayerMgr.CurStepId)
		{
			// 第一步
			case 1:
				m_info.SetActive(true);
				btn_step2.SetActive(false);
				m_movie.transform.parent.gameObject.SetActive(false);

				m_clickEffect.SetActive(true);
				m_clickEffect.transform.localPosition = clickEffectLabelPos;
				Debug.LogError("step1");
				break;

			// 第二步(转到游戏画面中, 打开摇杆, 开始战场)
			case 2:
				m_info.SetActive(false);
				btn_step2.SetActive(true);
				m_movie.transform.parent.gameObject.SetActive(false);

				m_clickEffect.SetActive(true);
				m_clickEffect.transform.localPosition = new Vector2(18, -80);

				// Background taps are cleared, so only btn_step2 can advance this step.
				ClickListener.Get(btn_bg).onClick = null;
				Debug.LogError("step2");
				break;

			// 第三步
			case 3:
				m_info.SetActive(true);
				btn_step2.SetActive(false);
				m_movie.transform.parent.gameObject.SetActive(false);

				m_clickEffect.SetActive(true);
				m_clickEffect.transform.localPosition = clickEffectLabelPos;
				Debug.LogError("step3");

				// 恢复背景监听
				ClickListener.Get(btn_bg).onClick = OnClickText;


				// 暂停玩家操作
				if (Singleton<Battle>.Ins.SelfPlayer != null)
				{
					// Stored because steps 6 to 15 pause and resume the player through _newPlayer.
					_newPlayer = Singleton<Battle>.Ins.SelfPlayer as NewPlayer;
					_newPlayer.SetPause(true);
				}

				break;

			// 第四步
			case 4:
				m_info.SetActive(false);
				btn_step2.SetActive(false);
				m_movie.transform.parent.gameObject.SetActive(true);

				m_clickEffect.SetActive(false);
				m_clickEffect.transform.localPosition = clickEffectMoviePos;

				ClickListener.Get(btn_bg).onClick = null;
				ClickListener.Get(m_movie).onClick = null;
				// Taps are cleared and the first preloaded clip plays; AddMovieClickListener
				// re-enables tapping four seconds later.
				PlayMovie(newPlayerMgr.Gif1Info);
				Invoke("AddMovieClickListener", 4);
				break;

			// 第五步
			case 5:
				m_info.SetActive(true);
				btn_step2.SetActive(false);
				m_movie.transform.parent.gameObject.SetActive(false);

				m_clickEffect.SetActive(true);
				m_clickEffect.transform.localPosition = clickEffectLabelPos;
				Debug.LogError("step5");
				break;

			// 第六步(显示大姐头指向性)
			case 6:
				// Resumes the player and hides the panel, handing control back to the battle.
				_newPlayer.SetPause(false);
				Hide();
				Debug.LogError("step6");
				break;

			// 第七步
			case 7:
				_newPlayer.SetPause(true);
				m_info.SetActive(true);
				btn_step2.SetActive(false);
				m_movie.transform.parent.gameObject.SetActive(false);

				m_clickEffect.SetActive(true);
				m_clickEffect.transform.localPosition = clickEffectLabelPos;
				Debug.LogError("step7");
				break;

			// 第八步(玩家去码头附近)
			case 8:
				_newPlayer.SetPause(false);

				// The move range is changed through a freshly cast reference that is checked for
				// null.
				NewPlayer newPlayer = Singleton<Battle>.Ins.SelfPlayer as NewPlayer;
				if (newPlayer != null)
				{
					newPlayer.ChangeMoveRange(18);
				}

				Debug.LogError("step8");
				Hide();
				break;

			// 第九步(玩家到达码头附近, 指引海盗船的方向)
			case 9:
				_newPlayer.SetPause(true);
				m_info.SetActive(true);
				btn_step2.SetActive(false);
				m_movie.transform.parent.gameObject.SetActive(false);

				m_clickEffect.SetActive(true);
				m_clickEffect.transform.localPosition = clickEffectLabelPos;
				Debug.LogError("step9");
				break;

			// 第十步
			case 10:
				m_info.SetActive(false);
				btn_step2.SetActive(false);
				m_movie.transform.parent.gameObject.SetActive(true);

				m_clickEffect.SetActive(false);
				m_clickEffect.transform.localPosition = clickEffectMoviePos;

				ClickListener.Get(btn_bg).onClick = null;
				ClickListener.Get(m_movie).onClick = null;
				PlayMovie(newPlayerMgr.Gif2Info);
				Invoke("AddMovieClickListener", 4);

				_newPlayer.SetPause(true);
				break;

			// 第十一步(海盗船召唤身边的海盗)
			case 11:
				m_info.SetActive(true);
				btn_step2.SetActive(false);
				m_movie.transform.parent.gameObject.SetActive(false);

				m_clickEffect.SetActive(true);
				m_clickEffect.transform.localPosition = clickEffectLabelPos;
				Debug.LogError("step11");

				_newPlayer.SetPause(true);
				break;

			// 第12步开始战场, 玩家在海边(海盗在海上)
			case 12:
				// The battle is closed and started again, and _newPlayer is re-read, so later
				// pause calls act on the restarted battle's self player.
				Singleton<Battle>.Ins.Close();
				Singleton<Battle>.Ins.Start(Battle.Mode.NewPlayerBoot);

				_newPlayer = Singleton<Battle>.Ins.SelfPlayer as NewPlayer;

				// An extra unit is built from a PlayerInfo with role and skin 2 and a localised
				// name, then placed with BirthAtPos and given a speed and target velocity.
				NewPlayer basePlayer = new NewPlayer(new bs.battle.msg.PlayerInfo() { 
					roleId = 2, 
					roleskin = 2,
					name = Utils.GetString(207),
				});

				basePlayer.BirthAtPos(22, 24, 26, 28);
				basePlayer.SetSpeed(120f);
				basePlayer.SetTargetVelocity(180f);

				_newPlayer.SetPause(false);
				Hide();
				Debug.LogError("step12");
				break;

			// 第13步玩家战场中解说
			case 13:
				m_info.SetActive(true);
				btn_step2.SetActive(false);
				m_movie.transform.parent.gameObject.SetActive(false);

				m_clickEffect.SetActive(true);
				m_clickEffect.transform.localPosition = clickEffectLabelPos;

				_newPlayer.SetPause(true);
				Debug.LogError("step13");
				break;

			// 第14步刷出海盗
			case 14:
				_newPlayer.SetPause(false);

				// This unit uses role and skin 3 and a target velocity of 0, where the step 12
				// unit uses 180.
				NewPlayer pirates = new NewPlayer(new bs.battle.msg.PlayerInfo() { 
					roleId = 3, 
					roleskin = 3,
					name = Utils.GetString(207),
				});
				pirates.BirthAtPos(34, 36, 23, 25);
				pirates.SetSpeed(120f);
				pirates.SetTargetVelocity(0);

				Debug.LogError("step14");
				Hide();
				break;

			// 第15步, 海盗和邪教对抗
			case 15:
				_newPlayer.SetPause(true);
				m_info.SetActive(true);
				btn_step2.SetActive(false);
				m_movie.transform.parent.gameObject.SetActive(false);

				m_clickEffect.SetActive(true);
				m_clickEffect.transform.localPosition = clickEffectLabelPos;
				Debug.LogError("step15");
				break;

			// Step ids without a case leave the panel unchanged.
			default:
				break;
		}
	}

	private void PlayMovie(GifInfo gifInfo)
	{
		// Plays a clip the manager decoded in LoadGif; Gif1Info and Gif2Info are set only once
		// their loads have finished.
		uniGifImage.SetGifFromUrl(gifInfo, true);
	}
	#endregion
	protected override void Awake()
	{
		base.Awake();
		// Child objects come from fixed slots 0 to 6 of GameObjectData, so reordering that list
		// binds the wrong objects. onInit uses these fields, so they must be set before it runs.
		GameObjectData data = base.gameObject.GetComponent<GameObjectData>();

		btn_canClick = data.GameObjects[0].gameObject;
		txt_info = data.GameObjects[1].gameObject;
		btn_step2 = data.GameObjects[2].gameObject;
		m_info = data.GameObjects[3].gameObject;
		m_movie = data.GameObjects[4].gameObject;
		m_clickEffect = data.GameObjects[5].gameObject;
		btn_bg = data.GameObjects[6].gameObject;

		ViewMgr.Ins.addView(this);
	}
}

/*
 * Holds tutorial progress: the current step id, the step's configured text lines and voice clips,
 * and the index of the line being shown. Each panel tap calls onClickText, which moves to the next
 * line. When a step's lists run out it moves to the next step and announces it through
 * onStepChange. Passing the last step ends the tutorial and opens the main menu. Init must run
 * first: it loads step 1, hooks the click action and starts preloading the two tutorial clips.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using cfg;
using UniGif;

/// <summary>
/// 新手引导管理类
/// </summary>
public class NewPlayerMgr : Singleton<NewPlayerMgr>
{
	// 当前步骤配置
    public NewPlayerBootCfg CurStepCfg;
	// 当前步骤内容索引
	public int CurStepFontIndex = 0;
	// 当前步骤语音索引
	public int CurStepSoundIndex = 0;
	// 下一步步骤内容索引
	public int NextStepFontIndex = 0;
	// 下一步步骤语音索引
	public int NextStepSoundIndex = 0;

	// 当前步骤步骤Id
	public int CurStepId = 1;
	// 当前步骤内容
	public string CurStepFont;
	// 当前步骤语音
	public string CurStepSound;
	// 当前步骤内容列表
	public List<string> CurStepFontsList = new List<string>();
	// 当前步骤语音列表
	public List<string> CurStepSoundList = new List<string>();
	// 总步骤数
	public int AllStepCount = 1;

	// 点击动作
	public Action onClickText;
	// 步骤改变后动作
	public Action onStepChange;

	// 动画1信息
	public GifInfo Gif1Info;
	// 动画2信息
	public GifInfo Gif2Info;
	/// <summary>
	/// Raised from the LoadGif callback once both clips have loaded.
	/// </summary>
	public Action GifLoadFinishAction;

	// 初始化方法
	public void Init()
	{
		// 设置步骤配置
		CurStepCfg = NewPlayerBootCfg.Get(CurStepId);

		// 当前步骤的文本列表设置
		CurStepFontsList = CurStepCfg.fonts;

		// 当前步骤的语音列表设置
		CurStepSoundList = CurStepCfg.sounds;

		// 当前步骤的文本设置
		if (CurStepFontsList.Count > 0)
		{
			CurStepFont = CurStepFontsList [0];
		} 
		else 
		{
			CurStepFont = null;
		}

		// 当前步骤的语音设置
		if (CurStepSoundList.Count > 0)
		{
			CurStepSound = CurStepSoundList [0];
		} 
		else 
		{
			CurStepSound = null;
		}

		// Panel taps reach OnClickText only through this subscription, so Init must run before the
		// first tap.
		onClickText += OnClickText;

		// Number of configured steps; a CurStepId above this value means the tutorial is done.
		AllStepCount = NewPlayerBootCfg.GetAllList().Count;

		// The clips are preloaded only when the tutorial or the gameplay description is due to
		// open.
		if (PlayerPrefsData.NeedOpenGamePlayDes || PlayerPrefsData.NeedOpenNewPlayerBoot)
		{
	        Utils.StartConroutine(LoadGif("movie/step4.gif"));
    	    Utils.StartConroutine(LoadGif("movie/step10.gif"));
		}
	}

    private void GifLoadFinish()
    {

    }

	private bool _gif1Finish = false;
	private bool _gif2Finish = false;

	// 当前步骤点击事件
	private void OnClickText()
	{
		CurStepFontIndex++;
		CurStepSoundIndex++;

		if (CheckIsNeedNextStep())
		{
			NextStep();
		}
		else
		{
			if (CurStepFontIndex < CurStepFontsList.Count)
			{
				CurStepFont = CurStepFontsList[CurStepFontIndex];
			} 
			else 
			{
				CurStepFont = null;
			}

			if (CurStepSoundIndex < CurStepSoundList.Count)
			{
				CurStepSound = CurStepSoundList[CurStepSoundIndex];
			} 
			else 
			{
				CurStepSound = null;
			}
		}
	}

	// 检查是否需要进入下一步
	private bool CheckIsNeedNextStep()
	{
		// A step ends only when both indices have run past their lists; an empty list counts as
		// already run out.
		if (CurStepFontIndex >= CurStepFontsList.Count && CurStepSoundIndex >= CurStepSoundList.Count)
		{
			return true;
		}

		return false;
	}

	// 进入下一步
	public void NextStep()
	{
		CurStepId++;
		CurStepFontIndex = 0;
		CurStepSoundIndex = 0;

		// Past the last step the tutorial ends here, and onStepChange is not raised.
		if (CurStepId > AllStepCount)
		{
			NewPlayerFinish();
			return;
		}

		// 设置步骤配置
		CurStepCfg = NewPlayerBootCfg.Get(CurStepId);

		// 当前步骤的文本列表设置
		CurStepFontsList = CurStepCfg.fonts;

		// 当前步骤的语音列表设置
		CurStepSoundList = CurStepCfg.sounds;

		// 当前步骤的文本设置
		if (CurStepFontsList.Count > 0)
		{
			CurStepFont = CurStepFontsList [CurStepFontIndex];
		} 
		else 
		{
			CurStepFont = null;
		}

		// 当前步骤的语音设置
		if (CurStepSoundList.Count > 0)
		{
			CurStepSound = CurStepSoundList [CurStepSoundIndex];
		} 
		else 
		{
			CurStepSound = null;
		}

		if (onStepChange != null)
		{
			onStepChange();
		}
	}

	// 新手引导结束
	private void NewPlayerFinish()
	{
		// Clears the flag, reports the finished task to the SDK, closes the battle and swaps the
		// tutorial panel for the main panel.
		PlayerPrefsData.NeedOpenNewPlayerBoot = false;

        SdkMgr.Ins.OnFinishNewbeeTask();
		Singleton<Battle>.Ins.Close();
        ViewMgr.Ins.HideView<NewPlayerBootPanel>();
        if (GameConst.IsCheck)
        {
            ViewMgr.Ins.ShowView<MainTwoPanel>(null, true);
        }
        else
        {
            ViewMgr.Ins.ShowView<MainPanel>(null, true);
        }
    }

	public IEnumerator LoadGif(string path)
	{
		// The file is fetched from the resource path joined with the hot-update folder name and
		// the relative path.
		string url = GlobalData.ResPath + GameDatabase.Config.hotUpdateName + path;
		using (WWW www = new WWW(url))
		{
			yield return www;

			GifPlayer.LoadGifFromBytes(path, www.bytes, delegate(List<GifTexture> gifTexList, int loopCount, int width, int height) 
			{
					if (gifTexList != null)
					{
						// The path string picks the slot: step4 fills Gif1Info and step10 fills
						// Gif2Info.
						if (path == "movie/step4.gif")
						{
							Gif1Info = new GifInfo();
							Gif1Info.GifTexList = gifTexList;
							Gif1Info.loopCount = loopCount;
							Gif1Info.width = width;
							Gif1Info.height = height;
							_gif1Finish = true;
						}
						if (path == "movie/step10.gif")
						{
							Gif2Info = new GifInfo();
							Gif2Info.GifTexList = gifTexList;
							Gif2Info.loopCount = loopCount;
							Gif2Info.width = width;
							Gif2Info.height = height;
							_gif2Finish = true;
						}	
					}
					else
					{
						Debug.LogError("Gif texture get error.");
					}	

				    // GifLoadFinishAction waits for both clips; a failed decode leaves its flag
				    // false, so the action is not raised.
				    if (_gif1Finish && _gif2Finish)
				    {
					    if (GifLoadFinishAction != null)
					    {
						    GifLoadFinishAction();
					    }
				    }
			});
		}
	}
}

/*
 * Wraps one voice engine for two uses: real-time team rooms, where a confirmed join opens the
 * speaker and possibly the mic, and recorded voice messages, which are recorded to a file,
 * uploaded one at a time, downloaded one at a time once a message key has arrived, and played
 * back. Most public actions first check CanUserVoice or the server flag, so a server ban or the
 * player's setting quietly turns them into no-ops. The engine reports results through the handlers
 * attached in InitVoice, Update calls Poll every frame to let those callbacks arrive, and
 * GVoiceEvent's static delegates pass the outcomes on to game code.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using gcloud_voice;
using System.IO;
using gs.role;

/// <summary>
/// One instance holds the engine handle and all queue state; the upload and download queues each
/// allow one transfer at a time, tracked by bIsUploadVoice and bIsDownloadVoice and moved forward
/// from the completion handlers.
/// </summary>
public class GVoiceMgr : SingletonMono<GVoiceMgr>
{
    /// <summary>
    /// Taken once in the constructor and may be null, which is why most methods test it before use.
    /// </summary>
    readonly IGCloudVoice gvoiceEngine = null;
    
    /// <summary>
    /// Voice starts allowed until the server says otherwise, and the SOpenVoice subscription lets a
    /// later server message switch it off.
    /// </summary>
    private GVoiceMgr()
    {
        gvoiceEngine = GCloudVoice.GetEngine();
        
        bServerAllowUserVoice = true;
        gs.role.msg.SOpenVoice.handler += OnSOpenVoiceHandle;
    }
    // 判断是否禁止语音
    public bool bServerAllowUserVoice { get; set; }

    string strAppId;
    string strAppKey;
    bool bHadInit = false;
    bool bHadEnterRoom = false;
    long nJoinRoomTicks = 0;
    /// <summary>
    /// Window in DateTime ticks of 100 ns within which a successful join also opens the mic:
    /// 5*1000*1000*10 = 50,000,000 ticks, which is five seconds.
    /// </summary>
    const long nOpenMicMaxLength = 5 * 1000 * 1000 * 10;
    /// <summary>
    /// Last mode set on the engine; InitChat compares against it so Messages mode is set only when
    /// it changes, and Poll uses it to decide whether a ban stops polling.
    /// </summary>
    GCloudVoiceMode m_voiceMode;

    // 初始化
    public void onVoiceInit(string appid, string appkey)
    {
        // The id and key are stored before InitVoice runs because InitVoice reads them from these
        // fields for SetAppInfo.
        strAppId = appid;
        strAppKey = appkey;
        InitVoice();
    }

    private void InitVoice()
    {
        // bHadInit makes this body run once, so the handlers are attached only one time, and a
        // later call with a different id or key changes nothing.
        if(gvoiceEngine != null && !bHadInit)
        {
            gvoiceEngine.OnJoinRoomComplete += new IGCloudVoice.JoinRoomCompleteHandler(OnJoinRoomCompleteHandler);
            gvoiceEngine.OnMemberVoice += new IGCloudVoice.MemberVoiceHandler(MemberVoiceHandler);
            gvoiceEngine.OnApplyMessageKeyComplete += new IGCloudVoice.ApplyMessageKeyCompleteHandler(OnApplyMessageKeyCompleteHandler);
            gvoiceEngine.OnUploadReccordFileComplete += new IGCloudVoice.UploadReccordFileCompleteHandler(OnUploadReccordFileCompleteHandler);
            gvoiceEngine.OnDownloadRecordFileComplete += new IGCloudVoice.DownloadRecordFileCompleteHandler(OnDownloadRecordFileCompleteHandler);
            gvoiceEngine.OnPlayRecordFilComplete += new IGCloudVoice.PlayRecordFilCompleteHandler(OnPlayRecordFileCompletehandler);

            gvoiceEngine.SetAppInfo(strAppId, strAppKey, SystemInfo.deviceUniqueIdentifier);
            gvoiceEngine.Init();
            bHadInit = true;
            bHadRecvMsgKey = false;  //every time call Init, the bHadRecvMsgKey must be set to false;

            // Downloads wait until this key request succeeds (see
            // OnApplyMessageKeyCompleteHandler); the timeout is 60000 ms, one minute.
            gvoiceEngine.ApplyMessageKey(60000);
            gvoiceEngine.SetMode(GCloudVoiceMode.Messages);
            m_voiceMode = GCloudVoiceMode.Messages;
        }
    }

    /// <summary>
    /// 允许或禁止语音
    /// </summary>
    /// <param name="msg"></param>
    private void OnSOpenVoiceHandle(gs.role.msg.SOpenVoice msg)
    {
        // A repeated message with the same value is ignored, so listeners only hear real changes.
        if (this.bServerAllowUserVoice == msg.open)
            return;
        this.bServerAllowUserVoice = msg.open;
        // A ban closes mic and speaker at once; lifting it only restores the flag and does not
        // rejoin a room or reopen devices.
        if (!this.bServerAllowUserVoice && this.gvoiceEngine != null)
        {
            this.gvoiceEngine.CloseMic();
            this.gvoiceEngine.CloseSpeaker();
        }

        if(GVoiceEvent.onCanUserVoice != null)
        {
            GVoiceEvent.onCanUserVoice(this.bServerAllowUserVoice);
        }
    }

    private bool bHadRecvMsgKey = false;

    // 是否允许语音
    public bool CanUserVoice()
    {
        // Checks in order: engine present, no server ban, player setting not closed; with the
        // Wi-Fi-only setting voice is allowed only when Unity reports
        // ReachableViaLocalAreaNetwork, so mobile data returns false.
        if (gvoiceEngine == null || this.bServerAllowUserVoice == false)
            return false;

        if (PlayerPrefsData.VoiceOpencondition == PlayerPrefsData.OpenCondition.Voice_close)  // 设置在游戏中关闭, 表示关闭
            return false;
        if (PlayerPrefsData.VoiceOpencondition == PlayerPrefsData.OpenCondition.Voice_open_only_wifi)
        {
            if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
                return true;
            else
                return false;
        }

        return true;
    }

    // 开始语音，监听语音消息，并听他人说话
    public void JoinVoiceRoom(string roomName)
    {
        // Joins for listening: nJoinRoomTicks is reset to 0 below, so when the join completes the
        // elapsed ticks far exceed nOpenMicMaxLength and only the speaker is opened.
        if (!CanUserVoice())
            return;

        // bHadEnterRoom is set only by the join-success handler, so a call made while a join is
        // still pending sends another JoinTeamRoom.
        if (bHadEnterRoom)
        {
            return;
        }
        m_voiceMode = GCloudVoiceMode.RealTime;
        InitVoice();
        gvoiceEngine.SetMode(GCloudVoiceMode.RealTime);
        // A nonzero return means the request was not accepted; the room counts as entered only
        // when OnJoinRoomCompleteHandler later reports success.
        int ret = gvoiceEngine.JoinTeamRoom(roomName, 10000);
        if(ret != 0)
        {
            Debug.LogError("[gvoice]JoinVoiceRoom enter room error:" + ret);
        }
        nJoinRoomTicks = 0;
    }

    //开始讲话
    public void StartSpeak(string roomName)
    {
        // If the room is already joined the mic opens now; otherwise it joins and stamps the
        // current time, so the join handler opens the mic only if success comes within five
        // seconds, e.g. success after 3 s opens the mic, after 7 s only the speaker.
        if (!CanUserVoice())
            return;

        if (bHadEnterRoom)
        {
            if (m_voiceMode != GCloudVoiceMode.RealTime)
            {
                m_voiceMode = GCloudVoiceMode.RealTime;
                gvoiceEngine.SetMode(GCloudVoiceMode.RealTime);
            }
            gvoiceEngine.OpenMic();
        }
        else
        {
            m_voiceMode = GCloudVoiceMode.RealTime;
            InitVoice();
            gvoiceEngine.SetMode(GCloudVoiceMode.RealTime);

            int ret = gvoiceEngine.JoinTeamRoom(roomName, 10000);
            if (ret != 0)
            {
                Debug.LogError("[gvoice]enter room error:" + ret);
            }
            nJoinRoomTicks = DateTime.Now.Ticks;
        }
    }

    //结束讲话
    public void StopSpeak()
    {
        if (!CanUserVoice())
            return;

        if (gvoiceEngine != null)
        {
            gvoiceEngine.CloseMic();
        }
    }

    //离开语音房间
    public void QuitRoom(string roomName, int msTimeout = 10000)
    {
        // The early return applies only to a banned or Wi-Fi-less player who has not entered a
        // room; otherwise the flag is cleared even with no engine, so the next JoinVoiceRoom or
        // StartSpeak sends a fresh join.
        if (!CanUserVoice() && !bHadEnterRoom)
            return;

        if (gvoiceEngine != null)
        {
            gvoiceEngine.QuitRoom(roomName, msTimeout);
            gvoiceEngine.CloseMic();
            gvoiceEngine.CloseSpeaker();
        }

        bHadEnterRoom = false;
    }


    public void Poll()
    {
        // In real-time mode polling stops while voice is not allowed, so room callbacks wait; in
        // Messages mode it continues so uploads, downloads and playback can finish.
        if(m_voiceMode == GCloudVoiceMode.RealTime && !CanUserVoice() )
            return;

        if(gvoiceEngine != null)
        {
            gvoiceEngine.Poll();
        }
    }
  

    //音量等级
    public int GetMicLevel()
    {
        // Turns the raw level (0 to 65535) into a percentage and then into steps 0 to 4: above 79
        // gives 4, above 59 gives 3, above 39 gives 2, above 9 gives 1; e.g. raw 40000 gives
        // 4000000/65535 = 61, so level 3.
        if (gvoiceEngine == null)
            return 0;

        if (!CanUserVoice())
            return 0;

        int iMicLevel = 0;
        int iPer = (gvoiceEngine.GetMicLevel()) * 100 / 65535;
        if(iPer > 79)
        {
            iMicLevel = 4;
        }else if(iPer > 59)
        {
            iMicLevel = 3;
        }else if(iPer > 39)
        {
            iMicLevel = 2;
        }else if(iPer > 9)
        {
            iMicLevel = 1;
        }

        return iMicLevel;
    }

    // 具体麦克风音量值  0-1
    public float GetMicValue()
    {
        // Unlike GetMicLevel it skips CanUserVoice and returns the raw level divided by 65535, so
        // full scale is 1.0.
        if (gvoiceEngine == null)
            return 0f;
   
        float fMicLeve = gvoiceEngine.GetMicLevel() / 65535f;       
        return fMicLeve;
    }

    //成员正在说话的状态变化
    private void MemberVoiceHandler(int[] members, int count)
    {
        // members holds pairs [id, status] for count members, and the flag stays true only if no
        // member had status 1 or 2. Only the first speaking member is reported; the loop stops
        // there even with no onMemberVoice subscriber, and onNoMemberVoice is then not raised
        // either.
        bool bHadVoice = true;
        for (int i = 0; i < count; i++)
        {
            int iStatus = members[2 * i + 1];
            if(iStatus == 1 || iStatus == 2)
            {
                if(GVoiceEvent.onMemberVoice != null)
                {
                    Debug.Log("[gvoice] onMemberVoice, id:" + members[2 * i]);
                    GVoiceEvent.onMemberVoice(members[2 * i]);
                }
                bHadVoice = false;
                break;
                
            }
        }

        if(bHadVoice == true && GVoiceEvent.onNoMemberVoice != null)
        {
            GVoiceEvent.onNoMemberVoice();
        }
    }

    private void OnJoinRoomCompleteHandler(IGCloudVoice.GCloudVoiceCompleteCode code, string roomName, int memberID)
    {
        // Other codes are ignored here, leaving bHadEnterRoom false.
        if (code == IGCloudVoice.GCloudVoiceCompleteCode.GV_ON_JOINROOM_SUCC)
        {
            Int64 nowTick = DateTime.Now.Ticks;
            if(nowTick - nJoinRoomTicks < nOpenMicMaxLength)
            {
                gvoiceEngine.OpenMic();
            }
            
            gvoiceEngine.OpenSpeaker();
            gvoiceEngine.SetSpeakerVolume(200);
            if (GVoiceEvent.onJoinRoomSuccess != null)
            {
                GVoiceEvent.onJoinRoomSuccess(memberID);
            }

            // Set last, so JoinVoiceRoom and StartSpeak treat the room as entered only after a
            // confirmed join.
            bHadEnterRoom = true;
            Debug.Log("[gvoice] join room success");
        }
    }

    // 获取 文件信息
    public float GetRecordFileParam(string strPath)
    {
        // The engine fills the one-element arrays; only the float is returned, and zero or less,
        // including a value the call leaves untouched, becomes 2.0.
        if (gvoiceEngine == null)
            return 0;

        int[] paramInt = new int[] { 0 };
        float[] paramFloat= new float[] { 0 };
        gvoiceEngine.GetFileParam(strPath, paramInt, paramFloat);
        if(paramFloat[0] <= 0)
        {
            paramFloat[0] = 2.0f;
        }
        return paramFloat[0];
    }

    public void OnApplyMessageKeyCompleteHandler(IGCloudVoice.GCloudVoiceCompleteCode code)
    {
        // Success starts downloads queued by DownloadRecord; any other code asks for a new key
        // with the same timeout, so failures keep retrying until one succeeds.
        if (code == IGCloudVoice.GCloudVoiceCompleteCode.GV_ON_MESSAGE_KEY_APPLIED_SUCC)
        {
            bHadRecvMsgKey = true;
            ToContinueDownload();
        }else
        {
            gvoiceEngine.ApplyMessageKey(60000);

            Debug.LogError("[gvoice] get messagekey code:" + code);
        }
    }
    /// <summary>
    /// Set when a transfer starts and cleared in its completion handler, so at most one upload and
    /// one download run at once.
    /// </summary>
    bool bIsUploadVoice = false;
    bool bIsDownloadVoice = false;

    // 上传完成 
    // *filepath 本地文件路径 
    Dictionary<string, int> listUploadVoice = new Dictionary<string, int>();

    /// <summary>
    /// Takes the path out of listUploadVoice and passes its recorded seconds (0 if it was never
    /// queued, as with ToUploadRecodeFile) to the success event, then starts the next queued upload
    /// whatever the outcome.
    /// </summary>
    public void OnUploadReccordFileCompleteHandler(IGCloudVoice.GCloudVoiceCompleteCode code, string filepath, string fileid)
    {
        bIsUploadVoice = false;
        int iPlayTime = 0;
        if(listUploadVoice.ContainsKey(filepath))
        {
            listUploadVoice.TryGetValue(filepath, out iPlayTime);
            listUploadVoice.Remove(filepath);
        }

        if(code == IGCloudVoice.GCloudVoiceCompleteCode.GV_ON_UPLOAD_RECORD_DONE)
        {
            if (GVoiceEvent.onUpdateVoiceFileSuccess != null)
            {
                GVoiceEvent.onUpdateVoiceFileSuccess(filepath, fileid, iPlayTime);
            }
        }else
        {
            if (GVoiceEvent.onUpdateVoiceFileFail != null)
            {
                GVoiceEvent.onUpdateVoiceFileFail(filepath);
            }

            Debug.LogError("[gvoice] upload file error:" + code);
        }

        ToContinueUpload();
    }

    //下载语音文件
    Dictionary<string, string> listDownloadVoices = new Dictionary<string, string>();   //文件列表
    /// <summary>
    /// The busy flag is cleared before the events are raised, and the next queued download is
    /// started afterwards either way.
    /// </summary>
    public void OnDownloadRecordFileCompleteHandler(IGCloudVoice.GCloudVoiceCompleteCode code, string filepath, string fileid)
    {
        bIsDownloadVoice = false;
        if (code == IGCloudVoice.GCloudVoiceCompleteCode.GV_ON_DOWNLOAD_RECORD_DONE)
        {
            if (GVoiceEvent.onDownloadVoiceFileSuccess != null)
            {
                GVoiceEvent.onDownloadVoiceFileSuccess(filepath, fileid);
            }
        }else
        {
            if(GVoiceEvent.onDownloadVoiceFileFail != null)
            {
                GVoiceEvent.onDownloadVoiceFileFail(filepath, fileid);
            }

            Debug.LogError("[gvoice] download recode file error:" + code);
        }

        ToContinueDownload();
    }

    void ToContinueDownload()
    {
        // Starts the first queued download the engine accepts; rejected entries stay queued for
        // the next call. The Remove inside the foreach is followed at once by break, so the
        // enumerator never advances after the change.
        if (bIsDownloadVoice)
            return;
       
        foreach(KeyValuePair<string, string> pair in listDownloadVoices)
        {
            string fileid = pair.Key;
            string path = pair.Value;
            int uiret = gvoiceEngine.DownloadRecordedFile(fileid, path, 60000);
            if (uiret != 0)
            {
                Debug.Log("[gvoice] DownloadRecord error :" + uiret);
                continue;
            }
            listDownloadVoices.Remove(fileid);
            bIsDownloadVoice = true;
            break;
        }        
        
    }

    void ToContinueUpload()
    {
        // A started entry stays in listUploadVoice until its completion handler takes its seconds
        // out; a start the engine rejects is removed, raises the fail event and moves on to the
        // next path.
        if (bIsUploadVoice || bServerAllowUserVoice == false)
            return;

        foreach (KeyValuePair<string, int> pair in listUploadVoice)
        {
            string path = pair.Key;
            int uiret = gvoiceEngine.UploadRecordedFile(path, 60000);
            if (uiret != 0)
            {
                Debug.Log("[gvoice] start upload " + path + "  error :" + uiret);
                if (GVoiceEvent.onUpdateVoiceFileFail != null)
                {
                    GVoiceEvent.onUpdateVoiceFileFail(path);
                }
                listUploadVoice.Remove(path);
                ToContinueUpload();
                return;
            }

            bIsUploadVoice = true;
            break;
        }
  
    }
    // 播放语音结束后，或播放出错后
    private void OnPlayRecordFileCompletehandler(IGCloudVoice.GCloudVoiceCompleteCode code, string filepath)
    {
        // Raised for both a normal end and an error; the code is only logged.
        Debug.Log("[gvoice] OnPlayRecordFileCompletehandler code:" + code);
        if (GVoiceEvent.onPlayVoiceFileEnd != null)
        {
            GVoiceEvent.onPlayVoiceFileEnd(filepath);
        }
    }

    /// <summary>
    /// 录音 == 消息
    /// </summary>
    void InitChat()
    {
        // Sets Messages mode only when real-time mode was last set, and asks for a message key if
        // none has arrived yet.
        if (gvoiceEngine == null)
            return;

        if (m_voiceMode != GCloudVoiceMode.Messages)
        {
            gvoiceEngine.SetMode(GCloudVoiceMode.Messages);
            m_voiceMode = GCloudVoiceMode.Messages;
        }

        if(bHadRecvMsgKey == false)
        {
            gvoiceEngine.ApplyMessageKey(60000);
        }
        
    }
    DateTime startRecodeTime;
    public void StartRecord(string strSavepath)
    {
        // Checks only the engine and the server flag, not the player setting. The path is kept
        // even if StartRecording fails, and StopRecord and CancelRecord act only while it is
        // non-empty.
        if (gvoiceEngine == null || bServerAllowUserVoice == false )
            return;

        InitChat();
        startRecodeTime = DateTime.Now;
        int ret = gvoiceEngine.StartRecording(strSavepath);
        m_strRecordFileSavePath = strSavepath;
        if(ret != 0 )
        {
            Debug.Log("[gvoice] StartRecord error :" + ret);
        }
    }

    string m_strRecordFileSavePath;
    public void StopRecord()
    {
        if (gvoiceEngine == null || string.IsNullOrEmpty(m_strRecordFileSavePath))
            return;

        int ret = gvoiceEngine.StopRecording();
        if (ret != 0)
        {
            Debug.Log("[gvoice] StopRecord error :" + ret);
            return;
        }
        // FileInfo.Length throws if the file does not exist; an empty file is dropped without
        // being queued.
        FileInfo fi = new FileInfo(m_strRecordFileSavePath);
        if(fi.Length == 0)
        {
            Debug.Log("[gvoice] recode length = 0. path:" + m_strRecordFileSavePath);
            return;
        }
        TimeSpan ts = DateTime.Now.Subtract(startRecodeTime);
        // Rounds to the nearest second: 2.4 s gives 2, 2.6 s gives 3.
        int iPlaySeconds = (int)(ts.TotalSeconds + 0.5f);  // 进位
        // Keyed by path, so recording twice to the same path before upload keeps only the later
        // length.
        listUploadVoice[m_strRecordFileSavePath] = iPlaySeconds;
        ToContinueUpload();
        // Clearing the path makes another StopRecord or CancelRecord a no-op until the next
        // StartRecord.
        m_strRecordFileSavePath = string.Empty;
    }

    public void CancelRecord()
    {
        if (gvoiceEngine == null || string.IsNullOrEmpty(m_strRecordFileSavePath))
            return;

        int ret = gvoiceEngine.StopRecording();//之前录制的文件不再进行上传 
        if (ret != 0)
        {
            Debug.Log("[gvoice] StopRecord in CancelRecord error :" + ret);
            return;
        }

        // Delete errors are swallowed, and the path is cleared in finally either way.
        try
        {
            File.Delete(m_strRecordFileSavePath);
        }
        catch {  }
        finally
        {
            m_strRecordFileSavePath = string.Empty;
        }
        
    }

    public void DownloadRecord(string fileid, string strSavePath)
    {
        if (gvoiceEngine == null)
            return;
        InitChat();
        if (bHadRecvMsgKey == false || bIsDownloadVoice)     // 还没有收到SDKKEY、 或正在下载, 将下载内容加入等待列表
        {
            // Keyed by file id, so a repeat request for the same id keeps only the latest save
            // path.
            listDownloadVoices[fileid] = strSavePath;
            return;
        }
        // A rejected start is reported through onDownloadVoiceFileFail at once and is not queued.
        int ret = gvoiceEngine.DownloadRecordedFile(fileid, strSavePath, 60000);
        if (ret != 0)
        {
            Debug.Log("[gvoice] DownloadRecord error :" + ret);
            if (GVoiceEvent.onDownloadVoiceFileFail != null)
            {
                GVoiceEvent.onDownloadVoiceFileFail(strSavePath, fileid);
            }
            return;
        }
        bIsDownloadVoice = true;
    }

    /// <summary>
    /// Uploads a path directly without adding it to listUploadVoice, so its success event carries 0
    /// seconds; while another upload runs the call is dropped, not queued.
    /// </summary>
    public void ToUploadRecodeFile(string strPath)
    {
        if (gvoiceEngine == null || bIsUploadVoice || bServerAllowUserVoice == false)
            return;
        int ret = gvoiceEngine.UploadRecordedFile(strPath, 60000);
        if (ret != 0)
        {
            Debug.Log("[gvoice] start upload " + strPath + "  error :" + ret);
            if (GVoiceEvent.onUpdateVoiceFileFail != null)
            {
                GVoiceEvent.onUpdateVoiceFileFail(strPath);
            }
            return;
        }

        bIsUploadVoice = true;
    }

    public void StartPlayRecord(string strFilePath)
    {
        if (gvoiceEngine == null)
            return;

        // The end of playback, normal or not, arrives in OnPlayRecordFileCompletehandler.
        gvoiceEngine.PlayRecordedFile(strFilePath);
    }

    public void StopPlayRecord()
    {
        if (gvoiceEngine == null)
            return;
        gvoiceEngine.StopPlayFile();
    }

    void Update()
    {
        // Runs once per frame, which is where the engine delivers the completion callbacks handled
        // above.
        Poll();
    }
}

/// <summary>
/// Static hooks for game code; each is null until assigned and every raise tests for null. Being
/// plain delegate fields, assigning with = replaces other subscribers, while += adds one.
/// </summary>
public class GVoiceEvent
{
    public delegate void String2Delegate(string arg1, string arg2);
    public delegate void String2FloatDelegate(string arg1, string arg2, float seconds);

    public static Utils.VoidDelegate onNoMemberVoice;  // 无人说话
    public static Utils.IntDelegate onMemberVoice;  //某成员说话
    public static Utils.IntDelegate onJoinRoomSuccess;   
    /// <summary>
    /// Gets local path, server file id and recorded seconds, an int widened to float.
    /// </summary>
    public static String2FloatDelegate onUpdateVoiceFileSuccess;      // 提供语音上传地址       
    public static Utils.StringDelegate onUpdateVoiceFileFail;   // 地址
    public static String2Delegate onDownloadVoiceFileSuccess;  // 语音路径 语音FID
    /// <summary>
    /// Both the completion handler and DownloadRecord pass the save path first and the file id
    /// second.
    /// </summary>
    public static String2Delegate onDownloadVoiceFileFail;     // 语音路径 语音FID
    public static Utils.StringDelegate onPlayVoiceFileEnd;   // 语音播放结束

    public static Utils.BoolDelegate onCanUserVoice; // 判断是否允许语音
}

// Stand-in for the GCloudVoice SDK (namespace gcloud_voice): the engine interface that GVoiceMgr drives.
namespace gcloud_voice
{
    public enum GCloudVoiceMode { RealTime = 0, Messages = 1 }
    public abstract class IGCloudVoice
    {
        public enum GCloudVoiceCompleteCode { GV_ON_JOINROOM_SUCC = 1, GV_ON_MESSAGE_KEY_APPLIED_SUCC = 7, GV_ON_UPLOAD_RECORD_DONE = 11, GV_ON_UPLOAD_RECORD_ERROR = 12, GV_ON_DOWNLOAD_RECORD_DONE = 13, GV_ON_DOWNLOAD_RECORD_ERROR = 14, GV_ON_PLAYFILE_DONE = 21 }
        public delegate void JoinRoomCompleteHandler(GCloudVoiceCompleteCode code, string roomName, int memberID);
        public delegate void MemberVoiceHandler(int[] members, int count);
        public delegate void ApplyMessageKeyCompleteHandler(GCloudVoiceCompleteCode code);
        public delegate void UploadReccordFileCompleteHandler(GCloudVoiceCompleteCode code, string filepath, string fileid);
        public delegate void DownloadRecordFileCompleteHandler(GCloudVoiceCompleteCode code, string filepath, string fileid);
        public delegate void PlayRecordFilCompleteHandler(GCloudVoiceCompleteCode code, string filepath);
        public abstract event JoinRoomCompleteHandler OnJoinRoomComplete;
        public abstract event MemberVoiceHandler OnMemberVoice;
        public abstract event ApplyMessageKeyCompleteHandler OnApplyMessageKeyComplete;
        public abstract event UploadReccordFileCompleteHandler OnUploadReccordFileComplete;
        public abstract event DownloadRecordFileCompleteHandler OnDownloadRecordFileComplete;
        public abstract event PlayRecordFilCompleteHandler OnPlayRecordFilComplete;
        public abstract int SetAppInfo(string appID, string appKey, string openID);
        public abstract int Init();
        public abstract int SetMode(GCloudVoiceMode mode);
        public abstract int Poll();
        public abstract int JoinTeamRoom(string roomName, int msTimeout);
        public abstract int QuitRoom(string roomName, int msTimeout);
        public abstract int OpenMic();
        public abstract int CloseMic();
        public abstract int OpenSpeaker();
        public abstract int CloseSpeaker();
        public abstract int SetSpeakerVolume(int vol);
        public abstract int GetMicLevel();
        public abstract int ApplyMessageKey(int msTimeout);
        public abstract int StartRecording(string filePath);
        public abstract int StopRecording();
        public abstract int UploadRecordedFile(string filePath, int msTimeout);
        public abstract int DownloadRecordedFile(string fileID, string downloadFilePath, int msTimeout);
        public abstract int PlayRecordedFile(string downloadFilePath);
        public abstract int StopPlayFile();
        public abstract int GetFileParam(string filepath, int[] bytes, float[] seconds);
    }
}

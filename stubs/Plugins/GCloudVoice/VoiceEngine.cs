// Stand-in for the GCloudVoice SDK (namespace gcloud_voice): the voice engine, a service on this machine.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace gcloud_voice
{
    /// <summary>
    /// The store is a folder shared by the processes on this machine: env GAME_VOICE_STORE, else
    /// &lt;persistentDataPath&gt;/../voice-store. Calls answer through their completion events, which Poll
    /// delivers. The microphone hears silence: a recording is 8 kHz 8-bit mono silence as long as the
    /// recording ran (frame time). In a team room an open mic counts as speaking: it is marked by a file
    /// in the store's room folder, and Poll reports the other members' marks.
    /// </summary>
    internal sealed class VoiceEngine : IGCloudVoice
    {
        const int BytesPerSecond = 8000;
        const float RoomCheckSeconds = 0.25f;

        public override event JoinRoomCompleteHandler OnJoinRoomComplete;
        public override event MemberVoiceHandler OnMemberVoice;
        public override event ApplyMessageKeyCompleteHandler OnApplyMessageKeyComplete;
        public override event UploadReccordFileCompleteHandler OnUploadReccordFileComplete;
        public override event DownloadRecordFileCompleteHandler OnDownloadRecordFileComplete;
        public override event PlayRecordFilCompleteHandler OnPlayRecordFilComplete;

        readonly List<KeyValuePair<float, Action>> _pending = new List<KeyValuePair<float, Action>>();
        readonly int _memberId = Environment.ProcessId;
        string _store;
        string _recordPath;
        float _recordStart;
        Action _playDone;
        string _room;
        float _nextRoomCheck;
        HashSet<int> _speaking = new HashSet<int>();

        string Store
        {
            get
            {
                if (_store == null)
                {
                    string env = Environment.GetEnvironmentVariable("GAME_VOICE_STORE");
                    _store = Path.GetFullPath(string.IsNullOrEmpty(env) ? Path.Combine(Application.persistentDataPath, "..", "voice-store") : env);
                    Directory.CreateDirectory(_store);
                }
                return _store;
            }
        }

        string MicMark
        {
            get { return Path.Combine(Store, "rooms", _room, _memberId.ToString()); }
        }

        void Later(Action callback, float delay = 0f)
        {
            _pending.Add(new KeyValuePair<float, Action>(Time.time + delay, callback));
        }

        /// <summary>
        /// These calls do nothing in this stub and always return 0, unlike the SDK, which sets up
        /// the engine, its mode and the speaker, and whose GetMicLevel gives the live microphone
        /// level.
        /// </summary>
        public override int SetAppInfo(string appID, string appKey, string openID) { return 0; }
        public override int Init() { return 0; }
        public override int SetMode(GCloudVoiceMode mode) { return 0; }
        public override int SetSpeakerVolume(int vol) { return 0; }
        public override int OpenSpeaker() { return 0; }
        public override int CloseSpeaker() { return 0; }
        public override int GetMicLevel() { return 0; }

        public override int Poll()
        {
            List<KeyValuePair<float, Action>> due = _pending.FindAll(p => p.Key <= Time.time);
            _pending.RemoveAll(p => p.Key <= Time.time);
            foreach (KeyValuePair<float, Action> p in due)
                p.Value();
            if (_room != null && Time.time >= _nextRoomCheck)
            {
                _nextRoomCheck = Time.time + RoomCheckSeconds;
                CheckRoom();
            }
            return 0;
        }

        /// <summary>Raises OnMemberVoice when the set of other members with an open mic changed: [id, 1] for each speaking
        /// member, [id, 0] for each that stopped.</summary>
        void CheckRoom()
        {
            HashSet<int> now = new HashSet<int>();
            foreach (string f in Directory.GetFiles(Path.GetDirectoryName(MicMark)))
            {
                int id;
                if (int.TryParse(Path.GetFileName(f), out id) && id != _memberId)
                    now.Add(id);
            }
            if (now.SetEquals(_speaking))
                return;
            List<int> members = new List<int>();
            foreach (int id in now)
                members.AddRange(new[] { id, 1 });
            foreach (int id in _speaking)
                if (!now.Contains(id))
                    members.AddRange(new[] { id, 0 });
            _speaking = now;
            if (OnMemberVoice != null)
                OnMemberVoice(members.ToArray(), members.Count / 2);
        }

        public override int JoinTeamRoom(string roomName, int msTimeout)
        {
            // Unlike the SDK, which can report a failed or timed-out join, this stub always
            // succeeds on the next Poll and ignores msTimeout.
            Later(() =>
            {
                _room = roomName;
                Directory.CreateDirectory(Path.GetDirectoryName(MicMark));
                if (OnJoinRoomComplete != null)
                    OnJoinRoomComplete(GCloudVoiceCompleteCode.GV_ON_JOINROOM_SUCC, roomName, _memberId);
            });
            return 0;
        }

        public override int QuitRoom(string roomName, int msTimeout)
        {
            CloseMic();
            _room = null;
            _speaking.Clear();
            return 0;
        }

        public override int OpenMic()
        {
            if (_room != null)
                File.WriteAllText(MicMark, "");
            return 0;
        }

        public override int CloseMic()
        {
            if (_room != null)
                File.Delete(MicMark);
            return 0;
        }

        public override int ApplyMessageKey(int msTimeout)
        {
            Later(() =>
            {
                if (OnApplyMessageKeyComplete != null)
                    OnApplyMessageKeyComplete(GCloudVoiceCompleteCode.GV_ON_MESSAGE_KEY_APPLIED_SUCC);
            });
            return 0;
        }

        public override int StartRecording(string filePath)
        {
            _recordPath = filePath;
            _recordStart = Time.time;
            return 0;
        }

        /// <summary>Writes the recording; 1 when no recording runs.</summary>
        public override int StopRecording()
        {
            if (_recordPath == null)
                return 1;
            byte[] silence = new byte[(int)((Time.time - _recordStart) * BytesPerSecond)];
            for (int i = 0; i < silence.Length; i++)
                silence[i] = 0x80;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(_recordPath)));
            File.WriteAllBytes(_recordPath, silence);
            _recordPath = null;
            return 0;
        }

        /// <summary>Copies the file into the store under a new file id.</summary>
        public override int UploadRecordedFile(string filePath, int msTimeout)
        {
            Later(() =>
            {
                string fileId = null;
                if (File.Exists(filePath))
                {
                    fileId = Guid.NewGuid().ToString("N");
                    File.Copy(filePath, Path.Combine(Store, fileId));
                }
                if (OnUploadReccordFileComplete != null)
                    OnUploadReccordFileComplete(fileId != null ? GCloudVoiceCompleteCode.GV_ON_UPLOAD_RECORD_DONE : GCloudVoiceCompleteCode.GV_ON_UPLOAD_RECORD_ERROR, filePath, fileId);
            });
            return 0;
        }

        /// <summary>Copies the stored file back to downloadFilePath.</summary>
        public override int DownloadRecordedFile(string fileID, string downloadFilePath, int msTimeout)
        {
            Later(() =>
            {
                string stored = Path.Combine(Store, fileID);
                bool ok = File.Exists(stored);
                if (ok)
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(downloadFilePath)));
                    File.Copy(stored, downloadFilePath, true);
                }
                if (OnDownloadRecordFileComplete != null)
                    OnDownloadRecordFileComplete(ok ? GCloudVoiceCompleteCode.GV_ON_DOWNLOAD_RECORD_DONE : GCloudVoiceCompleteCode.GV_ON_DOWNLOAD_RECORD_ERROR, downloadFilePath, fileID);
            });
            return 0;
        }

        /// <summary>Completes once the recording's length has passed; 1 when the file does not exist.</summary>
        public override int PlayRecordedFile(string downloadFilePath)
        {
            if (!File.Exists(downloadFilePath))
                return 1;
            StopPlayFile();
            _playDone = () =>
            {
                _playDone = null;
                if (OnPlayRecordFilComplete != null)
                    OnPlayRecordFilComplete(GCloudVoiceCompleteCode.GV_ON_PLAYFILE_DONE, downloadFilePath);
            };
            // Unlike the SDK, no sound plays in this stub: completion is only timed from the file
            // size, so a 16000-byte file completes 2 seconds later, on the first Poll after that.
            Later(_playDone, new FileInfo(downloadFilePath).Length / (float)BytesPerSecond);
            return 0;
        }

        public override int StopPlayFile()
        {
            if (_playDone != null)
                _pending.RemoveAll(p => p.Value == _playDone);
            _playDone = null;
            return 0;
        }

        public override int GetFileParam(string filepath, int[] bytes, float[] seconds)
        {
            if (!File.Exists(filepath))
                return 1;
            long length = new FileInfo(filepath).Length;
            bytes[0] = (int)length;
            // Unlike the SDK, which reads the length from the audio itself, this stub takes it
            // from the size at 8000 bytes a second, whatever the file holds, so 4000 bytes gives
            // 0.5 seconds.
            seconds[0] = length / (float)BytesPerSecond;
            return 0;
        }
    }
}

/*
 * Plays the game's sounds. A sound named N is the AudioClip N of the bundle audio/N.ab. Background
 * music loops on one source (a looping Play is background music too, such as the login music);
 * each effect gets its own source and an id that StopMusic takes, and is released when its clip
 * ends. Disabling background audio mutes the music; disabling effects mutes the playing ones and
 * plays no new ones.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : SingletonMono<AudioManager>
{
    private const string AudioPath = "audio/{0}.ab";

    /// <summary>
    /// Created on the first PlayMusicBg and kept from then on; each later track stops it and reuses
    /// it rather than adding a new source.
    /// </summary>
    private AudioSource _bgSource;
    /// <summary>
    /// Name of the last requested track, null after a stop; the load callback compares against it,
    /// so a clip that arrives after a newer request or a stop is dropped.
    /// </summary>
    private string _bgName;
    /// <summary>
    /// Id handed out for the current track, 0 when none plays, so StopMusic can tell it apart from
    /// effect ids.
    /// </summary>
    private int _bgId;
    private float _bgVolume = 1f;
    private bool _enableBgAudio = true;
    private bool _enableEffectAudio = true;
    /// <summary>
    /// One counter serves music and effects and is pre-incremented from 0, so 0 is never issued and
    /// Play2D can return it for "nothing played".
    /// </summary>
    private int _lastId;
    private readonly Dictionary<int, AudioSource> _effects = new Dictionary<int, AudioSource>();

    public float BGVolume
    {
        get { return _bgVolume; }
        set
        {
            _bgVolume = value;
            if (_bgSource != null)
                _bgSource.volume = value;
        }
    }

    public bool EnableBgAudio
    {
        get { return _enableBgAudio; }
        set
        {
            _enableBgAudio = value;
            if (_bgSource != null)
                _bgSource.mute = !value;
        }
    }

    public bool EnableEffectAudio
    {
        get { return _enableEffectAudio; }
        set
        {
            _enableEffectAudio = value;
            foreach (AudioSource source in _effects.Values)
                source.mute = !value;
        }
    }

    private void LoadClip(string name, System.Action<AudioClip> onLoaded)
    {
        ResMgr.Ins.LoadAssetFromAB<AudioClip>(string.Format(AudioPath, name), name, gameObject, onLoaded);
    }

    public int Play(string name, bool loop)
    {
        if (!loop)
            return Play2D(name);
        PlayMusicBg(name);
        return _bgId;
    }

    public int Play2D(string name)
    {
        // With effects disabled no source is added; the returned 0 matches no entry, so
        // StopMusic(0) does nothing.
        if (!_enableEffectAudio)
            return 0;
        Debug.Log("[AudioManager] play " + name);
        int id = ++_lastId;
        AudioSource source = gameObject.AddComponent<AudioSource>();
        // The source is registered before the asynchronous load, so StopMusic can cancel it while
        // the clip is still loading; the callback's ContainsKey check then skips playing.
        _effects.Add(id, source);
        LoadClip(name, clip =>
        {
            if (!_effects.ContainsKey(id))
                return;
            source.clip = clip;
            source.Play();
            // The source is released after the clip's length, e.g. a 1.5 s clip frees its source
            // 1.5 s after it starts.
            StartCoroutine(StopAfter(id, clip.length));
        });
        return id;
    }

    private IEnumerator StopAfter(int audioId, float seconds)
    {
        yield return new WaitForSeconds(seconds);
        StopMusic(audioId);
    }

    public void PlayButtonClick(string name)
    {
        Play2D(name);
    }

    public void PlayMusicBg(string name)
    {
        if (_bgSource == null)
            _bgSource = gameObject.AddComponent<AudioSource>();
        // A second request for the track already playing or loading keeps it going instead of
        // restarting it.
        if (name == _bgName)
            return;
        Debug.Log("[AudioManager] music " + name + (_enableBgAudio ? string.Empty : " (muted)"));
        _bgName = name;
        _bgId = ++_lastId;
        _bgSource.Stop();
        LoadClip(name, clip =>
        {
            if (_bgName != name)
                return;
            _bgSource.clip = clip;
            _bgSource.loop = true;
            _bgSource.volume = _bgVolume;
            _bgSource.mute = !_enableBgAudio;
            _bgSource.Play();
        });
    }

    public void StopMusic(int audioId)
    {
        // Music and effects share one id counter, so a match on _bgId means the background track;
        // the 0 check keeps the "nothing played" id from being taken for music.
        if (audioId != 0 && audioId == _bgId)
        {
            StopMusicBg();
            return;
        }
        AudioSource source;
        if (!_effects.TryGetValue(audioId, out source))
            return;
        _effects.Remove(audioId);
        source.Stop();
        // After removal, a StopAfter coroutine that fires later finds no entry and returns.
        Destroy(source);
    }

    public void StopMusicBg()
    {
        // There is nothing to stop before the first track or after a stop; the source itself is
        // kept for reuse.
        if (_bgSource == null || _bgName == null)
            return;
        Debug.Log("[AudioManager] stop music " + _bgName);
        _bgName = null;
        _bgId = 0;
        _bgSource.Stop();
    }
}

/*
 * Plain record for one sound entry: the transform and AudioSource that play it, its id, and flags
 * for loading in progress and background music.
 */
using UnityEngine;

public class AudioBase
{
    /// <summary>
    /// 音效系统Transform
    /// </summary>
    public Transform myTransform;
    /// <summary>
    /// 播放音效的系统
    /// </summary>
    public AudioSource audioSource;
    /// <summary>
    /// ID
    /// </summary>
    public int id;

    /// <summary>
    /// 判断是否正在加载资源中
    /// </summary>
    public bool isLoading = false;
    /// <summary>
    /// 判断是否是背景音乐
    /// </summary>
    public bool isBgAudio = false;
}

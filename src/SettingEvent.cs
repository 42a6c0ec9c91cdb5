/*
 * Holds static delegates for log-off and voice and photo setting changes.
 */
using UnityEngine;

public class SettingEvent
{
    public static Utils.LongDelegate OnLogOff;
    public static Utils.DataDelegate<PlayerPrefsData.OpenCondition> VoiceSetChange;
    public static Utils.DataDelegate<PlayerPrefsData.OpenCondition> PhotoSetChange;
}

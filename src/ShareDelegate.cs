/*
 * Turns share results into a success flag for OnShareResult subscribers and logs each status code.
 */
using UnityEngine;

public class ShareDelegate
{
    public static Utils.BoolDelegate OnShareResult;

    public static Social.ShareDelegate shareDelegate = OnShareDelegate;

    static void OnShareDelegate(Platform platform, int stCode, string errorMsg)
    {
        if (OnShareResult != null)
        {
            // Codes 200 and 0 both count as success.
            OnShareResult(stCode == 200 || stCode == 0);
        }
        Debug.LogError("Share Code ? " + stCode.ToString());
    }
}

/*
 * Shows network latency from Client2Bs.Ins.PingValue as a coloured fill and a millisecond label,
 * refreshed once a second by a coroutine started in OnEnable and stopped in OnDisable.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class GameDelay : MonoBehaviour
{
    public GameObject m_delay;
    public GameObject txt_delayNum;

    private Ping lastPing;
    private Image delayColor;

    private void OnEnable()
    {
        // m_delay must carry an Image; it is fetched again on every enable.
        delayColor = m_delay.GetComponent<Image>();
        delayColor.color = Color.green;
        delayColor.fillAmount = 1f;
        View.SetLabelText(txt_delayNum, ("" + 0 + "ms"));
        StartCoroutine(Tick());
    }

    private void OnDisable()
    {
        StopAllCoroutines();
    }

    IEnumerator Tick()
    {
        while (true)
        {
            TickDelay();
            yield return new WaitForSeconds(1);
        }
    }

    private void TickDelay()
    {
        int pingValue = Client2Bs.Ins.PingValue;
        // Bands: 0 to 100 ms is green and full, 101 to 400 yellow at 0.66, anything higher red at
        // 0.33. Negative readings show as 0.
        if (pingValue <= 100)
        {
            if (pingValue < 0) { pingValue = 0; }
            delayColor.color = Color.green;
            View.SetLabelColor(txt_delayNum, Color.green);
            View.SetLabelText(txt_delayNum, ("" + pingValue + "ms"));
            delayColor.fillAmount = 1;
        }
        else if (pingValue > 100 && pingValue <= 400)
        {
            delayColor.color = Color.yellow;
            View.SetLabelColor(txt_delayNum, Color.yellow);
            View.SetLabelText(txt_delayNum, ("" + pingValue + "ms"));
            delayColor.fillAmount = 0.66f;
        }
        else
        {
            delayColor.color = Color.red;
            View.SetLabelColor(txt_delayNum, Color.red);
            // Readings of 1000 or more are shown as 999.
            if (pingValue >= 1000) { pingValue = 999; }
            View.SetLabelText(txt_delayNum, ("" + pingValue + "ms"));
            delayColor.fillAmount = 0.33f;
        }
    }
}

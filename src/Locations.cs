/*
 * Sends a reverse-geocode web request and waits for it in a coroutine. It then parses the JSON
 * reply and reports through a callback kept in a static field. Both public overloads feed the same
 * coroutine, which reads that field only after the reply arrives.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using MiniJSON;

public class Locations
{
    public delegate void GetLocationComplete(bool success, string strProvince, string strCity, string strDistrict);
    /// <summary>
    /// Only one callback is kept, and each call replaces it, so every request still pending reports
    /// to the callback set last.
    /// </summary>
    static GetLocationComplete handle = null;
    public static void GetLocationByPos(float jingdu, float weidu, GetLocationComplete callback, string key = "YOUR_AMAP_API_KEY")
    {
        Locations.handle = callback;
        Utils.StartConroutine(DoGetLcation(jingdu, weidu, key));
    }

    public static void GetLocationByPos(int jingdu, int weidu, GetLocationComplete callback, string key = "YOUR_AMAP_API_KEY")
    {
        // Integer coordinates count thousandths of a degree, so 116397 becomes 116.397.
        GetLocationByPos((float)jingdu / 1000, (float)weidu / 1000, callback, key);
    }

    /// <summary>
    /// Reports false when the status key is missing or its value converts to zero. If the reply is
    /// not a JSON object, the callback is never called.
    /// </summary>
    static void ParseText(string strText)
    {
        Dictionary<string, object> data = Json.Deserialize(strText) as Dictionary<string, object>;
        if (data != null)
        {
            object status = 0;
            string strProvince = null;
            string strCity = null;
            string strDistrict = null;
            if (data.TryGetValue("status", out status) == false)
            {
                Locations.handle(false, strProvince, strCity, strDistrict);
            }
            else
            {
                int nStatus = Convert.ToInt32(status);
                if (nStatus == 0)
                {
                    Locations.handle(false, strProvince, strCity, strDistrict);
                }
                else
                {
                    // The one object variable is reused to step down from regeocode to
                    // addressComponent and then to each name field.
                    data.TryGetValue("regeocode", out status);
                    data = status as Dictionary<string, object>;
                    data.TryGetValue("addressComponent", out status);
                    Dictionary<string, object> address = status as Dictionary<string, object>;
                    address.TryGetValue("province", out status);
                    strProvince = status as string;
                    address.TryGetValue("city", out status);
                    // A city value that is not a string, such as a JSON array, also becomes null
                    // here and takes the province.
                    strCity = status as string;
                    if (string.IsNullOrEmpty(strCity))
                    {
                        strCity = strProvince;
                    }
                    address.TryGetValue("district", out status);
                    strDistrict = status as string;
                    Locations.handle(true, strProvince, strCity, strDistrict);
                }
            }
        }
    }

    static IEnumerator DoGetLcation(float jingdu, float weidu, string key)
    {
        // Longitude goes first, joined to latitude by a comma.
        string url = "http://restapi.amap.com/v3/geocode/regeo?key=" + key + "&location=" + jingdu + ',' + weidu;

        WWW www = new WWW(url);
        yield return www;

        // With no callback set, the reply is dropped unread.
        if (Locations.handle != null)
        {
            if (www.error != null)
            {
                Locations.handle(false, null, null, null);
            }
            else
            {
                ParseText(www.text);
            }
        }
        yield break;
    }
}

/*
 * Keeps one static array of emoji sprites and turns %N codes in a message into Text quad
 * placeholders for a RichTextLable. The array is filled either synchronously from Resources or by
 * a coroutine that opens an asset bundle under streaming assets. Every lookup method fills it only
 * while it is null or empty, then reads it by name or by position. setValue runs SetValue to
 * rebuild the label's tag list and then assigns the rewritten string, which makes the label
 * rebuild its mesh.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using DG.Tweening;

public class RichLable : Singleton<RichLable>
{
    public static Sprite[] _sprites = new Sprite[0];
    /// <summary>
    /// Matches a percent sign followed by one or more digits; only the first two digits become the
    /// sprite index.
    /// </summary>
    private static readonly Regex m_spriteTagRegex = new Regex((@"%(\d+)"),
        RegexOptions.Singleline);
    public void Init()
    {
        Utils.StartConroutine(_LoadEmojiAB("icon/emoji.ab"));
    }
    public static Sprite SetFaceSprite(string name)
    {
        if (_sprites == null || _sprites.Length <= 0) _sprites = Resources.LoadAll<Sprite>("icon/emoji.ab");
        if (_sprites != null)
        {
            Debug.LogError(_sprites.Length);

        }
        for (int i = 0; i < _sprites.Length; i++)
        {
            if (_sprites[i].name == name)
            {
                return _sprites[i];
            }
        }
        return null;
    }
    public static Sprite SetFaceSprite(int index)
    {
        if (_sprites == null || _sprites.Length <= 0) _sprites = Resources.LoadAll<Sprite>("icon/emoji.ab");
        if (index < _sprites.Length && _sprites[index] != null)
        {
            return _sprites[index];
        }
        return null;
    }
    //线上资源
    public static Sprite SetFaceSpriteInAB(int index)
    {
        // Init only starts the asynchronous bundle load, so until that finishes this lookup still
        // sees the empty array and returns null.
        if (_sprites == null || _sprites.Length <= 0) Singleton<RichLable>.Ins.Init();
        if (index < _sprites.Length && _sprites[index] != null)
        {
            return _sprites[index];
        }
        return null;
    }
    public static string SetValue(RichTextLable go, string str)
    {
        string change = string.Empty;
        go.listTagInfor.Clear();
        int temp = 0;
        change = m_spriteTagRegex.Replace(str, m =>
        {
            SpriteInfo infor = new SpriteInfo();

            // temp counts the characters removed by earlier tags, so index is the placeholder's
            // position in the rewritten text: in "a%5b%12" the second tag sits at 4 in the source
            // and at 4−1=3 in the result.
            infor.index = m.Index - temp;
            if (m.Length > 2)
            {

                infor.SpriteIndex = m.Value[1].ToString() + m.Value[2].ToString();
                temp += m.Length - 2;
            }
            else
            {
                infor.SpriteIndex = m.Value[1].ToString();
            }
            temp++;

            infor.size = new Vector2(30, 30);
            go.listTagInfor.Add(infor);
            return "<quad name = 1 size= 30  width=1/>";
        });
        return change;
    }
    public static void setValue(GameObject go, string str)
    {
        RichTextLable tempLable = go.GetComponent<RichTextLable>();
        string change = SetValue(tempLable, str);
        tempLable.Richtext = change;
    }
    private static AssetBundle ab;
    private IEnumerator _LoadEmojiAB(string abPath)
    {
        AssetBundleCreateRequest request = AssetBundle.LoadFromFileAsync(Utils.GetStreamingAssetPath(abPath));
        yield return request;
        if (request.isDone && request.assetBundle != null)
        {
            ab = request.assetBundle;
            if (_sprites == null || _sprites.Length <= 0)
                _sprites = ab.LoadAllAssets<Sprite>();
            yield break;
        }
        Debug.LogError("ResMgr load " + abPath + " failed.");
    }
}

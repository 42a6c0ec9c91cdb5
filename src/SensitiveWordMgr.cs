/*
 * Loads one word per line, trimmed and skipping blanks, sorted longest first, then masks each
 * match without regard to case with as many asterisks as it has characters. Init must run first;
 * before that, or when no file is found, text comes back unchanged.
 */
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

/// <summary>
/// 敏感词：从 cfg/sensitive_words.txt（一行一个词）加载，聊天文本中的敏感词替换成 *
/// </summary>
public class SensitiveWordMgr
{
    private const string WordFile = "cfg/sensitive_words.txt";
    private readonly List<string> _words = new List<string>();

    public void Init()
    {
        _words.Clear();
        // 热更新目录优先，其次包内
        string path = File.Exists(Utils.GetPersistentPath("res/" + WordFile)) ? Utils.GetPersistentPath("res/" + WordFile)
            : Utils.GetStreamingAssetPath(WordFile);
        if (!File.Exists(path))
            return;
        foreach (string line in File.ReadAllLines(path))
        {
            string word = line.Trim();
            if (word.Length > 0)
                _words.Add(word);
        }
        // 长词先替换
        _words.Sort((a, b) => b.Length - a.Length);
    }

    public string replaceSensitiveWord(string text)
    {
        if (string.IsNullOrEmpty(text))
            return text;
        foreach (string word in _words)
            text = Regex.Replace(text, Regex.Escape(word), m => new string('*', m.Length), RegexOptions.IgnoreCase);
        return text;
    }
}

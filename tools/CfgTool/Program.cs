/*
 * Config converter run by the build: turns every readable table <dir>/src/<Name>.tsv into
 * <dir>/cfg.<Name>.oc, the packed record stream that cfg.<Name>.Load reads, writing it with the
 * game's own Share.Octets.
 *
 * A table file is tab-separated UTF-8; blank lines and lines starting with '#' are skipped. Its
 * first line names each column as name:type, in the order the loader pops the fields; each
 * following line is one record. Types: int, long, short, byte, bool (true/false), string (\n
 * stands for a line break), and list(T1,T2,...) for a count followed by that many entries, each
 * entry's fields in the order T1, T2, ...; a list cell holds its entries separated by '|' and an
 * entry's fields separated by ',' (an empty cell is an empty list).
 * A file whose first line is "field<TAB>value" holds a single record, one field per line as
 * name:type<TAB>value (used by Consts).
 *
 * Then it writes the list of the packaged files, <dir>/../version/filelist.txt (see WriteFileList).
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Share;

public static class Program
{
    public static int Main(string[] args)
    {
        string dir = args[0];
        foreach (string file in Directory.GetFiles(Path.Combine(dir, "src"), "*.tsv"))
        {
            int line = 0;
            try
            {
                Octets os = new Octets();
                List<KeyValuePair<int, string[]>> rows = ReadRows(file);
                string[] header = rows[0].Value;
                bool oneRecord = header.Length == 2 && header[0] == "field" && header[1] == "value";
                for (int r = 1; r < rows.Count; r++)
                {
                    line = rows[r].Key;
                    string[] cells = rows[r].Value;
                    if (oneRecord)
                    {
                        Push(os, TypeOf(cells[0]), cells.Length > 1 ? cells[1] : "");
                        continue;
                    }
                    for (int c = 0; c < header.Length; c++)
                    {
                        Push(os, TypeOf(header[c]), c < cells.Length ? cells[c] : "");
                    }
                }
                string name = Path.GetFileNameWithoutExtension(file);
                File.WriteAllBytes(Path.Combine(dir, "cfg." + name + ".oc"), os.getBytes());
                Console.WriteLine("cfg." + name + ".oc: " + (rows.Count - 1) + (oneRecord ? " fields" : " rows"));
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(file + "(" + line + "): error CFG: " + e.Message);
                return 1;
            }
        }
        WriteFileList(Path.GetDirectoryName(Path.GetFullPath(dir)));
        return 0;
    }

    /// <summary>
    /// version/filelist.txt under root (StreamingAssets): a line "/path;md5;size" for each file that
    /// ships there, the tables' sources, the version folder and the settings aside; ResUpdateMgr
    /// compares it with the resource server's list.
    /// </summary>
    static void WriteFileList(string root)
    {
        string[] files = Directory.GetFiles(root, "*", SearchOption.AllDirectories);
        Array.Sort(files, StringComparer.Ordinal);
        StringBuilder list = new StringBuilder();
        foreach (string file in files)
        {
            string path = file.Substring(root.Length).Replace('\\', '/');
            if (path.StartsWith("/cfg/src/") || path.StartsWith("/version/") || path == "/settings.txt")
                continue;
            byte[] bytes = File.ReadAllBytes(file);
            list.Append(path).Append(';').Append(ResUpdateMgr.GetFileMd5(bytes)).Append(';').Append(bytes.Length).Append('\n');
        }
        File.WriteAllText(Path.Combine(root, "version", "filelist.txt"), list.ToString());
    }

    /// <summary>
    /// The non-blank, non-comment lines split at tabs, each with its 1-based line number.
    /// </summary>
    static List<KeyValuePair<int, string[]>> ReadRows(string file)
    {
        List<KeyValuePair<int, string[]>> rows = new List<KeyValuePair<int, string[]>>();
        string[] lines = File.ReadAllLines(file);
        for (int i = 0; i < lines.Length; i++)
        {
            if (lines[i].Trim().Length == 0 || lines[i].StartsWith("#"))
                continue;
            rows.Add(new KeyValuePair<int, string[]>(i + 1, lines[i].Split('\t')));
        }
        return rows;
    }

    static string TypeOf(string column)
    {
        int colon = column.IndexOf(':');
        if (colon < 0)
            throw new FormatException("column '" + column + "' has no :type");
        return column.Substring(colon + 1);
    }

    static void Push(Octets os, string type, string cell)
    {
        if (type.StartsWith("list(") && type.EndsWith(")"))
        {
            string[] types = type.Substring(5, type.Length - 6).Split(',');
            string[] entries = cell.Length == 0 ? new string[0] : cell.Split('|');
            os.push(entries.Length);
            foreach (string entry in entries)
            {
                string[] fields = entry.Split(',', types.Length);
                if (fields.Length != types.Length)
                    throw new FormatException("list entry '" + entry + "' needs " + types.Length + " fields");
                for (int i = 0; i < types.Length; i++)
                    Push(os, types[i], fields[i]);
            }
            return;
        }
        switch (type)
        {
            case "int": os.push(int.Parse(cell)); break;
            case "long": os.push(long.Parse(cell)); break;
            case "short": os.push(short.Parse(cell)); break;
            case "byte": os.push(byte.Parse(cell)); break;
            case "bool": os.push(bool.Parse(cell)); break;
            case "string": os.push(cell.Replace("\\n", "\n")); break;
            default: throw new FormatException("unknown type '" + type + "'");
        }
    }
}

/*
 * Holds a parsed XML element as a hashtable and reads values by '>'-joined paths of keys and list
 * indexes. The getters cast with as, so they return null on a type mismatch.
 */
using System;
using System.Collections;

public class XMLNode : Hashtable {
	public XMLNode() {}

    public XMLNodeList GetNodeList(string path)
    {
        return GetObject(path) as XMLNodeList;
    }

    public XMLNode GetNode(string path)
    {
        return GetObject(path) as XMLNode;
    }

    public string GetValue(string path)
    {
        return GetObject(path) as string;
    }

    /// <summary>
    /// Example: for the path a&gt;0&gt;b, a must map to an XMLNodeList, 0 picks that list's first
    /// node, and b is then read from that node.
    /// </summary>
    private object GetObject(string path)
    {
        string[] objs = path.Split('>');

        XMLNode node = this;
        XMLNodeList nodeList = null;
        bool isList = false;
        object obj;

        //### 分别为节点和节点集情况获取数据
        for (int i = 0; i < objs.Length; ++i)
        {
            if (isList)
            {
                //### XMLNodeList形式
                node = (XMLNode)nodeList[int.Parse(objs[i])];
                obj = node;
                isList = false;
            }
            else
            {
                //### XMLNode形式
                obj = node[objs[i]];

                if (obj is ArrayList)
                {
                    nodeList = (XMLNodeList)(obj as ArrayList);
                    isList = true;
                }
                else
                {
                    // Any non-list value, including null for a missing key, ends the walk and is
                    // returned at once.
                    return obj;
                }
            }
        }

        if (isList)
        {
            return nodeList;
        }

        return node;
    }
}

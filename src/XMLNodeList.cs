/*
 * Stores nodes as a stack: Push appends a node and returns the new count, and Pop removes and
 * returns the last node, or returns null when the list is empty.
 */
using System.Collections;

public class XMLNodeList : ArrayList {
	public XMLNodeList() {}
    public XMLNode Pop()
    {
        XMLNode XMLNode = null;

        if (Count <= 0)
        {
            return null;
        }
        XMLNode = (XMLNode)this[Count - 1];
        this.Remove(XMLNode);
        return XMLNode;
    }

    public int Push(XMLNode item)
    {
        this.Add(item);
        return this.Count;
    }
}

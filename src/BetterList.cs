/*
 * A list whose items sit in a plain array that grows by doubling; size counts the items in use.
 * Clear keeps the array for the next round of Adds and only drops the references it held.
 */
public class BetterList<T>
{
    private T[] buffer;
    public int size;

    public T this[int index]
    {
        get { return buffer[index]; }
        set { buffer[index] = value; }
    }

    public void Add(T item)
    {
        if (buffer == null)
            buffer = new T[8];
        else if (size == buffer.Length)
            System.Array.Resize(ref buffer, size * 2);
        buffer[size++] = item;
    }

    public void Clear()
    {
        if (buffer != null)
            System.Array.Clear(buffer, 0, size);
        size = 0;
    }
}

// Stand-in for the list that the game's scripts get on Unity's runtime. There, List<T>.Remove compares items with
// Equals, so Remove(null) drops a destroyed object, which equals null; .NET's list compares a null by reference.
// Declared in the global namespace, this list is the one the scripts' List<T> names, and it keeps Unity's behaviour.
public class List<T> : System.Collections.Generic.List<T>
{
    public new bool Remove(T item)
    {
        for (int i = 0; i < Count; i++)
        {
            object o = this[i];
            if (item == null ? o == null || o.Equals(null) : System.Collections.Generic.EqualityComparer<T>.Default.Equals(this[i], item))
            {
                RemoveAt(i);
                return true;
            }
        }
        return false;
    }
}

// Stand-in for the J# runtime's java.util collections (the runtime can't be had): the called
// members only, handing the work on to the .NET Framework collections.
namespace java.util
{
    using System.Collections;
    using System.Collections.Generic;

    public interface Map
    {
        object get(object key);

        object put(object key, object value);

        object remove(object key);
    }

    public interface Set
    {
        bool add(object o);

        bool contains(object o);

        int size();

        Iterator iterator();

        void clear();
    }

    public interface List
    {
        bool add(object o);

        object get(int index);

        int size();
    }

    public interface Iterator
    {
        bool hasNext();

        object next();
    }

    public class HashMap : Map
    {
        /// <summary>
        /// Hashtable throws ArgumentNullException for a null key in get, put and remove, whereas
        /// Java's HashMap accepts a null key.
        /// </summary>
        private readonly Hashtable _table;

        public HashMap()
        {
            _table = new Hashtable();
        }

        public HashMap(Map map)
        {
            // The copy needs another HashMap, and any other Map gives an InvalidCastException.
            // Java copies any Map.
            _table = new Hashtable(((HashMap) map)._table);
        }

        public virtual object get(object key)
        {
            return _table[key];
        }

        public virtual object put(object key, object value)
        {
            object previous = _table[key];
            _table[key] = value;
            return previous;
        }

        public virtual object remove(object key)
        {
            object previous = _table[key];
            _table.Remove(key);
            return previous;
        }
    }

    public class Properties : HashMap
    {
        public virtual string getProperty(string key)
        {
            return (string) get(key);
        }
    }

    /// <summary>Members are equal by Equals and hashed by GetHashCode.</summary>
    public class HashSet : Set
    {
        private readonly ISet<object> _set;

        public HashSet() : this(new HashSet<object>())
        {
        }

        internal HashSet(ISet<object> set)
        {
            _set = set;
        }

        public virtual bool add(object o)
        {
            return _set.Add(o);
        }

        public virtual bool contains(object o)
        {
            return _set.Contains(o);
        }

        public virtual int size()
        {
            return _set.Count;
        }

        public virtual Iterator iterator()
        {
            return new EnumeratorIterator(_set.GetEnumerator());
        }

        public virtual void clear()
        {
            _set.Clear();
        }
    }

    /// <summary>Members are ordered, and equal, by java.lang.Comparable.compareTo.</summary>
    public class TreeSet : HashSet
    {
        public TreeSet() : base(new SortedSet<object>(Comparer<object>.Create((a, b) => ((java.lang.Comparable) a).compareTo(b))))
        {
        }
    }

    public class ArrayList : List
    {
        private readonly System.Collections.ArrayList _list = new System.Collections.ArrayList();

        public virtual bool add(object o)
        {
            _list.Add(o);
            return true;
        }

        public virtual object get(int index)
        {
            return _list[index];
        }

        public virtual int size()
        {
            return _list.Count;
        }
    }

    public class Stack
    {
        private readonly System.Collections.Stack _stack = new System.Collections.Stack();

        public virtual object push(object o)
        {
            _stack.Push(o);
            return o;
        }

        public virtual object pop()
        {
            // An empty stack throws InvalidOperationException here, not Java's
            // EmptyStackException.
            return _stack.Pop();
        }

        public virtual object peek()
        {
            return _stack.Peek();
        }

        public virtual bool empty()
        {
            return _stack.Count == 0;
        }

        public virtual int size()
        {
            return _stack.Count;
        }
    }

    internal class EnumeratorIterator : Iterator
    {
        private readonly IEnumerator _enumerator;
        private bool _hasNext;

        public EnumeratorIterator(IEnumerator enumerator)
        {
            _enumerator = enumerator;
            _hasNext = enumerator.MoveNext();
        }

        public virtual bool hasNext()
        {
            return _hasNext;
        }

        public virtual object next()
        {
            // Past the end this throws InvalidOperationException, whereas Java's Iterator throws
            // NoSuchElementException.
            if (!_hasNext)
                throw new System.InvalidOperationException("No more elements.");
            object current = _enumerator.Current;
            _hasNext = _enumerator.MoveNext();
            return current;
        }
    }
}

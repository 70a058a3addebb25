/*
 * Wraps a private List<T> behind IList<T> and raises events when items are added, removed or
 * cleared. Add and Insert raise ItemAdded before storing the item. Remove raises ItemRemoved after
 * removing it, and Clear raises ItemsCleared afterwards. AddRange and RemoveRange raise range
 * events that carry the caller's list. RemoveAt and the indexer setter change contents without
 * raising any event. Every constructor copies its source, so later changes to the source do not
 * show here.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace UserControls
{
    public class ExtendedList<T> : IList<T>
    {
        List<T> items;

        #region Events

        public event EventHandler<ListChangedEventArgs<T>> ItemAdded;
        public event EventHandler<ListChangedEventArgs<T>> ItemRemoved;
        public event EventHandler<ListChangedEventArgs<T>> ItemRangeAdded;
        public event EventHandler<ListChangedEventArgs<T>> ItemRangeRemoved;
        public event EventHandler<EventArgs> ItemsCleared;

        #endregion

        #region Constructor

        public ExtendedList(List<T> list)
        {
            this.items = new List<T>(list);
        }

        /// <summary>
        /// Copies the other list's items into new storage. Its event subscribers are not carried
        /// over.
        /// </summary>
        public ExtendedList(ExtendedList<T> list)
        {
            this.items = new List<T>(list.items);
        }

        public ExtendedList()
        {
            this.items = new List<T>();
        }
        #endregion

        public int IndexOf(T item)
        {
            return items.IndexOf(item);
        }

        /// <summary>
        /// ItemAdded fires before the insert, so handlers still see the list without the new item.
        /// If the index is out of range, Insert throws after the event has already fired.
        /// </summary>
        public void Insert(int index, T item)
        {
            if (ItemAdded != null)
                ItemAdded(this, new ListChangedEventArgs<T>() { item = item });
            items.Insert(index, item);
        }

        public void RemoveAt(int index)
        {
            items.RemoveAt(index);
        }

        public T this[int index]
        {
            get
            {
                return items[index];
            }
            set
            {
                items[index] = value;
            }
        }

        public void Add(T item)
        {
            if (ItemAdded != null)
                ItemAdded(this, new ListChangedEventArgs<T>() { item = item });           
            items.Add(item);
        }

        public void Clear()
        {
            items.Clear();
            if (ItemsCleared != null)
                ItemsCleared(this, new EventArgs());
        }

        public bool Contains(T item)
        {
            return items.Contains(item);
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            items.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get { return items.Count; }
        }

        /// <summary>
        /// The Contains check means ItemRemoved fires only when something was actually removed.
        /// Only the first equal element is taken out.
        /// </summary>
        public bool Remove(T item)
        {
            if (items.Contains(item))
            {
                bool retItem = items.Remove(item);
                if (ItemRemoved != null)
                    ItemRemoved(this, new ListChangedEventArgs<T>() { item = item });
                return retItem;
            }
            return false;
        }

        public IEnumerator<T> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return items.GetEnumerator();
        }

        System.Collections.Generic.IEnumerator<T> System.Collections.Generic.IEnumerable<T>.GetEnumerator()
        {
            return items.GetEnumerator();
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// Raises a single range event that sets collection and leaves item at its default.
        /// ItemAdded is not raised for each element.
        /// </summary>
        public void AddRange(List<T> collection)
        {
            items.AddRange(collection.AsEnumerable().ToList());
            if (ItemRangeAdded != null)
                ItemRangeAdded(this, new ListChangedEventArgs<T>() { collection = collection });            
        }

        /// <summary>
        /// Removes every element equal to any member of collection, duplicates included, unlike
        /// Remove. It replaces items with a new list and raises the event even when nothing
        /// matched.
        /// </summary>
        public void RemoveRange(List<T> collection)
        {
            items = items.Where(i => !collection.Contains(i)).ToList();
            if (ItemRangeRemoved != null)
                ItemRangeRemoved(this, new ListChangedEventArgs<T>() { collection = collection });
        }
    }

    /// <summary>
    /// item is filled for single-item events and collection for range events. The other one stays
    /// at its default.
    /// </summary>
    public class ListChangedEventArgs<T> : EventArgs
    {
        public T item { get; set; }

        public IEnumerable<T> collection { get; set; }
    }
}

/*
 * A locked FIFO queue that raises enqued whenever its count reaches a multiple of 1000, or on a
 * timed call when a partial batch remains, so a handler can drain it with DeQueue.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BrimeRel
{
    internal class CustomQueue<T>
    {
        
        /// <summary>
        /// Static, so all queues of the same T share this lock, and enqued handlers run while it is
        /// held.
        /// </summary>
        private static object objLock = new object();
        Queue<T> customQueue = new Queue<T>();

        #region events
        public event EventHandler enqued;

        protected virtual void OnEnQueued()
        {
            if (enqued != null)
            {
                EventArgs args = EventArgs.Empty;
                enqued(this, args);
            }
        }
        #endregion

        public virtual void EnQueue(T item)
        {
            lock (objLock)
            {
                customQueue.Enqueue(item);

                // The event fires when the 1000th, 2000th, and so on item is held, not on every
                // item.
                if (customQueue.Count % 1000 == 0)
                {
                    OnEnQueued();
                }
            }
           
        }

        /// <summary>
        /// Get all the items in queue bases on the maximum batch size.
        /// Remove all the items further
        /// </summary>
        /// <returns></returns>
        public virtual List<T> DeQueue()
        {
            List<T> queueItems = new List<T>();
            T item;

            lock (objLock)
            {
                // Loops over a snapshot copy so the live queue can be emptied in FIFO order while
                // iterating.
                foreach (T value in customQueue.ToList())
                {
                    item = customQueue.Dequeue();
                    queueItems.Add(item);
                }
            }
           
            
            return queueItems;
        }

        /// <summary>
        /// Special Functionality to send the pending queues at the tfe of day.
        /// </summary>
        public virtual void EnqueueOnTimeElapsed()
        {
            int numberOfItemsInQueue;
            
            lock (objLock)
            {
                numberOfItemsInQueue = customQueue.Count();
                // Fires only for a partial batch: 1500 items raise the event, while 0 or 2000
                // items do not.
                if (numberOfItemsInQueue % 1000 > 0)
                {
                    OnEnQueued();
                }
            }
           
        }
    }
}

/*
 * Runs queued web requests in the background and hands each response text to a caller-supplied
 * callback. Callers take the shared instance and pass a RequestStream to AddtoQueue; the polling
 * thread started by the constructor wakes on the queue's monitor, Polling removes one item, and
 * StartThread gives it its own thread, which fetches the response through the shared Connect
 * object.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;
using IDComponent.Connect;


namespace RemoteManagement
{
    /// <summary>
    /// One queued job: the request to send and an optional callback that receives the response
    /// text; ChannelOperations never reads username.
    /// </summary>
    public class RequestStream
    {
        public WebRequest request;
        public delReturnResponse CallBack;
        public string username = string.Empty;

    }

    class ChannelOperations
    {
        private static ChannelOperations instance = null;
        private Queue<RequestStream> PollingQueue;
        Thread PollingThread;
        Connect httConnect;
        private ChannelOperations()
        {
            PollingQueue = new Queue<RequestStream>();
            PollingThread = new Thread(PollingLoop);
            httConnect = new Connect();
            // As a background thread the endless polling loop does not keep the process alive once
            // foreground threads finish.
            PollingThread.IsBackground = true;
            PollingThread.Start();
        }

        private void PollingLoop()
        {
            while (true)
            {
                lock (PollingQueue)
                {
                    // The count is checked again after every wake-up, so the loop only proceeds
                    // when an item is actually present.
                    while (PollingQueue.Count == 0)
                    {
                        Monitor.Wait(PollingQueue);
                    }
                }
                // Called outside the lock; Polling takes the lock itself just for the dequeue, so
                // AddtoQueue is not blocked while a thread is started.
                Polling();
            }
        }

        public static ChannelOperations Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ChannelOperations();
                }
                return instance;
            }
        }

        public void AddtoQueue(RequestStream request)
        {
            lock (PollingQueue)
            {
                PollingQueue.Enqueue(request);
                Monitor.Pulse(PollingQueue);
            }
        }

        public bool StartThread(RequestStream request)
        {
            try
            {
                // Each request gets its own thread, so a slow server reply does not delay later
                // queued items.
                Thread NotfificationThread = new Thread(() => NotificationThread(request));
                NotfificationThread.Start();
            }
            catch
            {
            }
            return true;
        }

        private void NotificationThread(RequestStream request)
        {
            try
            {
                // Any exception from GetResponse or the callback is discarded, and on a failed
                // fetch the callback is not invoked.
                string cnn = httConnect.GetResponse(request.request);
                if (request.CallBack != null)
                {
                    request.CallBack(cnn);
                }
            }
            catch
            {
            }
        }

        public void Polling()
        {
            try 
            {
                // Queue<T> is not thread-safe, so access is guarded by a lock on the queue.
                RequestStream request;
                lock (PollingQueue)
                {
                    request = PollingQueue.Dequeue();
                }
                if (request != null)
                {
                    StartThread(request);
                }
            } 
            catch (Exception) 
            { 
            }
        }
    }
}

/*
 * Sends queued mail on a single background thread that is shared through static methods.
 * AssignMessage starts the thread on first use, enqueues the message and returns the queue length.
 * The thread sends messages one at a time through NetHelper.SendMail, pausing briefly between
 * sends.
 */
using System.Collections.Generic;
using System.Threading;

using DotNetNuke.Common;
using DotNetNuke.Common.Utilities;

namespace NorteNor.Modules.PhotoAlbums
{
    public class MailScheduler
    {

        private static Worker worker = new Worker();

        private sealed class Worker
        {
            private Thread worker;

            private Queue<EmailInfo> queueMessage;

            private bool working = false;

            public int Count
            {
                get { lock (this) { return queueMessage == null ? 0 : queueMessage.Count; } }
            }

            public Worker() { }

            public void Start()
            {
                lock (this)
                {
                    // Only the first call sets things up. A restart after Stop begins with a new,
                    // empty queue.
                    if (!working)
                    {
                        working = true;
                        queueMessage = new Queue<EmailInfo>();
                        worker = new Thread(new ThreadStart(WorkerHandler));
                        worker.IsBackground = true;
                        worker.Priority = ThreadPriority.BelowNormal;
                        worker.Start();
                    }
                }
            }

            public void Stop()
            {
                // Clears the flag so the loop exits within about a second, then waits for the
                // thread to finish.
                if (working)
                {
                    working = false;
                    worker.Join();
                }
            }

            public int AssignMessage(EmailInfo message)
            {
                lock (this)
                {
                    // Start is called inside the same lock, so the queue exists before the
                    // enqueue.
                    Start();
                    queueMessage.Enqueue(message);
                    return Count;
                }
            }

            ~Worker()
            {
                Stop();
            }

            private void WorkerHandler()
            {
                working = true;
                while (working)
                {
                    while (Count > 0)
                    {
                        try
                        {
                            EmailInfo message;
                            lock (this) { message = queueMessage.Dequeue(); }
                            NetHelper.SendMail(message);
                        }
                        finally
                        {
                            // Pauses 50 ms after each send, even when the send throws; when the
                            // queue is empty, the loop waits 1 s before checking again.
                            Thread.Sleep(50);
                        }
                    }

                    Thread.Sleep(1000);
                }
            }
        }

        public static int AssignMessage(EmailInfo message)
        {
            return worker.AssignMessage(message);
        }

        public static void Start()
        {
            worker.Start();
        }

        public static void Stop()
        {
            worker.Stop();
        }

        public static int Count()
        {
            return worker.Count;
        }

       
    }

    
}

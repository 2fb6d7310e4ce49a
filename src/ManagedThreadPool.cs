/*
 * Runs short jobs off the request on the .NET thread pool: the album editor's tag and category
 * updates, thumbnail generation and the move of synchronised files. A job that throws is written to
 * the error output and dropped, so that it cannot end the application as an unhandled exception on
 * a pool thread would.
 */
using System;
using System.Threading;

namespace NorteNor.Modules.PhotoAlbums
{
    /// <summary>
    /// 后台线程池
    /// </summary>
    public static class ManagedThreadPool
    {
        /// <summary>
        /// Queues the callback with its state; false when the pool refused it
        /// </summary>
        public static bool QueueUserWorkItem(WaitCallback callback, object state)
        {
            if (callback == null) throw new ArgumentNullException("callback");
            return ThreadPool.QueueUserWorkItem(delegate(object s)
            {
                try
                {
                    callback(s);
                }
                catch (Exception exc)
                {
                    Console.Error.WriteLine(exc);
                }
            }, state);
        }
    }
}

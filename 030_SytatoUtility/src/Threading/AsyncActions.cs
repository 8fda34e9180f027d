using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using Sytato.Utility.Net;

namespace Sytato.Utility.Threading
{
    /// <summary>
    /// Provides access to useful <see cref="AsyncActions"/>.
    /// </summary>
    public static class AsyncActions
    {
        /// <summary>
        /// Passes execution to a new action that can be canceled by a call to
        /// <see cref="AsyncWorkItem.RequestCancel"/>.
        /// </summary>
        public static AsyncAction AllowCancel
        {
            get
            {
                // A new instance every time, because an action instance belongs to one point in
                // one sequence.
                return new AllowCancelAsyncAction();
            }
        }

        /// <summary>
        /// Passes execution to a new thread.
        /// </summary>
        /// <returns>An <see cref="AsyncAction"/> that will continue on its own thread.</returns>
        public static AsyncAction SwitchToNewThread
        {
            get
            {
                // A new instance per access, like the other switching properties.
                return new WorkerThreadAsyncAction();
            }
        }

        /// <summary>
        /// Passes execution to a new thread and allows for initialization logic to be run on the thread
        /// before any other <see cref="AsyncAction"/> work is performed.
        /// </summary>
        /// <param name="fnInitThread">The delegate that is responsible for initializing the new thread.</param>
        /// <returns>An <see cref="AsyncAction"/> that will continue on its own thread.</returns>
        public static AsyncAction SwitchToNewThreadWithInitialization(Action<Thread> fnInitThread)
        {
            return new WorkerThreadAsyncAction(fnInitThread);
        }

        /// <summary>
        /// Passes execution to the <see cref="AsyncWorkItem.Current"/> item's associated
        /// <see cref="ISynchronizationContext"/>. The current action must have been started on
        /// an item which is associated with a synchronization context.
        /// </summary>
        /// <returns>An <see cref="AsyncAction"/> that will continue on its synchronization context.</returns>
        /// <remarks>This uses ExecutionPriority.Normal.</remarks>
        public static AsyncAction SwitchToSyncContext
        {
            get
            {
                return SwitchToSyncContextWithPriority(ExecutionPriority.Normal);
            }
        }

        /// <summary>
        /// Passes execution to an available thread-pool thread.
        /// </summary>
        /// <returns>An <see cref="AsyncAction"/> that will continue on a thread-pool thread.</returns>
        public static AsyncAction SwitchToThreadPool
        {
            get
            {
                return new ThreadPoolAsyncAction();
            }
        }

        /// <summary>
        /// Waits to continue on a thread-pool thread after the specified <paramref name="delay"/>.
        /// </summary>
        /// <param name="delay">The delay to wait.</param>
        /// <returns>An <see cref="AsyncAction"/> that resumes after <paramref name="delay"/>
        /// and waits for a thread to become available.</returns>
        public static AsyncAction SwitchToThreadPoolAfterDelay(TimeSpan delay)
        {
            return new TimerAsyncAction(delay);
        }

        /// <summary>
        /// Passes execution to the <see cref="AsyncWorkItem.Current"/> item's associated
        /// <see cref="ISynchronizationContext"/>. The current action must have been started on
        /// an item which is associated with a synchronization context.
        /// </summary>
        /// <param name="priority">A value that determines the priority with which the resulting
        /// action will be executed by the <see cref="ISynchronizationContext"/>.</param>
        /// <returns>An <see cref="AsyncAction"/> that will continue on its synchronization context
        /// with the specified <paramref name="priority"/>.</returns>
        public static AsyncAction SwitchToSyncContextWithPriority(ExecutionPriority priority)
        {
            return new SyncContextAsyncAction(priority);
        }

        /// <summary>
        /// Returns an <see cref="AsyncAction"/> that waits for an IAsyncResult method to complete.
        /// </summary>
        /// <param name="amt">An <see cref="AsyncMethodTracker"/> which manages the lifetime
        /// of the IAsyncResult method (at all times whether it is pending or not).</param>
        /// <returns>A <see cref="AsyncAction"/> that asynchronously waits for the method to complete.</returns>
        public static AsyncAction WaitForAsyncMethod(AsyncMethodTracker amt)
        {
            return new AsyncMethodAsyncAction(amt);
        }

        /// <summary>
        /// Returns an <see cref="AsyncAction"/> that waits for an IAsyncResult method to complete.
        /// </summary>
        /// <param name="fnBegin">A method to invoke to begin the asynchronous method call.</param>
        /// <param name="fnEnd">A method to invoke to end the asynchronous method call.</param>
        /// <returns>A <see cref="AsyncAction"/> that asynchronously waits for the method to complete.</returns>
        public static AsyncMethodAsyncActionVoid WaitForAsyncMethod(
            Func<AsyncCallback, object, IAsyncResult> fnBegin, Action<IAsyncResult> fnEnd)
        {
            return AsyncMethodAsyncActionVoid.Create(fnBegin, fnEnd, null);
        }

        /// <summary>
        /// Returns an <see cref="AsyncAction"/> that waits for an IAsyncResult method to complete.
        /// </summary>
        /// <param name="fnBegin">A method to invoke to begin the asynchronous method call.</param>
        /// <param name="fnEnd">A method to invoke to end the asynchronous method call.</param>
        /// <param name="fnCancel">The method to call on cancellation, or null to do nothing.</param>
        /// <returns>A <see cref="AsyncAction"/> that asynchronously waits for the method to complete.</returns>
        public static AsyncMethodAsyncActionVoid WaitForAsyncMethod(
            Func<AsyncCallback, object, IAsyncResult> fnBegin, Action<IAsyncResult> fnEnd,
            Action fnCancel)
        {
            return AsyncMethodAsyncActionVoid.Create(fnBegin, fnEnd, fnCancel);
        }

        /// <summary>
        /// Returns an <see cref="AsyncAction"/> that waits for an IAsyncResult method to complete,
        /// returning its result.
        /// </summary>
        /// <typeparam name="T">The return value of the IAsyncResult method.</typeparam>
        /// <param name="fnBegin">A method to invoke to begin the asynchronous method call.</param>
        /// <param name="fnEnd">A method to invoke to end the asynchronous method call.</param>
        /// <returns>An <see cref="AsyncAction"/> that asynchronously waits for the method to complete,
        /// returning its result.</returns>
        public static AsyncMethodAsyncAction<T> WaitForAsyncMethod<T>(
            Func<AsyncCallback, object, IAsyncResult> fnBegin, Func<IAsyncResult, T> fnEnd)
        {
            return AsyncMethodAsyncAction<T>.Create(fnBegin, fnEnd, null);
        }

        /// <summary>
        /// Returns an <see cref="AsyncAction"/> that waits for an IAsyncResult method to complete,
        /// returning its result.
        /// </summary>
        /// <typeparam name="T">The return value of the IAsyncResult method.</typeparam>
        /// <param name="fnBegin">A method to invoke to begin the asynchronous method call.</param>
        /// <param name="fnEnd">A method to invoke to end the asynchronous method call.</param>
        /// <param name="fnCancel">The method to call on cancellation, or null to do nothing.</param>
        /// <returns>An <see cref="AsyncAction"/> that asynchronously waits for the method to complete,
        /// returning its result.</returns>
        public static AsyncMethodAsyncAction<T> WaitForAsyncMethod<T>(
            Func<AsyncCallback, object, IAsyncResult> fnBegin, Func<IAsyncResult, T> fnEnd,
            Action fnCancel)
        {
            return AsyncMethodAsyncAction<T>.Create(fnBegin, fnEnd, fnCancel);
        }

        /// <summary>
        /// Returns an <see cref="AsyncAction"/> that waits for a <see cref="Task"/> to complete.
        /// </summary>
        /// <param name="task">The <see cref="Task"/> to wait for.</param>
        /// <returns>An <see cref="AsyncAction"/>.</returns>
        public static TaskAsyncAction WaitForTask(Task task)
        {
            if (task == null)
            {
                throw new ArgumentNullException("task");
            }

            return new TaskAsyncAction(task);
        }

        /// <summary>
        /// Returns an <see cref="AsyncAction"/> that waits for a
        /// <see cref="Task{TResult}"/> to complete.
        /// </summary>
        /// <typeparam name="T">The type of the result returned by <paramref name="task"/>.</typeparam>
        /// <param name="task">The <see cref="Task{TResult}"/> to wait for.</param>
        /// <returns>An <see cref="AsyncAction"/> that can be used to access the
        /// result from <paramref name="task"/>.</returns>
        public static TaskAsyncAction<T> WaitForTask<T>(Task<T> task)
        {
            if (task == null)
            {
                throw new ArgumentNullException("task");
            }

            return new TaskAsyncAction<T>(task);
        }

        /// <summary>
        /// Returns an <see cref="AsyncAction"/> that waits for a web response to return.
        /// </summary>
        /// <param name="request">The web request.</param>
        /// <returns>An <see cref="AsyncAction"/> that reports the web response.</returns>
        public static AsyncMethodAsyncAction<WebResponse> WaitForWebResponse(WebRequest request)
        {
            // Abort is the cancel hook, so canceling the work item makes EndGetResponse finish
            // with an exception rather than leaving the request hanging.
            return AsyncMethodAsyncAction<WebResponse>.Create(
                request.BeginGetResponse,
                request.EndGetResponse,
                request.Abort);
        }

        /// <summary>
        /// Returns an <see cref="AsyncAction"/> that waits for an HTTP web response to return.
        /// </summary>
        /// <param name="request">The web request.</param>
        /// <returns>An <see cref="AsyncAction"/> that reports the web response.</returns>
        public static AsyncMethodAsyncAction<HttpWebResponse> WaitForHttpWebResponse(WebRequest request)
        {
            // The request must really be an HttpWebRequest; any other WebRequest type throws
            // InvalidCastException when the response is ended.
            return AsyncMethodAsyncAction<HttpWebResponse>.Create(
                request.BeginGetResponse,
                (IAsyncResult a) => HttpWebRequestUtility.EndGetHttpResponse((HttpWebRequest)request, a),
                request.Abort);
        }
        
        /// <summary>
        /// Returns an <see cref="AsyncAction"/> that waits for an HTTP web response from a request
        /// created with the specified <paramref name="webRequestFactory"/> for the
        /// specified <paramref name="uri"/> and reads the response using the specified
        /// <paramref name="readResponseStream"/>.
        /// </summary>
        /// <param name="webRequestFactory">The web request factory used to create an
        /// <see cref="HttpWebRequest"/> instance for accessing the specified
        /// <paramref name="uri"/>.</param>
        /// <param name="uri">The URI to get.</param>
        /// <param name="readResponseStream">The method to use to read the response stream.</param>
        /// <returns>An <see cref="AsyncAction"/> that reports the web response.</returns>
        public static AsyncMethodAsyncAction<T> WaitForHttpGet<T>(IHttpWebRequestFactory webRequestFactory,
            Uri uri, Func<Stream, T> readResponseStream)
        {
            // The request object is created here, before the action starts, so a failing factory
            // throws on the calling thread.
            var request = new HttpRequest<T>(webRequestFactory, uri, readResponseStream);
            return AsyncMethodAsyncAction<T>.Create(request.BeginGet, request.EndGet, request.Abort);
        }

        /// <summary>
        /// Adapts an HttpWebRequest and a stream reader into the Begin, End and Abort triple that
        /// AsyncMethodAsyncAction expects.
        /// </summary>
        private sealed class HttpRequest<T>
        {
            public HttpRequest(IHttpWebRequestFactory factory, Uri uri, Func<Stream, T> readResponseStream)
            {
                m_request = factory.CreateHttpWebRequest(uri);
                m_readResponseStream = readResponseStream;
            }

            public IAsyncResult BeginGet(AsyncCallback callback, object state)
            {
                AsyncResult<T> asyncResult = new AsyncResult<T>(callback, state);
                bool runInline = Thread.CurrentThread.IsThreadPoolThread;
                // Starting the request can block while DNS resolves or a connection opens, so it
                // runs only on a thread-pool thread.
                WaitCallback startGet = delegate (object _)
                    {
                        // Set inside the delegate so the callback is built once, when
                        // BeginGetResponse is first called.
                        AsyncCallback getResponseCallback = null;
                        try
                        {
                            m_request.BeginGetResponse(getResponseCallback ?? (getResponseCallback =
                                delegate (IAsyncResult ar)
                                    {
                                        // The response stream is read inside the completion
                                        // callback, so a slow reader holds an I/O thread.
                                        T result = default(T);
                                        try
                                        {
                                            result = HttpWebRequestUtility.ReadResponseStream(m_request, ar, m_readResponseStream);
                                        }
                                        catch (Exception ex)
                                        {
                                            m_exception = ExceptionDispatchInfo.Capture(ex);
                                        }
                                        asyncResult.Finish(result, ar.CompletedSynchronously && runInline);
                                    }), null);
                        }
                        catch (WebException)
                        {
                            // A WebException thrown while starting finishes the result with a
                            // default value, as one thrown while reading the response does, and is
                            // reported as completed synchronously only when started inline.
                            asyncResult.Finish(default(T), runInline);
                        }
                    };

                // A pool thread can start the request directly, which saves a queue hop.
                if (runInline)
                {
                    startGet(null);
                }
                else
                {
                    ThreadPool.QueueUserWorkItem(startGet);
                }
                return asyncResult;
            }

            public T EndGet(IAsyncResult asyncResult)
            {
                // Throws InvalidCastException for any IAsyncResult not created by BeginGet.
                T result = ((AsyncResult<T>)asyncResult).EndInvoke();
                if (m_exception != null)
                {
                    m_exception.Throw();
                }
                return result;
            }

            public void Abort()
            {
                m_request.Abort();
            }

            private readonly HttpWebRequest m_request;
            private readonly Func<Stream, T> m_readResponseStream;
            private volatile ExceptionDispatchInfo m_exception;
        }
        
        /// <summary>
        /// Returns an <see cref="AsyncAction"/> that waits for an <see cref="AsyncWorkItem"/>
        /// to complete.
        /// </summary>
        /// <param name="item">An item.</param>
        /// <returns>An <see cref="AsyncAction"/>.</returns>
        public static AsyncWorkItemAsyncAction WaitForAsyncWorkItem(AsyncWorkItem item)
        {
            return new AsyncWorkItemAsyncAction(item);
        }

        /// <summary>
        /// Returns an <see cref="AsyncAction"/> that completes the current action and
        /// returns a specific result.
        /// </summary>
        /// <typeparam name="T">The type of result to return.  This may be inferred with C#.</typeparam>
        /// <param name="result">The result to return.</param>
        /// <returns>An action.</returns>
        /// <remarks>
        /// Works similar to Task.FromResult.
        /// </remarks>
        public static AsyncAction Return<T>(T result)
        {
            return new ResultAsyncAction<T>(result);
        }

        /// <summary>
        /// Returns an <see cref="AsyncAction"/> that executes a sequence of actions on a seperately
        /// tracked <see cref="AsyncWorkItem"/>.  The item will run in seperate from the current work item
        /// using the same <see cref="ISynchronizationContext"/> as <see cref="AsyncWorkItem.Current"/>.
        /// </summary>
        /// <param name="seq">The sequence of actions to be run sequentially.</param>
        /// <param name="childWorkItem">Returns the work item created, which may be used to cancel, etc.</param>
        /// <returns>An action that will run the sequence.</returns>
        public static AsyncAction Execute(this IEnumerable<AsyncAction> seq, out AsyncWorkItem childWorkItem)
        {
            AsyncWorkItem<VoidType> childWorkItemT;
            // Forwarded as VoidType; the out item is widened to the non-generic AsyncWorkItem.
            AsyncAction next = Execute<VoidType>(seq, AsyncWorkOptions.None, out childWorkItemT);
            childWorkItem = childWorkItemT;
            return next;
        }
         
        /// <summary>
        /// Returns an <see cref="AsyncAction"/> that executes a sequence of actions on a seperately
        /// tracked <see cref="AsyncWorkItem"/>.  The item will run in seperate from the current work item
        /// using the same <see cref="ISynchronizationContext"/> as <see cref="AsyncWorkItem.Current"/>.
        /// </summary>
        /// <param name="seq">The sequence of actions to be run sequentially.</param>
        /// <param name="options">Options for the work item.</param>
        /// <param name="childWorkItem">Returns the work item created, which may be used to cancel, etc.</param>
        /// <returns>An action that will run the sequence.</returns>
        public static AsyncAction Execute(IEnumerable<AsyncAction> seq, AsyncWorkOptions options,
            out AsyncWorkItem childWorkItem)
        {
            AsyncWorkItem<VoidType> childWorkItemT;
            AsyncAction next = Execute<VoidType>(seq, options, out childWorkItemT);
            childWorkItem = childWorkItemT;
            return next;
        }

        /// <summary>
        /// Returns an <see cref="AsyncAction"/> that executes a sequence of actions on a seperately
        /// tracked <see cref="AsyncWorkItem"/>.  The item will run in seperate from the current work item
        /// using the same <see cref="ISynchronizationContext"/> as <see cref="AsyncWorkItem.Current"/>.
        /// </summary>
        /// <typeparam name="T">The return type of the sequence.</typeparam>
        /// <param name="seq">The sequence of actions to be run sequentially.</param>
        /// <param name="childWorkItem">Returns the work item created, which may be used to cancel and retrieve
        /// results.</param>
        /// <returns>An action that will run the sequence.</returns>
        public static AsyncAction Execute<T>(IEnumerable<AsyncAction> seq, out AsyncWorkItem<T> childWorkItem)
        {
            return Execute(seq, AsyncWorkOptions.None, out childWorkItem);
        }

        /// <summary>
        /// Returns an <see cref="AsyncAction"/> that executes a sequence of actions on a seperately
        /// tracked <see cref="AsyncWorkItem"/>.  The item will run in seperate from the current work item
        /// using the same <see cref="ISynchronizationContext"/> as <see cref="AsyncWorkItem.Current"/>.
        /// </summary>
        /// <typeparam name="T">The return type of the sequence.</typeparam>
        /// <param name="seq">The sequence of actions to be run sequentially.</param>
        /// <param name="options">Options for the work item.</param>
        /// <param name="childWorkItem">Returns the work item created, which may be used to cancel and retrieve
        /// results.</param>
        /// <returns>An action that will run the sequence.</returns>
        public static AsyncAction Execute<T>(IEnumerable<AsyncAction> seq, AsyncWorkOptions options, 
            out AsyncWorkItem<T> childWorkItem)
        {
            // Must be called from inside a running sequence, because the child takes its group,
            // its token and its synchronization context from the current item.
            Verify.IsNotNull(AsyncWorkItem.Current);
            ISynchronizationContextProvider provider = AsyncWorkItem.Current as ISynchronizationContextProvider;
            Verify.IsNotNull(provider);

            // The child shares the parent's cancellation token, so canceling the parent cancels
            // the child too.
            AsyncWorkItemController<T> controller = AsyncWorker.Start<T>(AsyncWorkItem.Current.Group, seq, options,
                AsyncWorkItem.Current.CancellationToken, provider.SynchronizationContext);

            childWorkItem = controller.AsyncWorkItem;
            // The returned action waits for the child; the caller can still use childWorkItem for
            // its own cancel or result.
            return new AsyncWorkItemAsyncAction(childWorkItem);
        }
    }
}

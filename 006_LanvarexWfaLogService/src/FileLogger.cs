/*
 * Buffers log lines in a queue and appends them to the file named by WriteLocationToken. A flush
 * happens when the queue reaches bufferSize, or when a one-shot timer fires after writeDelay
 * milliseconds. A full buffer or the timer calls WriteAsynchronously, which runs WriteImmediately
 * on another thread through the delegate's BeginInvoke, and AsyncCallback completes that call.
 * Write, Dump, ReleaseResources and WriteImmediately all lock the instance, so enqueueing,
 * flushing and reading the file do not interleave.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Timers;
using System.Linq;
using System.Collections;
using System.Runtime.Remoting.Messaging;

namespace Lanvarex.Wfa.LogService
{
    public class FileLogger : Logger
    {
        /// <summary>
        /// Matches WriteImmediately's signature so it can be started with BeginInvoke.
        /// </summary>
        private delegate void AsyncWrite(Queue<string> messages);
        /// <summary>
        /// Queue length at which Write stops waiting for the timer and flushes at once.
        /// </summary>
        private int bufferSize;
        private Queue<String> messageQueue;
        /// <summary>
        /// The constructor does not start it; Write enables it and Timer_Elapsed disables it after
        /// one tick, so it acts as a one-shot delay.
        /// </summary>
        private System.Timers.Timer timer;
        private double writeDelay;

        public override void ReleaseResources()
        {
            lock (this)
            {
                try
                {
                    // Flushes on the calling thread, so queued lines reach the file before the
                    // logger is dropped; any write exception is swallowed.
                    if (messageQueue.Count > 0)
                    {
                        WriteImmediately(messageQueue);
                    }
                }
                catch (Exception)
                {
                }
            }
        }
        //
        // Constructors:
        //
        public FileLogger(string name)
            : base(name)
        {
            bufferSize = 10;
            messageQueue = new Queue<String>();
            writeDelay = 1000.0;
            timer = new System.Timers.Timer(writeDelay);
            timer.Elapsed += new System.Timers.ElapsedEventHandler(this.Timer_Elapsed);
        }

        /// <summary>
        /// Runs on a timer thread without taking the instance lock, starts an async flush if
        /// anything is queued, then disables the timer until the next Write.
        /// </summary>
        private void Timer_Elapsed(object source, ElapsedEventArgs e)
        {
            if (this.messageQueue.Count > 0)
            {
                this.WriteAsynchronously();
            }
            Monitor.Enter((object)this.timer);
            this.timer.Enabled = false;
            Monitor.Exit((object)this.timer);
        }

        private void AsyncCallback(IAsyncResult asyncResult)
        {
            // EndInvoke must be called on the delegate that started the call, which is recovered
            // here from the AsyncResult.
            AsyncResult asyncResult1 = (AsyncResult)asyncResult;
            FileLogger.AsyncWrite asyncWrite = (FileLogger.AsyncWrite)asyncResult1.AsyncDelegate;
            asyncWrite.EndInvoke(asyncResult);
        }

        public override String Dump()
        {
            Monitor.Enter((object)this);
            try
            {
                string str;
                // FileMode.Open throws if no flush has created the file yet; the catch then
                // returns an empty string. Lines still queued are not included.
                using (FileStream fileStream = new FileStream(WriteLocationToken, FileMode.Open))
                {
                    using (StreamReader streamReader = new StreamReader((Stream)fileStream))
                    {
                        str = streamReader.ReadToEnd();
                    }
                }
                return str;
            }
            catch (Exception)
            {
                return "";
            }
            finally
            {
                Monitor.Exit((object)this);
            }
        }

        protected override void Write(string message)
        {
            Monitor.Enter((object)this);
            try
            {
                if (String.IsNullOrEmpty(message))
                {
                    message = "<leere Nachricht>";
                }
                this.messageQueue.Enqueue(message);
                // Example: with bufferSize 10, messages one to nine only arm the timer, and the
                // tenth triggers a flush.
                if (this.messageQueue.Count < this.bufferSize)
                {
                    if (!this.timer.Enabled)
                    {
                        this.timer.Enabled = true;
                    }
                }
                else
                {
                    this.WriteAsynchronously();
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                Monitor.Exit((object)this);
            }
        }

        private void WriteAsynchronously()
        {
            FileLogger.AsyncWrite asyncWrite =  new FileLogger.AsyncWrite(this.WriteImmediately);
            // The live queue is passed rather than a copy, so lines enqueued before the worker
            // gets the lock go out in the same pass.
            asyncWrite.BeginInvoke(this.messageQueue, new System.AsyncCallback(this.AsyncCallback), (object)null);
        }

        private void WriteImmediately(Queue<string> messages)
        {
            Monitor.Enter((object)this);
            try
            {
                // Append creates the file if needed; if writing fails, messages not yet dequeued
                // stay queued for the next flush.
                using (FileStream fileStream = new FileStream(WriteLocationToken, FileMode.Append))
                {
                    using (StreamWriter streamWriter = new StreamWriter((Stream)fileStream))
                    {
                        while (messages.Count > 0)
                        {
                            streamWriter.WriteLine(messages.Dequeue());
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                Monitor.Exit((object)this);
            }
        }
    }
}

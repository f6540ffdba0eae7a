/*
 * Holds progress state for a progress ring without touching the UI itself. Show, the Set methods
 * and Close update Value and Message and raise events, which a window turns into UI changes. Show
 * creates a new CancellationTokenSource, exposed as cts, which Close disposes and clears. The
 * methods ending in 2 report through Progress<T>. That type posts to the synchronization context
 * captured in the constructor, so when the control is built on the UI thread these methods can be
 * called from background threads.
 */
using System;
using System.Windows;
using System.Threading;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;

namespace Lanvalor.TL1_Win.Views
{
    public class SmallProgressControl
    {
        Progress<int> _progress;
        Progress<string> _progressMsg;
        CancellationTokenSource _cancellationTokenSource = null;

        /// <summary>
        /// The events are invoked with no null check, so each one needs a handler attached before
        /// Show, Close or a Set method runs.
        /// </summary>
        public event EventHandler EventShowProgressRing;
        public event EventHandler EventCloseProgressRing;
        public event EventHandler EventSetProgressRingValue;


        public double Value { get; private set; }
        public String Message { get; private set; }


        public CancellationTokenSource cts
        {
            get { return _cancellationTokenSource; }
        }
        void _ShowProgress(int percent)
        {
            SetProgressValue(percent);
        }

        void _ShowMessage(string message)
        {
            this.SetProgressMessage(message);
        }


        //-------------------------------------------------------
        public SmallProgressControl()
        {
            this._progress = new Progress<int>(_ShowProgress);
            this._progressMsg = new Progress<string>(_ShowMessage);
        }


        public void Close()
        {
            EventCloseProgressRing(this, EventArgs.Empty);
            if (_cancellationTokenSource != null)
            {
                this._cancellationTokenSource.Dispose();
                this._cancellationTokenSource = null;
            }
        }



        public void Show(string message)
        {
            // Each Show starts a new cancellation scope. Value carries over from the last run
            // until SetProgressValue is called again.
            this._cancellationTokenSource = new CancellationTokenSource();
            Message = message;

            EventShowProgressRing(this, new SmallProgressControlArgs(Message, Value));
        }

        public void SetProgressValue(double value)
        {
            Value = value;
            EventSetProgressRingValue(this, new SmallProgressControlArgs(Message, Value));
        }

        public void SetProgressMessage(string message)
        {
            Message = message;
            EventSetProgressRingValue(this, new SmallProgressControlArgs(Message, Value));
        }

        /// <summary>
        /// The value is truncated to int, so 42.9 reports 42. The handler then calls
        /// SetProgressValue on the captured context.
        /// </summary>
        public void SetProgressValue2(double value)
        {
            ((IProgress<int>)this._progress).Report((int)value);

        }


        public void SetProgressMessage2(string message)
        {
            ((IProgress<String>)this._progressMsg).Report(message);
        }

    }

    public class SmallProgressControlArgs : EventArgs
    {
        public double Value;
        public string Message;

        /// <summary>
        /// The parameter order is message first, then value.
        /// </summary>
        public SmallProgressControlArgs(string _Message, double _Value)
        {
            Value = _Value;
            Message = _Message;
        }
    }
}

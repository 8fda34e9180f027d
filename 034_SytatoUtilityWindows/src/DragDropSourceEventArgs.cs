/*
 * Argument types for the drag start events. DragStartEventArgs carries the data and allowed
 * effects that handlers may replace, and lets them subscribe Started and Finished callbacks that
 * DragDropSource invokes just before and just after the blocking drag. DragFinishEventArgs reports
 * the resulting effects together with the start arguments.
 */
using System;
using System.Windows;
using Sytato.Utility;

namespace Sytato.Utility.Windows
{
    public sealed class DragStartEventArgs : RoutedEventArgs
    {
        private DragStartEventHandler m_fnStarted;
        private DragFinishEventHandler m_fnFinished;

        /// <summary>
        /// Setting this to null in a handler stops the drag from starting.
        /// </summary>
        public DataObject Data { get; set; }

        public DragDropEffects Effects { get; set; }

        public event DragStartEventHandler Started
        {
            add { m_fnStarted += value; }
            remove { m_fnStarted -= value; }
        }

        public event DragFinishEventHandler Finished
        {
            add { m_fnFinished += value; }
            remove { m_fnFinished -= value; }
        }

        /// <summary>
        /// Internal, so only this assembly creates start arguments and raises the start events.
        /// </summary>
        internal DragStartEventArgs()
        {
        }

        internal void RaiseStarted(object sender, DragStartEventArgs e)
        {
            if (m_fnStarted != null)
            {
                m_fnStarted(sender, e);
            }
        }

        internal void RaiseFinished(object sender, DragDropEffects effects, DragStartEventArgs e)
        {
            if (m_fnFinished != null)
            {
                // A new finish argument object is built on each call, pairing the outcome with
                // these start arguments.
                m_fnFinished(sender, new DragFinishEventArgs(effects, e));
            }
        }
    }

    public sealed class DragFinishEventArgs : EventArgs
    {
        private readonly DragDropEffects m_effects;
        private readonly DragStartEventArgs m_eStart;

        public DragDropEffects Effects
        {
            get { return m_effects; }
        }

        public DragStartEventArgs StartEventArgs
        {
            get { return m_eStart; }
        }

        internal DragFinishEventArgs(DragDropEffects effects, DragStartEventArgs eStart)
        {
            m_effects = effects;
            m_eStart = eStart;
        }
    }
}

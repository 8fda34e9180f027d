/*
 * Exposes a PrintQueue's name, driver, location, comment and status as bindable properties and
 * keeps them current by polling. Activation schedules DoRefresh on a DispatcherCaller created with
 * normal priority and a one-second TimeSpan. Each DoRefresh snapshots the values, refreshes the
 * queue and raises PropertyChanged only for values that differ. It then schedules itself again, so
 * polling continues until OnDeactivated or Dispose cancels it. The property-name strings passed to
 * RaisePropertyChanged are computed once in the static constructor from lambdas.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;
using System.Printing;
using System.Windows.Threading;

using Sytato.Utility.Logging;

namespace Sytato.Utility.Windows.Printing
{
    public sealed class PrintSetupPrinter : DataModel, IDisposable
    {
        private static readonly Logger Log = LogManager.GetLogger("PrintSetupPrinter");

        /// <summary>
        /// Filled by the static constructor from property lambdas rather than literals, so renaming
        /// a property keeps these names matching.
        /// </summary>
        public static readonly String NameProperty;
        public static readonly String DriverNameProperty;
        public static readonly String LocationProperty;
        public static readonly String CommentProperty;
        public static readonly String StatusProperty;

        /// <summary>
        /// Not readonly because Dispose hands it by reference to DisposableUtility.Dispose.
        /// </summary>
        private PrintQueue m_queue;
        private readonly DispatcherCaller m_callerRefresh;

        public String Name { get { return m_queue.FullName; } }
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "It's an MVVM property.")]
        public String DriverName { get { return m_queue.QueueDriver.Name; } }
        public String Location
        { get
        {
            // A null or empty location falls back to the queue's port name.
            String strLocation = m_queue.Location;
            if (!StringUtility.IsNullOrEmpty(strLocation))
                return strLocation;
            else
                return m_queue.QueuePort.Name;
        } }
        public String Comment { get { return m_queue.Comment; } }
        public PrintQueueStatus Status
        { get
        {
            // QueueStatus can throw PrintSystemException. The exception is logged and mapped to
            // NotAvailable, so neither this getter nor the comparison in DoRefresh throws.
            try
            {
                return m_queue.QueueStatus;
            }
            catch (PrintSystemException)
            {
                Log.Warn("Can't get QueueStatus for '{0}'; returning NotAvailable.", m_queue.FullName);
                return PrintQueueStatus.NotAvailable;
            }
        }}

        private void DoRefresh()
        {
            // The getters read live from the queue, so the old values must be captured before
            // Refresh.
            String strNameOld = Name;
            String strDriverNameOld = DriverName;
            String strLocationOld = Location;
            String strCommentOld = Comment;
            PrintQueueStatus statusQueueOld = Status;

            // A failed refresh is ignored; the comparisons then run against unchanged data, and
            // the rescheduled call tries again.
            try { m_queue.Refresh(); }
            catch (PrintSystemException) { /* Give up for this time. */ }

            if (strNameOld != Name)
                RaisePropertyChanged(NameProperty);
            if (strDriverNameOld != DriverName)
                RaisePropertyChanged(DriverNameProperty);
            if (strLocationOld != Location)
                RaisePropertyChanged(LocationProperty);
            if (strCommentOld != Comment)
                RaisePropertyChanged(CommentProperty);
            if (statusQueueOld != Status)
                RaisePropertyChanged(StatusProperty);

            m_callerRefresh.CallSoon();
        }

        public void Dispose()
        {
            DisposableUtility.Dispose(ref m_queue);
            m_callerRefresh.Cancel();
        }

        protected override void OnActivated()
        {
            // Skips scheduling when a refresh is already pending, so repeated activation does not
            // start a second polling chain.
            if (!m_callerRefresh.IsPending)
                m_callerRefresh.CallSoon();
        }

        protected override void OnDeactivated()
        {
            m_callerRefresh.Cancel();
        }

        internal PrintSetupPrinter(PrintQueue queue)
        {
            m_queue = queue;
            m_callerRefresh = new DispatcherCaller(DispatcherPriority.Normal, TimeSpan.FromSeconds(1),
                DoRefresh);
        }

        static PrintSetupPrinter()
        {
            NameProperty = ExpressionUtility.GetPropertyName((PrintSetupPrinter x) => x.Name);
            DriverNameProperty = ExpressionUtility.GetPropertyName((PrintSetupPrinter x) => x.DriverName);
            LocationProperty = ExpressionUtility.GetPropertyName((PrintSetupPrinter x) => x.Location);
            CommentProperty = ExpressionUtility.GetPropertyName((PrintSetupPrinter x) => x.Comment);
            StatusProperty = ExpressionUtility.GetPropertyName((PrintSetupPrinter x) => x.Status);
        }

        internal PrintQueue Queue { get { return m_queue; } }
    }
}

/*
 * Shows log lines in a grid with one column. On load it registers a listener with the given
 * retriever and replays the existing log, and closing the form removes that listener. Each new
 * entry is numbered and appended on the UI thread.
 */
using System;
using System.Windows.Forms;
using Dradavio;
using System.Reflection;

namespace Dradavio
{
    public partial class LogView : Form
    {
        private ILogRetriever logRetriever;

        /// <summary>
        /// Running row number, starting at 1. ClearButton_Click empties the grid but leaves this
        /// counter alone, so numbering carries on after a clear.
        /// </summary>
        protected int currentLogLine = 1;

        public LogView(ILogRetriever log)
        {
            InitializeComponent();

            logRetriever = log;
        }

        private void CopyLogButton_Click(object sender, EventArgs e)
        {
            // Place version number in the middle of the log
            Logging.LogEntry versionEntry = new Logging.LogEntry(Logging.LogEntryType.Info, DateTime.Now, "Version " + Assembly.GetExecutingAssembly().GetName().Version.ToString());
            AppendLogLine(versionEntry.ToString());

            LogGridView.SelectAll();
            Clipboard.SetDataObject(LogGridView.GetClipboardContent(), true);
            LogGridView.ClearSelection();

            Logging.Info("Log copied");
        }

        private void LogView_Load(object sender, EventArgs e)
        {
            logRetriever.AddListener(new Dradavio.Logging.LogUpdateDelgate(LogUpdated));

            foreach (Logging.LogEntry entry in logRetriever.GetLog())
                LogUpdated(entry);
        }

        private void LogView_FormClosed(object sender, FormClosedEventArgs e)
        {
            // A new delegate over the same target and method is equal to the one added in
            // LogView_Load.
            logRetriever.RemoveListener(new Dradavio.Logging.LogUpdateDelgate(LogUpdated));
        }

        public void LogUpdated(Logging.LogEntry entry)
        {
            // Entries can arrive on a logging thread. BeginInvoke posts the append to the UI
            // thread without blocking the caller.
            if (this.InvokeRequired)
                this.BeginInvoke(new Action<string>(AppendLogLine), entry.ToString());
            else
                AppendLogLine(entry.ToString());
        }

        private void AppendLogLine(string line)
        {
            // Figure out if the scroll bar is at the bottom
            bool scrollToEnd = LogGridView.RowCount == 0 || LogGridView[0, LogGridView.RowCount - 1].Displayed;

            // For example, the third line becomes "3" and five spaces, followed by the entry text.
            line = (currentLogLine++) + "     " + line;

            LogGridView.Rows.Add(new object[] { line });

            if (scrollToEnd)
                // Force it to scroll
                LogGridView.FirstDisplayedScrollingRowIndex = LogGridView.RowCount - 1;
        }

        private void ClearButton_Click(object sender, EventArgs e)
        {
            LogGridView.Rows.Clear();
        }

        private void CloseButton_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}

/*
 * Watches in the background whether the configured VNC server is listening on its port, and
 * reports changes through two events. StartScan starts a background thread running Scan. Scan
 * checks the port, raises VncIsMissing on each failed check and VncIsFixed once when a failure
 * clears, then sleeps on an AutoResetEvent. ResumeScan wakes that sleep early. StopScan clears the
 * run flag and wakes the thread so the loop ends.
 */
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Threading;
using Dradavio.Properties;

namespace Dradavio
{
    //
    // The VncScanner class can probe for VNC availability on the local machine.
    // It calls the provided handler when the ports are missing, and calls the
    // fixed handler when it is.
    //
    internal class VncScanner
    {
        // PRIVATE MEMBERS
        private VncIsMissingEventHandler _vncIsMissing;
        /// <summary>
        /// _vncIsMissing and _vncIsFixed are invoked from the scanner thread, so subscribers'
        /// handlers run there and not on the UI thread.
        /// </summary>
        private VncIsFixedEventHandler _vncIsFixed;
        /// <summary>
        /// This is the loop condition for Scan. StopScan clears it before signalling mWaitHandle,
        /// so the woken loop exits instead of checking again.
        /// </summary>
        private bool mScanRequired;
        private SharedConfig mRemoteConfig;
        private Thread mScannerThread;
        private EventWaitHandle mWaitHandle;
        private bool _vncHasProblem;
        public event VncIsMissingEventHandler VncIsMissing
        {
            // Synchronized accessors lock on the instance, so subscribing and unsubscribing from
            // several threads cannot lose a handler.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                _vncIsMissing += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                _vncIsMissing -= value;
            }
        }

        public event VncIsFixedEventHandler VncIsFixed
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                _vncIsFixed += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                _vncIsFixed -= value;
            }
        }

        /// <summary>
        /// True from a failed check until the next check that passes or is skipped. The change back
        /// to false is what raises VncIsFixed.
        /// </summary>
        public bool VncHasProblem
        {
            get { return _vncHasProblem; }
            private set { _vncHasProblem = value; }
        }

        // CONSTRUCTOR (DUH)
        public VncScanner(SharedConfig remoteConfig)
        {
            mRemoteConfig = remoteConfig;
            mScannerThread = null;
            VncHasProblem = false;
        }

        // PUBLIC METHODS
        public void StartScan()
        {
            // A new thread and event are created only when none exists yet or the previous scanner
            // thread has finished. Calling this while a scan runs does nothing.
            if (((mScannerThread == null) && (mWaitHandle == null))
                    || (!mScannerThread.IsAlive))
            {
                mScanRequired = true;
                mWaitHandle = new AutoResetEvent(false);
                mScannerThread = new Thread(Scan);
                mScannerThread.IsBackground = true;
                mScannerThread.Start();
            }
        }

        public void StopScan()
        {
            mScanRequired = false;
            if ((mScannerThread != null) && (mWaitHandle != null))
            {
                // Setting the event ends the current WaitOne at once. Because mScanRequired is
                // already false, the loop then exits, and the spin below waits for the thread to
                // end before the fields are cleared.
                mWaitHandle.Set();
                do
                {
                }
                while (mScannerThread.IsAlive);
                if (!mScannerThread.IsAlive)
                {
                    mScannerThread = null;
                    mWaitHandle = null;
                }
            }
        }

        public void ResumeScan()
        {
            if ((mScannerThread != null) && (mWaitHandle != null))
            {
                // Wakes the scanner so it checks now instead of after the rest of its timeout.
                mWaitHandle.Set();
            }
        }

        // PRIVATE METHODS
        private void Scan()
        {

            while (mScanRequired)
            {
                // This is the default wait between checks. It is shortened to 15 seconds while the
                // server is missing, so a restarted server is noticed sooner.
                int TimeoutInMs = 60000;

                // We disable the VNC problem detection if TightVnc
                // has been enabled for use with Jump (in MainView).
                if (this.mRemoteConfig.VncEnabled &&
                    !VncScanner.IsTightVncUsedForJump(this.mRemoteConfig) &&
                    !JumpCommon.VncTools.BlockingIsVncServerListening(this.mRemoteConfig.VncPort))
                {
                    VncHasProblem = true;
                    TimeoutInMs = 15000;

                    // VncIsMissing fires on every failed check, so while the server is down
                    // subscribers hear it about every 15 seconds. VncIsFixed below fires only once
                    // per recovery.
                    if (_vncIsMissing != null)
                    {
                        _vncIsMissing();
                    }
                }
                else if (VncHasProblem)
                {
                    // A check that passes, or one skipped because VNC is disabled or TightVnc is
                    // used, clears a reported problem.
                    VncHasProblem = false;
                    if (_vncIsFixed != null)
                    {
                        _vncIsFixed();
                    }
                }

                // Returns when the timeout elapses or when ResumeScan or StopScan sets the event.
                // The AutoResetEvent then resets itself for the next wait.
                mWaitHandle.WaitOne(TimeoutInMs);
            }
        }

        /// <summary>
        /// True only when VNC is enabled, TightVnc is installed, and the configured VNC port equals
        /// TightVnc's port.
        /// </summary>
        public static bool IsTightVncUsedForJump(SharedConfig remoteConfig)
        {
            var tightVnc = new JumpCommon.TightVnc();
            if (remoteConfig.VncEnabled && tightVnc.IsInstalled() &&
                remoteConfig.VncPort == remoteConfig.TightVncPort)
            {
                return true;
            }
            return false;
        }
    }
}

/*
 * Shows a transfer progress dialog whose bar is fed by a BackgroundWorker that polls shared public
 * fields. Fsize and Fposition are the shared state: bwAsync_DoWork reads them on the worker thread
 * every 100 ms, turns them into a percentage and reports it, and bwAsync_ProgressChanged writes
 * that value to progressBar1. The Break button only sets bCancel, and the worker's loop ends only
 * when CancellationPending is set.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;

namespace SollaNor
{
    public partial class ProgDlg : Form
    {
        public long Fsize = 0, Fposition = 0;
        public BackgroundWorker AsyncWorker = new BackgroundWorker();
        public bool bCancel = false;

        public class XPStyle
        {
            public static bool IsXPThemesPresent
            {
                get { return OSFeature.Feature.IsPresent(OSFeature.Themes); }
            }
            public static void EnableVisualStyles()
            {
                if (!IsXPThemesPresent)
                    return;
                System.Windows.Forms.Application.EnableVisualStyles();
                System.Windows.Forms.Application.DoEvents();
            }

            public static void ApplyVisualStyles(Control control)
            {
                if (!IsXPThemesPresent)
                    return;
                ChangeControlFlatStyleToSystem(control);
            }

            /// <summary>
            /// Only controls whose direct base type is exactly ButtonBase are switched, so deeper
            /// subclasses keep their style. The method then recurses through every child control.
            /// </summary>
            private static void ChangeControlFlatStyleToSystem(Control control)
            {
                if (control.GetType().BaseType == typeof(ButtonBase))
                {
                    ((ButtonBase)control).FlatStyle = FlatStyle.System;
                }
                for (int i = 0; i < control.Controls.Count; i++)
                {
                    ChangeControlFlatStyleToSystem(control.Controls[i]);
                }
            }
        }
        public ProgDlg()
        {
            InitializeComponent();
            InitWorker();
        }

        /// <summary>
        /// Subscribes the three worker handlers once, from the constructor, so the worker is ready
        /// before it is started.
        /// </summary>
        private void InitWorker()
        {
            AsyncWorker.WorkerReportsProgress = true;
            AsyncWorker.ProgressChanged += new ProgressChangedEventHandler(bwAsync_ProgressChanged);
            AsyncWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bwAsync_RunWorkerCompleted);
            AsyncWorker.DoWork += new DoWorkEventHandler(bwAsync_DoWork);
        }

        void bwAsync_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;
            do
            {
                Thread.Sleep(100);
                // For example, Fposition 512 and Fsize 2048 give 512 × 0.0488… = 25. If Fsize is
                // zero, the product is infinite or NaN and Convert.ToInt32 throws
                // OverflowException, which reaches e.Error.
                int progress = Convert.ToInt32(Fposition * (100.0 / Fsize));
                worker.ReportProgress(progress, progressBar1);
            }
            while (!worker.CancellationPending);
            // After cancellation, the worker waits 1.2 s before finishing and marks the result as
            // cancelled.
            Thread.Sleep(1200);
            e.Cancel = true;
        }

        void bwAsync_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                MessageBox.Show(e.Error.Message);
            }
        }

        void bwAsync_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            progressBar1.Value = e.ProgressPercentage;
        }

        void ProgDlg_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// This does not stop AsyncWorker, because bwAsync_DoWork watches CancellationPending, not
        /// this field.
        /// </summary>
        private void btnBreak_Click(object sender, EventArgs e)
        {
            bCancel = true;
        }


    };
}

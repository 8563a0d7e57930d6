using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using System.IO;

namespace DravoRio.UI
{
    /// <summary>
    /// Normal, Info, Error, Cmd and Result are shown and written to file. Debug goes only to file.
    /// </summary>
    public enum LogType
    {
        Normal,
        Info,
        Error,
        Debug,
        Cmd,
        Result
    }

    public class LogEntry : PropertyChangedBase
    {
        public DateTime LogDate { get; set; }
        public Brush FgBrush { get; set; }
        public string Message { get; set; }
    }

    public class PropertyChangedBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The handler is copied to a local first, so an unsubscribe between the null check and the
        /// call cannot leave a null delegate to invoke.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if(handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    public partial class LogPanel : UserControl
    {
        /// <summary>
        /// Folder DebugLog under the working directory at construction time. It is created there if
        /// missing, and every log file goes into it.
        /// </summary>
        string logDir;

        public LogPanel()
        {
            InitializeComponent();

            CanDisplayTrace = true;

            logDir = Environment.CurrentDirectory + "\\DebugLog";
            this.CreateDirectory(this.logDir);
        }

        /// <summary>
        /// Backed directly by the ckbDisplayLog checkbox, so the UI state and this flag cannot
        /// diverge.
        /// </summary>
        private bool CanDisplayTrace
        {
            get { return this.ckbDisplayLog.IsChecked.Value; }
            set { this.ckbDisplayLog.IsChecked = value; }
        }

        /// <summary>
        /// The entry text is "[HH:mm:ss.fff] " + Inst + " " + msg, e.g. "[14:03:07.512] FSVA40
        /// ready". Display happens on the UI thread and only while the checkbox is ticked. Console
        /// output and file logging happen regardless of the checkbox.
        /// </summary>
        public void Log(LogType logType, string Inst, string msg)
        {
            string log;
            log = DateTime.Now.ToString("[HH:mm:ss.fff] ") + Inst + " " + msg;

            if (logType != LogType.Debug)
            {
                Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                {
                    if (CanDisplayTrace == true)
                    {
                        txtLog.AppendText(log + Environment.NewLine);
                        txtLog.ScrollToEnd();
                    }
                    Console.WriteLine(log);
                }));
            }
            LogToFile(Inst, log);
        }
        /// <summary>
        /// One file per hour: yyyyMMdd-HH.log for every entry, plus yyyyMMdd-HH_&lt;Inst&gt;.log
        /// when Inst is non-empty. Each line gets a full date prefix in front of the time stamp
        /// from Log. If the instrument file can't be written, the method returns and the combined
        /// file is skipped too. Calls run one at a time, so threads logging together do not open
        /// the same file at once.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        private void LogToFile(string Inst, string logText)
        {
            string strTotLogFilePath;
            string InstLogFilePath;
            strTotLogFilePath = logDir + "\\" + DateTime.Now.ToString("yyyyMMdd-HH") + ".log";
            InstLogFilePath = logDir + "\\" + DateTime.Now.ToString("yyyyMMdd-HH_") + Inst + ".log";

            try
            {
                if (Inst != "")
                {
                    using (StreamWriter outputFile = new StreamWriter(InstLogFilePath, true))
                    {
                        string instlogmsg = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff ") + logText;
                        outputFile.WriteLine(instlogmsg);
                    }
                }
            }
            catch (Exception)
            {
                return;
            }
            try
            {
                using (StreamWriter outputFile = new StreamWriter(strTotLogFilePath, true))
                {
                    string totlogmsg = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff ") + logText;
                    outputFile.WriteLine(totlogmsg);
                }
            }
            catch (Exception)
            {
                return;
            }

        }
        /// <summary>
        /// Runs once in the constructor, so LogToFile can assume the folder exists unless it is
        /// removed later.
        /// </summary>
        private void CreateDirectory(string dir)
        {
            DirectoryInfo di = new DirectoryInfo(dir);
            if (di.Exists == false)
            {
                di.Create();
            }
        }
        private void OnbtnClick(object sender, RoutedEventArgs e)
        {
            if (((Button)sender).Name == "btnClearLog")
            {
                txtLog.Clear();
            }
        }

        private void OnCmdClearAll(object sender, RoutedEventArgs e)
        {

        }

        private void OnCmdCopyAll(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Syncs the display flag from the checkbox that raised the click; clicks from any other
        /// checkbox are ignored.
        /// </summary>
        private void OnCheckBoxClick(object sender, RoutedEventArgs e)
        {
            CheckBox ckb = (CheckBox)sender;
            if (ckb.Name == "ckbDisplayLog")
            {
                CanDisplayTrace = ckb.IsChecked.Value;
            }
        }    
    }
}

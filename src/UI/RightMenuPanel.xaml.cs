/*
 * Right-hand run-control panel. Its Start, Continue, Single Run and Stop buttons forward to
 * MainWindow's test methods. SetButtons and SetAllButtonEnable can be called from any thread and
 * switch the buttons' enabled state on the UI thread. A separate handler loads the Tx loss file
 * through an FSVA40 instance, and HzToDouble parses frequency strings with unit suffixes.
 */
using System;
using System.Windows.Controls;
using System.Windows.Threading;
using DravoRio.Instruments;

namespace DravoRio.UI
{
    /// <summary>
    /// RightMenuPanel.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class RightMenuPanel : UserControl
    {
        private MainWindow mainWindow;
        public RightMenuPanel()
        {
            this.InitializeComponent();
            this.mainWindow = (MainWindow)System.Windows.Application.Current.MainWindow;
        }
        /// <summary>
        /// Applies one flag to all four run buttons, Stop included, unlike SetButtons.
        /// </summary>
        public void SetAllButtonEnable(bool bEnabled)
        {
            Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
            {
                this.btnStart.IsEnabled = bEnabled;
                this.btnStartHere.IsEnabled = bEnabled;
                this.btnStop.IsEnabled = bEnabled;
                this.btnSingleRun.IsEnabled = bEnabled;
            }));
        }
        /// <summary>
        /// While a test runs, only Stop is enabled. Otherwise Stop is disabled and the three start
        /// buttons are enabled, so a run cannot be started twice from this panel.
        /// </summary>
        public void SetButtons(bool bStarted)
        {
            if (bStarted == true)
            {
                Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                {
                    this.btnStart.IsEnabled = false;
                    this.btnStartHere.IsEnabled = false;
                    this.btnSingleRun.IsEnabled = false;
                    this.btnStop.IsEnabled = true;
                }));
            }
            else
            {
                Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                {
                    this.btnStart.IsEnabled = true;
                    this.btnStartHere.IsEnabled = true;
                    this.btnSingleRun.IsEnabled = true;
                    this.btnStop.IsEnabled = false;
                }));
            }
        }

        private void btnStart_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            this.mainWindow.StartAllTest();
        }

        private void btnContinue_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            this.mainWindow.StartTest();
        }

        private void btnSingleRun_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            this.mainWindow.SingleTest();
        }

        private void btnStop_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            this.mainWindow.StopTest();
        }

        private void btnPause_Click(object sender, System.Windows.RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Reads the Tx loss file named in the config through a new FSVA40 bound to the main
        /// window. The text returned through ret is not used here.
        /// </summary>
        private void Button_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            string ret = "";
            FSVA40 fsv = new FSVA40(this.mainWindow, "FSVA40");
            fsv.ReadLossFile(this.mainWindow.generalConfig.TxLossFilePath, ref ret);
        }
        /// <summary>
        /// Matching is case-insensitive and checks GHz, then MHz, then kHz. For example, "2.4GHz"
        /// becomes "2.4GHZ", the multiplier is 1e9, the suffix is stripped to "2.4", and the result
        /// is 2.4e9. A string with no unit keeps multiplier 1. Any other text left in the string,
        /// such as a bare "Hz", makes double.Parse throw, and parsing follows the current culture.
        /// </summary>
        public double HzToDouble(string hz)
        {
            double mul = 1;

            if (hz.ToUpper().IndexOf("GHZ") >= 0)
            {
                mul = 1000000000;
            }
            else if(hz.ToUpper().IndexOf("MHZ") >=0)
            {
                mul = 1000000;
            }
            else if(hz.ToUpper().IndexOf("KHZ") >=0)
            {
                mul = 1000;
            }

            return double.Parse(hz.ToUpper().Replace("GHZ", "").Replace("MHZ", "").Replace("KHZ", "")) * mul;
        }

        private void Button_Click_1(object sender, System.Windows.RoutedEventArgs e)
        {
            string ab = Math.Round(0.00155, 4, MidpointRounding.AwayFromZero).ToString();
        }
    }
}

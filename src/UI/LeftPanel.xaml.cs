/*
 * Left-side panel that holds the flow file, the general test info and the choice of VISA
 * instruments for the analyser (SA) and generator (SG) slots. A chosen Excel flow file is read by
 * MainWindow on a worker task, and the panel is cleared if that read fails. Methods called from
 * other threads marshal onto the UI thread with Dispatcher.Invoke. Changing either combo box
 * writes the chosen resource name into mainWindow.generalConfig.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace DravoRio.UI
{
    public partial class LeftPanel : UserControl
    {
        /// <summary>
        /// Taken from the Application before InitializeComponent, so it is already set when
        /// XAML-raised events reach the handlers.
        /// </summary>
        private MainWindow mainWindow;

        public LeftPanel()
        {
            this.mainWindow = (MainWindow)System.Windows.Application.Current.MainWindow;
            this.InitializeComponent();

        }
        /// <summary>
        /// Rescans with no names to preselect, so neither combo box ends up with a selection. The
        /// config's device names stay unchanged because the null selection makes
        /// cmbVisaInterface_SelectionChanged return early.
        /// </summary>
        private void btnScanVisa_Click(object sender, RoutedEventArgs e)
        {
            this.ScanVisa();
            this.mainWindow.DisplayLog(LogType.Info, "Reflash complete.");
        }
        /// <summary>
        /// Rescans first so the device names stored in the config can be reselected among the
        /// current resources. Only the file name of WorksheetFile is shown, without its directory.
        /// </summary>
        public void SetGeneralInfo(Data.GeneralConfig generalConfig)
        {
            Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
            {
                this.ScanVisa(generalConfig.InstrumentSA.DeviceName, generalConfig.InstrumentSG.DeviceName);
                this.txtModelName.Text = generalConfig.ModelName;
                this.txtDutType.Text = generalConfig.strDutType;
                this.txtStandard.Text = generalConfig.Standard;
                this.txtDirection.Text = generalConfig.Direction;
                this.txtOutputFile.Text = System.IO.Path.GetFileName(generalConfig.WorksheetFile);
            }));
        }
        public void SetOutputFile(string ofile)
        {
            Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
            {
                this.txtOutputFile.Text = System.IO.Path.GetFileName(ofile);
            }));
        }
        private void Clear()
        {
            Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
            {
                this.txtFlowPath.Text = "";
                this.txtModelName.Text = "";
                this.txtDutType.Text = "";
                this.txtStandard.Text = "";
                this.txtDirection.Text = "";
                this.txtOutputFile.Text = "";
                this.cmbSA.Items.Clear();
                this.cmbSG.Items.Clear();
            }));
        }
        /// <summary>
        /// Both combo boxes get the same full resource list, and each preselects the entry equal to
        /// its own argument. An empty argument selects nothing. If Find throws, the lists stay as
        /// far as they were filled, and the exception is logged instead of propagating.
        /// </summary>
        public void ScanVisa(string sa = "", string sg = "")
        {
            Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
            {
                // Clearing drops any selection and fires SelectionChanged with a null item, which
                // the handler ignores.
                this.cmbSA.Items.Clear();
                this.cmbSG.Items.Clear();
                try
                {
                    // Get list of VISA resources on this machine.
                    foreach (string s in Ivi.Visa.GlobalResourceManager.Find())
                    {
                        cmbSA.Items.Add(s);
                        cmbSG.Items.Add(s);
                        if (sa != "" && s == sa)
                        {
                            cmbSA.Text = s;
                        }
                        if (sg != "" && s == sg)
                        {
                            cmbSG.Text = s;
                        }
                    }
                }
                catch (Exception ex)
                {
                    this.mainWindow.DisplayLog(LogType.Error, ex.ToString());
                }

            }));
        }
        /// <summary>
        /// The file is read on a pool thread so the dialog handler returns at once.
        /// ReadFlowFileProc and the panel setters reach the UI through the Dispatcher.
        /// </summary>
        private void btnSelectFlow_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.OpenFileDialog dlg = new System.Windows.Forms.OpenFileDialog();
            dlg.Filter = "Excel(.xlsx)|*.xlsx";

            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                this.txtFlowPath.Text = dlg.FileName;
                System.Threading.Tasks.Task.Run(() =>
                {
                    this.ReadFlowFileProc(dlg.FileName);
                });
            }
        }

        private void ReadFlowFileProc(string fileName)
        {
            if (this.mainWindow.ReadFlowFile(fileName) == false)
            {
                // Clear dispatches to the UI thread itself, so it is safe to call from this worker
                // task.
                this.Clear();
            }
        }

        private void btnCloseFlow_Click(object sender, RoutedEventArgs e)
        {
            this.mainWindow.CloseFlowFile();
            this.Clear();
        }

        private void cmbStandard_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        /// <summary>
        /// The null checks matter because clearing the Items list fires this event with nothing
        /// selected. Without them, ToString would throw on null.
        /// </summary>
        private void cmbVisaInterface_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox comboBox = (ComboBox)sender;
            object itm = null;

            if (comboBox == this.cmbSA)
            {
                itm = this.cmbSA.SelectedItem;
                if (itm == null) return;
                this.mainWindow.generalConfig.InstrumentSA.DeviceName = itm.ToString();
            }
            else if (comboBox == this.cmbSG)
            {
                itm = this.cmbSG.SelectedItem;
                if (itm == null) return;
                this.mainWindow.generalConfig.InstrumentSG.DeviceName = itm.ToString();
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
        }
    }
}

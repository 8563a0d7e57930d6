/*
 * Hosts the flow view. After loading its XAML, it stores the application's main window, cast to
 * MainWindow, and its Loaded handler does nothing.
 */
using System.Windows;
using System.Windows.Controls;

namespace DravoRio.UI
{
    /// <summary>
    /// FlowPanel.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class FlowPanel : UserControl
    {
        private MainWindow mainWindow;
        public FlowPanel()
        {
            this.InitializeComponent();
            this.mainWindow = (MainWindow)System.Windows.Application.Current.MainWindow;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
        }
    }
}

/*
 * Top task bar panel: it only loads its XAML, and its config button handler does nothing.
 */
using System.Windows.Controls;

namespace DravoRio.UI
{
    /// <summary>
    /// TopTaskPanel.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class TopTaskPanel : UserControl
    {
        public TopTaskPanel()
        {
            InitializeComponent();
        }

        private void OnConfigClick(object sender, System.Windows.RoutedEventArgs e)
        {

        }
    }
}

using System.Windows.Controls;

namespace DravoRio.UI
{
    /// <summary>
    /// ReportPanel.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ReportPanel : UserControl
    {
        /// <summary>
        /// The report grid is read-only; rows can't be added or deleted from the UI.
        /// </summary>
        public ReportPanel()
        {
            InitializeComponent();
        }
    }
}

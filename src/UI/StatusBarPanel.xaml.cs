using System.Windows.Controls;

namespace DravoRio.UI
{
    /// <summary>
    /// StatusBarPanel.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class StatusBarPanel : UserControl
    {
        /// <summary>
        /// A status bar holding one right-aligned text block, BuildDateTime.
        /// </summary>
        public StatusBarPanel()
        {
            InitializeComponent();
        }
    }
}

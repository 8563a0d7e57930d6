/*
 * Shows a modal message dialog and returns the user's answer as a bool. Each static ShowDialog
 * overload builds a fresh box around the message, sets which buttons and which icon appear, then
 * blocks until the window closes. Ok_Click and Cancel_Click set DialogResult to true or false and
 * close the window, and that value becomes the return. Holding the left mouse button on the grid
 * drags the window.
 */
using System.Windows;
using System.Windows.Media.Imaging;

namespace DravoRio.UI
{
    /// <summary>
    /// BkMessageBox.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class BkMessageBox : Window
    {
        /// <summary>
        /// Holds the most recently shown box; each ShowDialog call replaces it with a new instance.
        /// </summary>
        static BkMessageBox _messageBox;
        public enum MessageBoxButtonType
        {
            OK = 0,
            YesNo
        }

        public enum MessageBoxImage
        {
            Question = 0,
            Information,
            Error,
            None
        }

        public BkMessageBox()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Same as the three-argument overload with the OK button and no image.
        /// </summary>
        public static bool ShowDialog(string msg)
        {
            _messageBox = new BkMessageBox(msg);

            _messageBox.SetButton(MessageBoxButtonType.OK);
            _messageBox.SetImage(MessageBoxImage.None);
            // Window.ShowDialog returns a nullable bool; the DialogResult set by a click handler
            // comes back here and the cast unwraps it.
            return (bool)_messageBox.ShowDialog();
        }
        public static bool ShowDialog(string msg, MessageBoxButtonType btn)
        {
            _messageBox = new BkMessageBox(msg);

            _messageBox.SetButton(btn);
            _messageBox.SetImage(MessageBoxImage.None);

            return (bool)_messageBox.ShowDialog();
        }
        public static bool ShowDialog(string msg, MessageBoxButtonType btn, MessageBoxImage img)
        {
            _messageBox = new BkMessageBox(msg);

            _messageBox.SetButton(btn);
            _messageBox.SetImage(img);

            return (bool)_messageBox.ShowDialog();
        }
        /// <summary>
        /// The message goes straight into lblMessage, so this constructor must be used instead of
        /// the parameterless one for the text to appear.
        /// </summary>
        public BkMessageBox(string msg)
        {
            InitializeComponent();
            this.lblMessage.Text = msg;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        }
        /// <summary>
        /// For OK, only Ok is visible, it becomes the button Enter triggers, and it takes focus.
        /// For YesNo, only Yes is made the default and visibility is left as the XAML sets it.
        /// </summary>
        private void SetButton(MessageBoxButtonType btn)
        {
            switch (btn)
            {
                case MessageBoxButtonType.OK:
                    this.Ok.Visibility = System.Windows.Visibility.Visible;
                    this.Ok.IsDefault = true;
                    this.Yes.Visibility = System.Windows.Visibility.Collapsed;
                    this.Cancel.Visibility = System.Windows.Visibility.Collapsed;
                    this.Ok.Focus();
                    break;
                case MessageBoxButtonType.YesNo:
                    this.Yes.IsDefault = true;
                    break;
            }
        }
        /// <summary>
        /// MessageBoxImage.None matches no case, so no image is shown. The Error file is 128 px
        /// and is scaled into the 64 x 64 Image.
        /// </summary>
        private void SetImage(MessageBoxImage image)
        {
            string imagePath = "";
            switch (image)
            {
                case MessageBoxImage.Question:
                    imagePath = "../../Resources/question_px64.png";
                    break;
                case MessageBoxImage.Information:
                    imagePath = "../../Resources/info_px64.png";
                    break;
                case MessageBoxImage.Error:
                    imagePath = "../../Resources/warning_px128.png";
                    break;
                default:
                    return;
            }

            // RelativeOrAbsolute lets the relative resource paths above pass without throwing
            // UriFormatException.
            var myUri = new System.Uri(imagePath, System.UriKind.RelativeOrAbsolute);
            this.img.Source = new BitmapImage(myUri);
        }
        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
            this.Close();
        }
        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        /// <summary>
        /// DragMove may only be called while the left button is pressed (otherwise it throws
        /// InvalidOperationException), so other buttons are filtered out.
        /// </summary>
        private void Grid_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (e.ChangedButton == System.Windows.Input.MouseButton.Left)
            {
                this.DragMove();
            }
        }
    }
}

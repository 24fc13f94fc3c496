/*
 * Borderless-style modal message window that can be dragged with the left mouse button and shows
 * either a Yes/No pair or a single OK button.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;


namespace SSDWidget
{
    /// <summary>
    /// Interaction logic for WindowMessageDialog.xaml
    /// </summary>
    public partial class WindowMessageDialog : Window
    {
        public WindowMessageDialog(string message, bool isEnableButton)
        {

            InitializeComponent();

            textBlock_Message.Text = message;
            // True shows Yes/No and hides OK; false does the reverse.
            if (isEnableButton)
            {
                
                button_YES.IsEnabled = true;
                button_NO.IsEnabled = true;
                button_YES.Visibility = Visibility.Visible;
                button_NO.Visibility = Visibility.Visible;

                button_OK.IsEnabled = false;
                button_OK.Visibility = Visibility.Hidden;
            }
            else
            {
                button_YES.IsEnabled = false;
                button_NO.IsEnabled = false;
                button_YES.Visibility = Visibility.Hidden;
                button_NO.Visibility = Visibility.Hidden;

                button_OK.IsEnabled = true;
                button_OK.Visibility = Visibility.Visible;
            }
        }

        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove only works while the left button is pressed, hence the check.
            if (e.ChangedButton == MouseButton.Left)
            {
                DragMove();
            }
        }

        private void Btn_Close(object sender, RoutedEventArgs e)
        {
            // Closing without setting DialogResult makes ShowDialog return false, just like No.
            this.Close();
        }

        private void Btn_YES(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult on a window opened with ShowDialog closes it and becomes the
            // value ShowDialog returns.
            this.DialogResult = true;
        }

        private void Btn_NO(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        private void Btn_OK(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

    }
}

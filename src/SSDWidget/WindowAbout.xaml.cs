/*
 * Code-behind for the about window: it opens centred on screen, closes from its button, and moves
 * when dragged with the left mouse button.
 */
using System.Windows;
using System.Windows.Input;

//关于窗口
namespace SSDWidget
{
    /// <summary>
    /// WindowAbout.xaml 
    /// </summary>
    public partial class WindowAbout : Window
    {
        #region Close
        //关闭
        private void Btn_Close(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        //长按鼠标左键可拖拽窗口
        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove throws unless the left button is pressed, hence the check.
            if (e.ChangedButton == MouseButton.Left)
            {
                this.DragMove();
            }
        }
        #endregion

        #region Contructor
        public WindowAbout()
        {
            InitializeComponent();
            label_TooName.Content = SettingLog.ToolName;
            // Set after InitializeComponent, so it replaces any startup location given in markup.
            this.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
        }
        #endregion


    }
}

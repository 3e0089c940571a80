using System.Windows;
using System.Windows.Controls;

namespace DatabazeParkourovychSpotu
{
    public partial class CustomMessageBox : Window
    {
        /// <summary>
        /// Static so Show can read the choice after ShowDialog returns.
        /// </summary>
        private static bool result = false; // aby se dalo číst ve statických metodách
        private static CustomMessageBox MsgBox;
        public CustomMessageBox()
        {
            InitializeComponent();
        }
        public static bool Show(string text, string caption, string anoButton, string neButton)
        {
            // Reset because the static result outlives each dialog. Closing by the title bar or
            // Esc (the hidden IsCancel button) sets nothing, so that returns false.
            result = false;
             // vytvori ho instanci
             MsgBox = new CustomMessageBox();
            // Nastaví text poslané metodě na content daného textu (textové pole v okně)
            MsgBox.zpravaTextBlock.Text = text;
            MsgBox.anoButton.Content = anoButton;
            MsgBox.neButton.Content = neButton;
            MsgBox.Title = caption;
            // Zobrazím okno
            MsgBox.ShowDialog();
            return result;
        }
        public static bool Show(string text, string caption)
        {
            result = false;
            // vytvori ho instanci
            MsgBox = new CustomMessageBox();
            // Nastaví text poslané metodě na content daného textu (textové pole v okně)
            MsgBox.zpravaTextBlock.Text = text;
            MsgBox.Title = caption;
            // Zobrazím okno
            MsgBox.ShowDialog();
            return result;
        }
        public static bool Show(string text)
        {
            result = false;
            // vytvori ho instanci
            MsgBox = new CustomMessageBox();
            // Nastaví text poslané metodě na content daného textu (textové pole v okně)
            MsgBox.zpravaTextBlock.Text = text;
            MsgBox.Title = "";
            // Zobrazím okno
            MsgBox.ShowDialog();
            return result;
        }
        private void anoButton_Click(object sender, RoutedEventArgs e)
        {
            CustomMessageBox.result = true;
            MsgBox.Close();
        }
        private void neButton_Click(object sender, RoutedEventArgs e)
        {
            CustomMessageBox.result = false;
            MsgBox.Close();
        }
        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            // OK counts as confirmation.
            CustomMessageBox.result = true;
            MsgBox.Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Two-button mode is chosen only when a non-empty yes label was passed. The XAML
            // starts it empty, so the one- and two-argument overloads get the single OK button. A
            // null yes label makes ToString throw here.
            if (anoButton.Content.ToString().Length > 0)
            {
                OKButton.Visibility = Visibility.Collapsed;
                anoButton.Visibility = Visibility.Visible;
                neButton.Visibility = Visibility.Visible;
                // Focus starts on the no button rather than yes.
                neButton.Focus();
            }
            else
            {
                OKButton.Visibility = Visibility.Visible;
                anoButton.Visibility = Visibility.Collapsed;
                neButton.Visibility = Visibility.Collapsed;
                OKButton.Focus();
            }
        }
    }
}

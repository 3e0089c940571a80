/*
 * Shows a draggable splash window that stays up for at least 16 timer ticks, then closes once the
 * main window sets its _splashClose flag. A 400 ms DispatcherTimer counts _timeout down, and
 * closing the splash makes the main window visible and shows it in the taskbar. NacitaniText
 * raises PropertyChanged, and the window is its own DataContext, so bound controls pick up
 * changes.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;


namespace DatabazeParkourovychSpotu
{
    public partial class SplashScreen : Window, INotifyPropertyChanged
    {
        private MainWindow _mainWindow;
        private DispatcherTimer _timer = new DispatcherTimer();
        /// <summary>
        /// Holds -1 until the constructor sets the real count; the tick handler stops decrementing
        /// at 0, so it stays there until the close flag is seen.
        /// </summary>
        private int _timeout = -1;
        private string _nacitaniText;


        public event PropertyChangedEventHandler PropertyChanged;
        

        // Property pro nacitaniText
        public string NacitaniText
        {
            get => _nacitaniText;
            set
            {
                _nacitaniText = value;
                OnPropertyChanged(nameof(NacitaniText));
            }
        }

        // Metoda pro oznámení změny
        private void OnPropertyChanged(string info)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(info));
        }


        

        public SplashScreen(MainWindow mw)
        {
            InitializeComponent();

            _mainWindow = mw;

            // Nastavení nacitaniText
            NacitaniText = "Načítání aplikace";

            // Nastavení datového kontextu
            DataContext = this;

            // Viditelné SplashScreen
            Opacity = 1;

            _timer.Interval = System.TimeSpan.FromMilliseconds(400);
            // 16 ticks of 400 ms give a minimum display time of 6.4 seconds, even if the main
            // window is ready sooner.
            _timeout = 16;
            _timer.Start();
            _timer.Tick += Timer_Tick;
        }


        private void Timer_Tick(object sender, System.EventArgs e)
        {
            // Odpočítávání timeoutu
            if (_timeout > 0)
                _timeout--;


            // The dots cycle "", ".", "..", "..." only while the text differs from the initial
            // message.
            if (NacitaniText != "Načítání aplikace")
            {
                if (nacitaniNadpisTextBlockTecky.Text == "...")
                {
                    nacitaniNadpisTextBlockTecky.Text = "";
                }
                else
                {
                    nacitaniNadpisTextBlockTecky.Text += ".";
                }
            }


            // Pokud se má splash zavřít a timeout už je 0
            if (_mainWindow._splashClose && _timeout == 0)
            {
                // Runs only when both the main window's flag and the expired minimum hold;
                // stopping first ends further ticks.
                _timer.Stop();
                this.Close();
            }
        }

        

        /// <summary>
        /// Raised after the tick handler calls Close, handing visibility over to the main window.
        /// </summary>
        private void Window_Closed(object sender, System.EventArgs e)
        {
            // Zobrazení hlavního okna
            _mainWindow.ShowInTaskbar = true;
            _mainWindow.Visibility = Visibility.Visible;
        }


        // Event přetahování okna za myš
        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (Mouse.LeftButton == MouseButtonState.Pressed)
                this.DragMove();
        }
    }
}

/*
 * Main window of a WPF app that lists spots from an online database (MySqlDatabaze) and a local
 * one (SqlCeDatabaze) in a DataGrid, and lets the user search, sort, open a detail page with
 * photos and a gallery, rate spots, mark favourites and delete their own private spots. The
 * constructor hides the window, shows a splash screen and calls PripojeniKDatabazi, whose
 * background worker connects to and synchronises both databases before a UI timer fills the grid.
 * _mySqlPripojeno decides which database builds queries and returns rows. _spoty points at one of
 * the two static Spoty lists and is switched by SqlCeSpoty/MySqlSpoty around each lookup of the
 * open spot, whose ID is kept in _aktualniIDSpotu (-1 when none is open). Most handlers first call
 * ZmenaPripojeniInternetu and act only when it returns false, because true means a reconnect and
 * full reload has just started.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Navigation;
using System.Windows.Threading;

namespace DatabazeParkourovychSpotu
{
    /// <summary>
    /// Interaction logika pro MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window, INotifyPropertyChanged
    {
        #region ===== PROPERTY CHANGED =====
        /// <summary>
        /// Raised only through OnPropertyChanged; in this class only the dataGridItemsSource setter
        /// raises it.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Notifies bindings that the named property changed; when no handler is attached, nothing
        /// happens.
        /// </summary>
        private void OnPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
        #endregion

        #region ===== DATAGRIDITEMSSOURCE =====
        /// <summary>
        /// Backing field for dataGridItemsSource; this class shows data through
        /// tabulkaSpotuDataGrid.DataContext, not through this field.
        /// </summary>
        private DataView _dataGridItemsSource;
        /// <summary>
        /// Each assignment raises PropertyChanged with the property's own name, so a binding to it
        /// refreshes even when the same view is assigned again.
        /// </summary>
        public DataView dataGridItemsSource
        {
            get
            {
                return _dataGridItemsSource;
            }
            set
            {
                this._dataGridItemsSource = value;
                OnPropertyChanged("dataGridItemsSource");
            }
        }
        #endregion

        #region ===== ATRIBUTY, VLASTNOSTI =====
        /// <summary>
        /// SQL text produced by the active database's VybraniVysledku overload; NacteniZaznamu and
        /// NacteniSoukromychZaznamu read it, and the latter may rewrite it before use.
        /// </summary>
        private string _query;
        /// <summary>
        /// An empty string means all spots; otherwise it holds one of the list labels set by the
        /// favourites, rated and own-spots buttons, and it decides which database NacteniZaznamu
        /// reads.
        /// </summary>
        private string _typZobrazenychSpotu = "";
        /// <summary>
        /// TypSpotu of the spot last matched in TabulkaSpotuDataGrid_SelectionChanged; the value
        /// "soukromý" sends rating, favourites and photo paths to the local database even when
        /// online.
        /// </summary>
        private string _typSpotu = "";
        /// <summary>
        /// DataSet returned by the last NacteniZaznamu; its "spoty" table is what
        /// OdebraniOblibeneDatagrid removes rows from.
        /// </summary>
        private DataSet _dataSet;
        /// <summary>
        /// Same object as _dataSet.Tables["spoty"]; the sort handlers build views over it,
        /// NacteniSoukromychZaznamu merges private rows into it and the size sort rebuilds its rows
        /// in place.
        /// </summary>
        private DataTable _dataTable;
        /// <summary>
        /// Online database wrapper; created by MySqlPripojovani and meaningful only while
        /// _mySqlPripojeno is true.
        /// </summary>
        public MySqlDatabaze _mySql;
        /// <summary>
        /// Local database wrapper; created by SqlCePripojovani.
        /// </summary>
        public SqlCeDatabaze _sqlCe;
        private SplashScreen _splashScreen;
        /// <summary>
        /// ID of the spot opened in the detail page; -1 means no detail is open, in which case the
        /// grid's selected row decides the current spot.
        /// </summary>
        private int _aktualniIDSpotu = -1;
        /// <summary>
        /// Holds a reference to MySqlDatabaze.Spoty or SqlCeDatabaze.Spoty, reassigned by the
        /// TypZobrazenychSpotu setter, DokonceniDBPripojeni, SqlCeSpoty and MySqlSpoty; lookups
        /// filter it by ID.
        /// </summary>
        private List<Spot> _spoty;
        /// <summary>
        /// Bitmap cache filled by Image_SourceChanged and searched there by exact path text; this
        /// class only ever adds to it.
        /// </summary>
        private List<BitmapImage> _nacteneObrazky = new List<BitmapImage>();
        /// <summary>
        /// True while the online database is in use; set by MySqlPripojovani and cleared when the
        /// network drops or a synchronisation throws.
        /// </summary>
        public bool _mySqlPripojeno;
        /// <summary>
        /// True once SqlCeDatabaze was constructed without an exception.
        /// </summary>
        private bool _sqlCePripojeno = false;
        /// <summary>
        /// Set to true by the start-up timer after the grid has been filled and the database state
        /// applied.
        /// </summary>
        public bool _splashClose = false;
        /// <summary>
        /// Written by the start-up worker's completion handler and polled every 500 ms by the
        /// start-up timer on the UI thread.
        /// </summary>
        private bool _zobrazitAplikaci = false;

        // Property - TypZobrazenychSpotu
        public string TypZobrazenychSpotu
        {
            // Plain getter; all work happens in the setter.
            get { return _typZobrazenychSpotu; }
            // Besides storing the label, re-points _spoty so detail lookups use the same database
            // as the grid.
            set
            {
                _typZobrazenychSpotu = value;

                // The online list is used only when online and not showing own spots; e.g. online
                // with "Moje vlastní spoty" gives the local list, and offline always gives the
                // local list.
                _spoty = _mySqlPripojeno && _typZobrazenychSpotu != "Moje vlastní spoty" ? MySqlDatabaze.Spoty : SqlCeDatabaze.Spoty;
            }
        }

        // Property - Uzivatel
        private string _uzivatel = "";
        /// <summary>
        /// Setting the user name drives login and logout: the header and menus change, rating and
        /// favourite state is reloaded and the grid is refilled, so IdUzivatele must already hold
        /// the matching ID before this is assigned.
        /// </summary>
        public string Uzivatel
        {
            // Returns the name last assigned, "" when logged out.
            get { return _uzivatel; }
            set
            {
                // Stored first because DokonceniPrihlaseni copies it into the header text block.
                _uzivatel = value;

                // An empty name means logout; any other value, including whitespace, counts as a
                // login.
                if (_uzivatel != "")
                {
                    // Runs before the reloads below so the menus and buttons already reflect the
                    // new login state.
                    DokonceniPrihlaseni();
                }
                else
                {
                    // Also resets TypZobrazenychSpotu to all spots, so the grid reload below lists
                    // every spot rather than a personal list.
                    DokonceniOdhlaseni();
                }

                // Načtení hodnocení a zjištění jestli spot je v oblíbených + načtení počtu oblíbených u spotu 
                NacteniHodnoceniOblibene();

                // Načtení dat
                NaplneniDataGridu();
            }
        }

        // Property - IdUzivatele
        public int IdUzivatele { get; set; } = 0;
        #endregion

        #region === KONSTRUKTOR ===
        /// <summary>
        /// Builds the window hidden behind a splash screen and starts connecting; the grid is
        /// filled later by the timer in PripojeniKDatabazi.
        /// </summary>
        public MainWindow()
        {
            // Creates the XAML-defined controls, which every following line needs.
            InitializeComponent();
            // Puts the name search box into the same starting state VymazatVyhledavani restores on
            // reset.
            Extensions.InitialValue(nazevSpotuTextBox);
            // Hidden until loading ends; ChyboveHlasky counts its delay only while Visibility is
            // Visible, so error messages never appear over the splash screen.
            Visibility = Visibility.Hidden;

            // Obrazovka nahrávání dat - timeout (cca 6 sekund)
            _splashScreen = new SplashScreen(this);
            // The splash screen receives this window and shows the loading text that the start-up
            // worker updates.
            _splashScreen.Show();

            // Připojení k databázi
            PripojeniKDatabazi();
        }
        #endregion

        #region ===== ZAVŘENÍ APLIKACE =====
        // DOTAZ PŘED UKONČENÍM APLIKACE
        private void UvodniObrazovka_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Cancels the close unless the first answer ("Ano") is chosen; the Ukončit menu item's
            // Close call goes through this confirmation as well.
            bool odpoved = CustomMessageBox.Show("Opravdu chcete ukončit aplikaci?", "Ukončit aplikaci", "Ano", "Ne");
            // e.Cancel is set both ways so the result depends only on this answer.
            if (odpoved) e.Cancel = false;
            else e.Cancel = true;
        }
        #endregion

        #region ===== TLAČÍTKA NA FOCUS =====
        /// <summary>
        /// Keyboard shortcuts per tab: Enter in a search field runs the search, Backspace leaves
        /// the detail or gallery page, and Left/Right page the gallery. Each shortcut raises the
        /// matching button's Click so the button handlers stay the only implementation, and briefly
        /// colours the button as feedback. Any other Enter on a focused button in hlavniGrid only
        /// flashes it for a second. The method is async void, so the delays do not block the UI
        /// thread.
        /// </summary>
        private async void UvodniObrazovka_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Úvodní obrazovka
            if (hlavniObrazovkaTabItem.IsSelected)
            {
                // The shortcut fires only when one of the six search inputs has focus and the key
                // is Return or Enter; other keys fall through to the generic loop at the end.
                if ((nazevSpotuTextBox.IsFocused || vyhledavaniCastPrahyComboBox.IsFocused || vyhledavaniPovrchComboBox.IsFocused || vyhledavaniVelikostSpotuComboBox.IsFocused || vyhledavaniTreninkComboBox.IsFocused || vyhledavaniObtiznostComboBox.IsFocused) && (e.Key.Equals(Key.Return) || e.Key.Equals(Key.Enter)))
                {
                    Keyboard.ClearFocus();
                    // When the connection state has changed, a reload of all spots is already
                    // starting, so the search is skipped; the button colour is then never set, but
                    // it is still cleared below.
                    bool zmenaPripojeni = ZmenaPripojeniInternetu();

                    if (!zmenaPripojeni)
                    {
                        // Raising Click runs VyhledavaniButton_Click, which repeats the connection
                        // check before searching.
                        vyhledavaniButton.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));

                        // Zabarvení tlačítka (jestli je focus)
                        vyhledavaniButton.Background = new SolidColorBrush(Color.FromArgb(255, 000, 024, 044));
                        // Darker highlight shown for 200 ms as feedback for the keyboard-triggered
                        // search.
                        vyhledavaniButton.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 000, 024, 044));
                    }
                    
                    // Waits on the UI thread without blocking before the highlight is removed.
                    await Task.Delay(200);

                    // Vrácení zabarvení tlačítka na původní
                    vyhledavaniButton.ClearValue(Button.BackgroundProperty);
                    // ClearValue removes the locally set brushes so the style's values apply again
                    // instead of a fixed colour.
                    vyhledavaniButton.ClearValue(Button.BorderBrushProperty);
                    // Returning prevents the generic button loop below from flashing a button for
                    // the same key press.
                    return;
                }
            }

            // Detail spotu
            if (detailSpotuTabItem.IsSelected)
            {
                // Backspace on the detail page acts like the "Přejít na hlavní stranu" button,
                // which clears the detail and returns to the list.
                if (e.Key.Equals(Key.Back))
                {
                    prejitNaHlavniStranuButton.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
                    return;
                }
            }

            // Galerie
            if (galerieTabItem.IsSelected)
            {
                // Backspace in the gallery goes back to the detail page, which also drops the
                // large image.
                if (e.Key.Equals(Key.Back))
                {
                    velkyObrazekPrejitZpetButton.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
                    return;
                }

                if (e.Key.Equals(Key.Right))
                {
                    // The loading image is fully transparent only after the current photo has
                    // finished loading (see ZobrazeniFotky and velkyObrazekImage_Loaded), so
                    // paging is blocked while a photo loads.
                    if (velkyObrazekNacitaniImage.Opacity == 0)
                    {
                        // Moves to the next photo, wrapping from the last to the first.
                        velkyObrazekNasledujiciFotoButton.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));

                        // Zabarvení tlačítka (jestli je focus)
                        velkyObrazekNasledujiciFotoButton.Background = new SolidColorBrush(Color.FromArgb(255, 000, 048, 087));
                        velkyObrazekNasledujiciFotoButton.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 000, 048, 087));

                        // Keeps the highlight visible for 200 ms before restoring the style.
                        await Task.Delay(200);

                        // Vrácení zabarvení tlačítka na původní
                        velkyObrazekNasledujiciFotoButton.ClearValue(Button.BackgroundProperty);
                        velkyObrazekNasledujiciFotoButton.ClearValue(Button.BorderBrushProperty);
                        // Returning skips the generic button loop for this key press.
                        return;
                    }
                }

                if (e.Key.Equals(Key.Left))
                {
                    // Same loading guard as for the right arrow.
                    if (velkyObrazekNacitaniImage.Opacity == 0)
                    {
                        // Moves to the previous photo, wrapping from the first to the last.
                        velkyObrazekPredchoziFotoButton.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));

                        // Zabarvení tlačítka (jestli je focus)
                        velkyObrazekPredchoziFotoButton.Background = new SolidColorBrush(Color.FromArgb(255, 000, 048, 087));
                        velkyObrazekPredchoziFotoButton.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 000, 048, 087));

                        await Task.Delay(200);

                        // Vrácení zabarvení tlačítka na původní
                        velkyObrazekPredchoziFotoButton.ClearValue(Button.BackgroundProperty);
                        velkyObrazekPredchoziFotoButton.ClearValue(Button.BorderBrushProperty);
                        return;
                    }
                }
            }

            // FOCUS TLAČÍTEK
            foreach (Visual v in hlavniGrid.GetChildren(true))
            {
                // Only buttons can be flashed; every other visual returned by GetChildren is
                // skipped.
                if (v is Button)
                {
                    Button button = (Button)v;

                    // Enter or Return on the focused button only changes its colour here; the
                    // button's own Click handling is left to WPF.
                    if ((e.Key.Equals(Key.Enter) || e.Key.Equals(Key.Return)) && button.IsFocused)
                    {
                        //Zabarvení tlačítka (jestli je focus)
                        button.Background = new SolidColorBrush(Color.FromArgb(255, 000, 048, 087));
                        // Highlight colour matching the gallery buttons' keyboard feedback.
                        button.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 000, 048, 087));

                        // Čekání na kliknutí
                        await Task.Delay(1000);

                        //Vrácení zabarvení tlačítka na původní
                        button.ClearValue(Control.BackgroundProperty);
                        // Restores the styled brushes after the one-second delay.
                        button.ClearValue(Control.BorderBrushProperty);
                    }
                }
            }
        }
        #endregion

        #region ===== TLAČÍTKA MENU =====
        // PŘIHLÁSIT SE / REGISTROVAT SE - ODHLÁSIT SE
        private void nazevAplikaceButton_Click(object sender, RoutedEventArgs e)
        {
            // A single header button handles both login and logout, choosing by its current
            // caption, and does nothing when a reconnect has just started.
            bool zmenaPripojeni = ZmenaPripojeniInternetu();

            if (!zmenaPripojeni)
            {
                // The sender is always this header button, either clicked directly or raised from
                // the menu item.
                Button button = (Button)sender;

                // Clears keyboard focus so the header button does not stay focused after the
                // action.
                Keyboard.ClearFocus();

                // The caption is the only state that separates logging in from logging out;
                // DokonceniPrihlaseni and DokonceniOdhlaseni keep it in step.
                if (button.Content.ToString() == "Přihlásit se / Registrovat se")
                {
                    // The login window receives this window to report the logged-in user back.
                    PrihlaseniRegistrace prihlaseni = new PrihlaseniRegistrace(this);
                    prihlaseni.Show();
                }
                else if (button.Content.ToString() == "Odhlásit se")
                {
                    // The ID is cleared before Uzivatel so the reloads run by that setter already
                    // use the anonymous ID 0.
                    IdUzivatele = 0;
                    // Triggers DokonceniOdhlaseni, the rating and favourite reload and a full grid
                    // reload.
                    Uzivatel = "";
                    button.Content = "Přihlásit se / Registrovat se";

                    // Odhlášení
                    CustomMessageBox.Show("Odhlášení bylo úspěšné.\nNyní jste odhlášení.", "Odhlášení");
                }
                else
                { }
            }
        }

        // PŘIPOJIT SE K ONLINE DATABÁZI
        private void nazevAplikacePripojeniButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            bool zmenaPripojeni = ZmenaPripojeniInternetu();

            if (!zmenaPripojeni)
            {
                // ZmenaPripojeniInternetu itself attempts the connection when the network is
                // available; false here means the attempt failed or the network is down.
                CustomMessageBox.Show("Online databáze stále není k dispozici.\n\nV případě přetrvávajích problémů se obraťte na internetovou stránku www.parkourspoty.example.\n\nDěkujeme.", "Připojení");
            }
        }

        // VYHLEDÁVÁNÍ - podle názvu
        private void vyhledavaniNazevMenuItem_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Menu shortcut that moves the focus into the name search box.
            nazevSpotuTextBox.Focus();
        }

        // VYHLEDÁVÁNÍ - podle části pražského okresu
        private void vyhledavaniCastPrahyMenuItem_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Focuses the combo box and opens its list so the user can pick a value straight from
            // the menu.
            vyhledavaniCastPrahyComboBox.Focus();
            vyhledavaniCastPrahyComboBox.IsDropDownOpen = true;
        }

        // VYHLEDÁVÁNÍ - podle povrchu
        private void vyhledavaniPovrchMenuItem_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            vyhledavaniPovrchComboBox.Focus();
            vyhledavaniPovrchComboBox.IsDropDownOpen = true;
        }

        // VYHLEDÁVÁNÍ - podle velikosti spotu
        private void vyhledavaniVelikostMenuItem_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            vyhledavaniVelikostSpotuComboBox.Focus();
            vyhledavaniVelikostSpotuComboBox.IsDropDownOpen = true;
        }

        // VYHLEDÁVÁNÍ - podle typu tréningu
        private void vyhledavaniTypMenuItem_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            vyhledavaniTreninkComboBox.Focus();
            vyhledavaniTreninkComboBox.IsDropDownOpen = true;
        }

        // VYHLEDÁVÁNÍ - podle obtíže skoků
        private void vyhledavaniObtiznostMenuItem_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            vyhledavaniObtiznostComboBox.Focus();
            vyhledavaniObtiznostComboBox.IsDropDownOpen = true;
        }

        // VYHLEDÁVÁNÍ - Hledat
        private void vyhledavaniMenuItem_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Menu items forward to the page buttons by raising Click, so each action is
            // implemented once in the button handler.
            vyhledavaniButton.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
        }

        // VYHLEDÁVÁNÍ - Resetovat vyhledávání
        private void resetovatVyhledavaniMenuItem_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            resetovaniVyhledavaniButton.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
        }

        // ŘAZENÍ - A-Z
        private void razeniAZMenuItem_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            razeniAZButton.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
        }

        // ŘAZENÍ - Část Prahy
        private void razeniCastPrahyMenuItem_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            razeniCastPrahyButton.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
        }

        // ŘAZENÍ - Hodnocení
        private void razeniHodnoceniMenuItem_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            razeniHodnoceniButton.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
        }

        // ŘAZENÍ - Velikost spotu
        private void razeniVelikostSpotuMenuItem_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            razeniVelikostSpotuButton.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
        }

        // UKONČIT APLIKACI
        private void ukoncitMenuItem_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Closing goes through UvodniObrazovka_Closing, which asks for confirmation.
            Close();
        }

        // NÁPOVĚDA
        private void napovedaMenuItem_Click(object sender, RoutedEventArgs e)
        {
            // Shows the help text in the custom message box; nothing else changes.
            CustomMessageBox.Show("DATABÁZE PARKOUROVÝCH SPOTŮ V PRAZE\n\nNÁPOVĚDA:\n\nVyhledávání:\nNa hlavní straně po vyplnění formuláře 'Vyhledávání' (možnosti vyhledávání: Podle názvu nebo Pokročilé vyhledávání) klikněte na tlačítko 'Hledat' - v tabulce se aktualizuje seznam podle Vašich kritérií. Kliknutím na tlačítko 'Resetovat vyhledávání' se možnosti vyhledávání resetují a zobrazí se všechny spoty.\n\nŘazení:\nPři kliknutí na příslušné tlačítko na formuláři 'Řazení výsledků' se aktualizuje seznam výsledků.\n\nDetail spotu:\nPři rozkliknutí detailu spotu máte možnost po zvolení příslušné záložky zjistit informace o poloze spotu, dopravě a máte možnost zobrazit fotky, kliknutím na fotku ji zvětšíte.\n\nPřihlášení / Registrace:\nPro přihlášení nebo registraci klikněte v pravém horním rohu na tlačítko 'Přihlásit se / Registrovat se'. Zobrazí se nové okno pro přihlášení / registraci.\n\nFunkce pro registrované uživatele:\nPo přihlášení získáte možnost:\nHodnotit spoty (po rozkliknutí detailu spotu kliknutím na počet hvězdiček, 1 - nejhorší, 5 - nejlepší),\nPřidat spoty do oblíbených (po rozkliknutí detailu spotu kliknutím na tlačítko 'Přidat do oblíbených')\nProhlížet vlastní oblíbené, ohodnocené spoty a vlastní soukromé spoty (na hlavní straně po kliknutí na tlačítka 'Moje oblíbené spoty' / 'Mnou ohodnocené spoty / Moje vlastní spoty')\nPřidávat vlastní spoty (na hlavní straně po kliknutí na tlačítko 'Vytvořit nový vlastní spot')\n\n\nAplikace využívá internetové připojení.\nBez internetového připojení nemusí některé funkce fungovat.\n\nPřípadné dotazy a připomínky lze uskutečnit v kontaktním formuláři na webové stránce uvedené níže.\n\nInternetová stránka: http:/www.parkourspoty.example\n\n© 2017 Petr Svoboda", "Nápověda");
        }

        // O PROGRAMU
        private void oProgramuMenuItem_Click(object sender, RoutedEventArgs e)
        {
            CustomMessageBox.Show("DATABÁZE PARKOUROVÝCH SPOTŮ V PRAZE\n\nDatabáze parkourových spotů obsahuje informace o spotech v Praze - název, fotografie, adresu, způsob dopravy na spot, velikost spotu, obtížnost skoků.\n\nFunkce:\nVyhledávání spotů podle kritérií\nŘazení spotů\nHodnocení spotů\nPřidávání spotů do oblíbených\nPřidávání vlastních soukromých spotů\nZobrazení vlastních oblíbených a ohodnocených spotů\nZbrazení vlastních spotů\n\nTato aplikace je vzájemně synchronizována s webovou stránkou http://www.parkourspoty.example\n\nPřípadné dotazy a připomínky lze uskutečnit v kontaktním formuláři na webové stránce uvedené níže.\n\nInternetová stránka: http:/www.parkourspoty.example\n\n© 2017 Petr Svoboda", "O programu");
        }

        // OBLÍBENÉ SPOTY
        private void oblibeneMenuItem_Click(object sender, RoutedEventArgs e)
        {
            // Loads the favourites list first, then switches to the main tab so the list is
            // visible when the menu was used from another page.
            oblibeneSpotyButton.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
            StrankyAplikaceTabControl.SelectedItem = hlavniObrazovkaTabItem;
        }

        // OHODNOCENÉ SPOTY
        private void ohodnoceneMenuItem_Click(object sender, RoutedEventArgs e)
        {
            ohodnoceneSpotyButton.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
            StrankyAplikaceTabControl.SelectedItem = hlavniObrazovkaTabItem;
        }

        // VLASTNÍ SPOTY
        private void vlastniMenuItem_Click(object sender, RoutedEventArgs e)
        {
            vlastniSpotyButton.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
            StrankyAplikaceTabControl.SelectedItem = hlavniObrazovkaTabItem;
        }

        // PŘIHLÁSIT SE / REGISTROVAT SE / ODHLÁSIT SE
        private void prihlaseniRegistraceOdhlaseniMenuItem_Click(object sender, RoutedEventArgs e)
        {
            // Runs the header button's handler, which logs in or out according to its caption.
            nazevAplikaceButton.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
        }

        // RESETOVAT VYHLEDÁVÁNÍ
        private void ResetovaniVyhledavaniButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Clears all search inputs and reloads every spot, unless a reconnect reload has just
            // started.
            bool zmenaPripojeni = ZmenaPripojeniInternetu();

            if (!zmenaPripojeni)
            {
                // Assigned only when needed, because the setter also re-points _spoty.
                if (TypZobrazenychSpotu != "")
                    TypZobrazenychSpotu = "";

                // Search criteria are cleared before the reload so the next search does not reuse
                // old values.
                VymazatVyhledavani(hlavniGrid);
                NaplneniDataGridu();
            }
        }

        // SMAZAT SPOT
        private void smazatSpotButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Deletes the selected private spot from the local database after confirmation, then
            // refreshes the own-spots list.
            bool zmenaPripojeni = ZmenaPripojeniInternetu();

            if (!zmenaPripojeni)
            {
                // The grid must have rows and either a selected row or an open detail; the button
                // itself is visible only for private spots.
                if (tabulkaSpotuDataGrid.Items.Count != 0 && (tabulkaSpotuDataGrid.SelectedItem != null || _aktualniIDSpotu != -1))
                {
                    // The confirmation quotes the selected row's "Název" column.
                    bool odpoved = CustomMessageBox.Show("Opravdu chcete smazat tento spot (" + ((DataRowView)tabulkaSpotuDataGrid.SelectedItem).Row["Název"].ToString() + ")?", "Smazat spot", "Ano", "Ne");

                    if (odpoved)
                    {
                        // Deletes the spot row from the local "spoty" table by the selected row's
                        // ID.
                        _sqlCe.DeleteZaznam(Convert.ToInt32(((DataRowView)tabulkaSpotuDataGrid.SelectedItem).Row["ID"].ToString()), "spoty");
                        // Reloads the local spot list so lookups no longer find the deleted spot.
                        _sqlCe.NacteniSpotu();

                        // ID and URL form of the name are read before the own-spots reload below,
                        // which replaces the grid's rows and its selection.
                        int idSpotu = Convert.ToInt32(((DataRowView)tabulkaSpotuDataGrid.SelectedItem).Row["ID"].ToString());
                        // Extensions.CreateUrl turns the spot's name into the form passed with the
                        // ID to the cleanup call below.
                        string url = Extensions.CreateUrl(((DataRowView)tabulkaSpotuDataGrid.SelectedItem).Row["Název"].ToString());
                        // Switches the grid to the own-spots list so the deleted row disappears
                        // from view.
                        vlastniSpotyButton.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));

                        // Removes the records linked to the deleted spot, using the values
                        // captured before the grid reload.
                        _sqlCe.SmazaniPridruzenychZaznamuKeSpotu(idSpotu, url);
                    }
                }
                else
                    CustomMessageBox.Show("Musíte nejdříve vybrat spot, který chcete smazat.");
            }
        }

        // PODROBNOSTI O SPOTU
        private void podrobnostiOSpotuButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Opens the detail page for the open or selected spot and fills its texts, links,
            // transport rows and photos from the matching Spot.
            bool zmenaPripojeni = ZmenaPripojeniInternetu();
            if (!zmenaPripojeni)
            {
                // Same selection guard as for deletion; otherwise a message asks the user to
                // select a spot first.
                if (tabulkaSpotuDataGrid.Items.Count != 0 && (tabulkaSpotuDataGrid.SelectedItem != null || _aktualniIDSpotu != -1))
                {
                    // Aktivace záložky detailu spotu 
                    detailSpotuTabItem.IsSelected = true;
                    // The location sub-tab is selected each time, so a reopened detail always
                    // starts there.
                    polohaTabItem.IsSelected = true;

                    // Načtení informací k vybranému spotu + počet oblíbených
                    if (_aktualniIDSpotu == -1)
                        _aktualniIDSpotu = Convert.ToInt32(((DataRowView)tabulkaSpotuDataGrid.SelectedItem).Row["ID"].ToString());

                    // Ošetření kvůli ...
                    SqlCeSpoty();

                    // Looks the spot up by ID and uses only the first match; with no match the
                    // detail fields keep their previous contents.
                    foreach (Spot s in _spoty.Where(s => s.ID == _aktualniIDSpotu))
                    {
                        // Refreshes the own rating, the average and the favourite button for this
                        // spot before the texts are filled.
                        NacteniHodnoceniOblibene();

                        // Fotografie
                        if ((_typSpotu == "soukromý" || _mySqlPripojeno))
                            fotografieInfoLabel.Content = "Pro zvětšení klikněte na fotografii.";
                        else
                            fotografieInfoLabel.Content = "Fotografie nelze zvětšit. Zkontrolujte své internetové připojení.";

                        // Informace o spotu (poloha, doprava, velikost spotu, obtížnost, typ tréningu, typ povrchu)
                        nazevSpotuTextBlock.Text = s.Nazev;
                        // The description is shown as stored.
                        popisTextBlock.Text = s.Popis;
                        // The average rating is shown out of 5, e.g. "4 / 5".
                        hodnoceniTextBlock.Text = s.Hodnoceni.ToString() + " / 5";

                        // An empty address adds nothing; e.g. Praha "Praha 5" with Adresa
                        // "Nádražní 1" gives "Praha 5, Nádražní 1", with an empty Adresa just
                        // "Praha 5".
                        string adresa = s.Adresa.Length == 0 ? "" : ", " + s.Adresa;
                        adresaTextBlock.Text = s.Praha + adresa;

                        // Metro, bus and tram texts are copied even when empty; empty ones have
                        // their grid rows collapsed below.
                        metroTextBlock.Text = s.Metro;
                        autobusTextBlock.Text = s.Bus;
                        tramvajTextBlock.Text = s.Tramvaj;

                        velikostTextBlock.Text = s.Velikost;
                        obtiznostTextBlock.Text = s.Obtiznost;
                        typTextBlock.Text = s.Typ;
                        povrchTextBlock.Text = s.Povrch;

                        // Pokud je uvedený odkaz na letecou mapu, street view, panorama tak tam link vložit, pokud ne tak zneviditelnit řádek
                        if (s.Mapa.Length != 0) leteckaMapaHyperlink.NavigateUri = new Uri(s.Mapa);
                        // An empty link leaves the previous NavigateUri in place, but its row is
                        // collapsed below so it cannot be clicked.
                        if (s.Streetview.Length != 0) streetViewHyperlink.NavigateUri = new Uri(s.Streetview);
                        if (s.Panorama.Length != 0) panoramaHyperlink.NavigateUri = new Uri(s.Panorama);

                        // Kontrola viditelnosti jednotlivých radků...
                        foreach (UIElement c in dopravaGrid.Children.Cast<UIElement>().Where(c => Grid.GetRow(c) == 1))
                            c.Visibility = Visibility.Visible;
                        // Rows 1 to 3 are made visible first because the same grid is reused for
                        // every spot, and a row collapsed for a previous spot would otherwise stay
                        // hidden.
                        foreach (UIElement c in dopravaGrid.Children.Cast<UIElement>().Where(c => Grid.GetRow(c) == 2))
                            c.Visibility = Visibility.Visible;
                        foreach (UIElement c in dopravaGrid.Children.Cast<UIElement>().Where(c => Grid.GetRow(c) == 3))
                            c.Visibility = Visibility.Visible;

                        // Row 1 holds the metro line; it is collapsed when the spot has no metro
                        // text.
                        if (s.Metro.Length == 0)
                        {
                            foreach (UIElement c in dopravaGrid.Children.Cast<UIElement>().Where(c => Grid.GetRow(c) == 1))
                                c.Visibility = Visibility.Collapsed;
                        }

                        // Row 2 belongs to the bus text.
                        if (s.Bus.Length == 0)
                        {
                            foreach (UIElement c in dopravaGrid.Children.Cast<UIElement>().Where(c => Grid.GetRow(c) == 2))
                                c.Visibility = Visibility.Collapsed;
                        }

                        // Row 3 belongs to the tram text.
                        if (s.Tramvaj.Length == 0)
                        {
                            foreach (UIElement c in dopravaGrid.Children.Cast<UIElement>().Where(c => Grid.GetRow(c) == 3))
                                c.Visibility = Visibility.Collapsed;
                        }

                        // The whole transport tab is hidden only when all three transport texts
                        // are empty.
                        dopravaTabItem.Visibility = s.Metro.Length == 0 && s.Bus.Length == 0 && s.Tramvaj.Length == 0 ? Visibility.Collapsed : Visibility.Visible;

                        // Rows 2 to 5 of the location grid are reset to visible for the same reuse
                        // reason as the transport rows.
                        foreach (UIElement c in polohaGrid.Children.Cast<UIElement>().Where(c => Grid.GetRow(c) == 2))
                            c.Visibility = Visibility.Visible;
                        foreach (UIElement c in polohaGrid.Children.Cast<UIElement>().Where(c => Grid.GetRow(c) == 3))
                            c.Visibility = Visibility.Visible;
                        foreach (UIElement c in polohaGrid.Children.Cast<UIElement>().Where(c => Grid.GetRow(c) == 4))
                            c.Visibility = Visibility.Visible;
                        foreach (UIElement c in polohaGrid.Children.Cast<UIElement>().Where(c => Grid.GetRow(c) == 5))
                            c.Visibility = Visibility.Visible;

                        // Row 2 collapses only when all three links are empty; rows 3, 4 and 5
                        // each depend on one link (map, Street View, panorama).
                        if (s.Mapa.Length == 0 && s.Streetview.Length == 0 && s.Panorama.Length == 0)
                        {
                            foreach (UIElement c in polohaGrid.Children.Cast<UIElement>().Where(c => Grid.GetRow(c) == 2))
                                c.Visibility = Visibility.Collapsed;
                        }
                        if (s.Mapa.Length == 0)
                        {
                            foreach (UIElement c in polohaGrid.Children.Cast<UIElement>().Where(c => Grid.GetRow(c) == 3))
                                c.Visibility = Visibility.Collapsed;
                        }
                        if (s.Streetview.Length == 0)
                        {
                            foreach (UIElement c in polohaGrid.Children.Cast<UIElement>().Where(c => Grid.GetRow(c) == 4))
                                c.Visibility = Visibility.Collapsed;
                        }
                        if (s.Panorama.Length == 0)
                        {
                            foreach (UIElement c in polohaGrid.Children.Cast<UIElement>().Where(c => Grid.GetRow(c) == 5))
                                c.Visibility = Visibility.Collapsed;
                        }

                        // Načtení fotek...
                        if (s.Obrazek.Length > 0)
                        {
                            // The stored path is turned into a local thumbnail file path under the
                            // application folder.
                            string path = VytvoreniCesty(s.Obrazek);

                            // Shows the first thumbnail as the large preview, reusing a cached
                            // bitmap when the same path was loaded before.
                            Image_SourceChanged(nahledObrazkuImage, path);

                            // Adds one clickable thumbnail per local image record of this spot to
                            // the photos tab.
                            NacteniObrazku(s);
                            fotografieTabItem.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            // A spot without an image gets the error image and no photos tab.
                            nahledObrazkuImage.Source = new BitmapImage(new Uri(@"img/styl/obrazekError.png", UriKind.Relative));
                            fotografieTabItem.Visibility = Visibility.Collapsed;
                        }
                        // Stops after the first spot with this ID.
                        break;
                    }

                    // Switches _spoty back to the online list if SqlCeSpoty switched it to the
                    // local one.
                    MySqlSpoty();
                }
                else
                    CustomMessageBox.Show("Musíte nejdříve vybrat spot, který chcete otevřít.");
            }
        }
        #endregion

        #region ===== TLAČÍTKA STRÁNKY APLIKACE =====
        // HLEDÁNÍ
        private void VyhledavaniButton_Click(object sender, EventArgs e)
        {
            // Runs the search with the current criteria over all spots, not over a personal list.
            bool zmenaPripojeni = ZmenaPripojeniInternetu();

            if (!zmenaPripojeni)
            {
                // The view type is reset so NacteniZaznamu reads the online database when it is
                // connected.
                if (TypZobrazenychSpotu != "") TypZobrazenychSpotu = "";

                // Shows a message when no spot matches and selects the first row otherwise.
                NaplneniDataGriduVyhledavani();
            }
        }

        // ŘAZENÍ - A-Z /Z-A /kontrola tlačítka
        private void RazeniAZButton_Click(object sender, RoutedEventArgs e)
        {
            // Upravení ostatních tlačítek pro řazení - obnovení výchozího stavu.
            HodnoceniVychoziRazeni();
            // The other two sort toggles go back to their defaults so their next click starts from
            // the default direction.
            VelikostVychoziRazeni();

            // change AZ button name + tooltip
            string nameBtnAZ;
            // The caption names the order the next click will give: from the default "A-Z" a click
            // sorts ASC and relabels "Z-A"; from "Z-A" a click sorts DESC and relabels "A-Z".
            if (razeniAZButton.Content.ToString() == "Z-A")
                nameBtnAZ = "A-Z";
            else
                nameBtnAZ = "Z-A";

            // The tooltip follows the new caption.
            razeniAZButtonToolTip.Text = nameBtnAZ == "A-Z" ? "Výsledky se seřadí podle názvu od A do Z" : "Výsledky se seřadí podle názvu od Z do A";
            // "A-Z" as the new caption means this click sorted Z to A, so DESC.
            string direction = nameBtnAZ == "A-Z" ? "DESC" : "ASC";

            razeniAZButton.Content = nameBtnAZ;
            // The underscore makes the first letter the menu item's access key.
            razeniAZMenuItem.Header = "_" + nameBtnAZ;

            // AZ Sorting 
            DataView _dataVi = new DataView(_dataTable);
            // A new view over _dataTable sorts only the display; the table's own row order is
            // untouched.
            _dataVi.Sort = "Název " + direction;
            // The grid is shown through its DataContext, so assigning the sorted view replaces
            // what it lists.
            tabulkaSpotuDataGrid.DataContext = _dataVi;

            // Keeps a row selected after sorting so the preview and detail button still have a
            // current spot.
            if (tabulkaSpotuDataGrid.Items.Count > 0)
                tabulkaSpotuDataGrid.SelectedItem = tabulkaSpotuDataGrid.Items[0];
        }

        // ŘAZENÍ - podle Části Prahy
        private void RazeniCastPrahyButton_Click(object sender, RoutedEventArgs e)
        {
            // Upravení ostatních tlačítek pro řazení - obnovení výchozího stavu.
            AZVychoziRazeni();
            // Sorting by district always gives the same order, so there is no toggle; only the
            // other toggles are reset.
            HodnoceniVychoziRazeni();
            VelikostVychoziRazeni();

            // Sorting - Část Prahy
            EnumerableRowCollection<DataRow> query = from razeni in _dataTable.AsEnumerable()
                                                     orderby razeni.Field<string>("ČástPrahy").Length, razeni.Field<String>("ČástPrahy")
                                                     select razeni;
            // Orders by text length and then by text, so e.g. "Praha 9" (7 characters) comes
            // before "Praha 10" (8 characters), whereas plain text order would put "Praha 10"
            // first.
            tabulkaSpotuDataGrid.DataContext = query.AsDataView();

            // Selects the first row of the new order.
            if (tabulkaSpotuDataGrid.Items.Count > 0)
                tabulkaSpotuDataGrid.SelectedItem = tabulkaSpotuDataGrid.Items[0];
        }

        // ŘAZENÍ - podle Velikosti spotu
        private void RazeniVelikostSpotuButton_Click(object sender, RoutedEventArgs e)
        {
            // Upravení ostatních tlačítek pro řazení - obnovení výchozího stavu.
            AZVychoziRazeni();
            // Size has no column that sorts naturally, so the rows are rebuilt in size order
            // instead of using a view.
            HodnoceniVychoziRazeni();

            // Sorting - Velikost Spotu
            DataTable _dataTableCopy = new DataTable();
            // The copy must be made before the rows are cleared below, because the rebuilt table
            // is filled from it.
            _dataTableCopy = _dataTable.Copy();
            DataView _dataViCopy = new DataView(_dataTableCopy);
            // Sorting the copy by name makes rows of the same size come out alphabetically.
            _dataViCopy.Sort = "Název ASC";
            // Empties _dataTable in place; it stays the same object as _dataSet.Tables["spoty"].
            _dataTable.Rows.Clear();

            // Řazení Velikost spotu od nejmenšího po největší
            if (razeniVelikostSpotuToolTip.Text == "Výsledky se seřadí od nejmenších po největší.")
            {
                // Four passes over the copy, one per size label, import the rows size group by
                // size group; a row whose Velikost is none of the four labels is not imported and
                // is missing until the next load.
                foreach (DataRowView row in _dataViCopy)
                    if (row["Velikost"].ToString() == "Velmi malý spot")
                        _dataTable.ImportRow(row.Row);
                foreach (DataRowView row in _dataViCopy)
                    if (row["Velikost"].ToString() == "Malý spot")
                        _dataTable.ImportRow(row.Row);
                foreach (DataRowView row in _dataViCopy)
                    if (row["Velikost"].ToString() == "Středně velký spot")
                        _dataTable.ImportRow(row.Row);
                foreach (DataRowView row in _dataViCopy)
                    if (row["Velikost"].ToString() == "Velký spot")
                        _dataTable.ImportRow(row.Row);

                // The tooltip names the order the next click will give, so after an ascending sort
                // it offers the descending one.
                razeniVelikostSpotuToolTip.Text = "Výsledky se seřadí od největších po nejmenší.";
            }
            // Řazení Velikost spotu od největšího po nejmenší
            else
            {
                // Same four passes in reverse size order.
                foreach (DataRowView row in _dataViCopy)
                    if (row["Velikost"].ToString() == "Velký spot")
                        _dataTable.ImportRow(row.Row);
                foreach (DataRowView row in _dataViCopy)
                    if (row["Velikost"].ToString() == "Středně velký spot")
                        _dataTable.ImportRow(row.Row);
                foreach (DataRowView row in _dataViCopy)
                    if (row["Velikost"].ToString() == "Malý spot")
                        _dataTable.ImportRow(row.Row);
                foreach (DataRowView row in _dataViCopy)
                    if (row["Velikost"].ToString() == "Velmi malý spot")
                        _dataTable.ImportRow(row.Row);

                razeniVelikostSpotuToolTip.Text = "Výsledky se seřadí od nejmenších po největší.";
            }

            // Shows the rebuilt table in its new row order.
            tabulkaSpotuDataGrid.DataContext = _dataTable.AsDataView();

            // Selects the first row of the new order.
            if (tabulkaSpotuDataGrid.Items.Count > 0)
                tabulkaSpotuDataGrid.SelectedItem = tabulkaSpotuDataGrid.Items[0];
        }

        // ŘAZENÍ - podle Hodnocení
        private void RazeniHodnoceniButton_Click(object sender, RoutedEventArgs e)
        {
            // Upravení ostatních tlačítek pro řazení - obnovení výchozího stavu.
            AZVychoziRazeni();
            // Resets the other two toggles to their defaults.
            VelikostVychoziRazeni();

            string smer;
            // The tooltip holds the direction state: from the default "od nejlepších" tooltip a
            // click sorts DESC (best first) and switches the tooltip; otherwise it sorts ASC and
            // switches it back.
            if (razeniHodnoceniToolTip.Text == "Výsledky se seřadí od nejlepších po nejhorší.")
            {
                razeniHodnoceniToolTip.Text = "Výsledky se seřadí od nejhorších po nejlepší.";
                smer = "DESC";
            }
            else
            {
                razeniHodnoceniToolTip.Text = "Výsledky se seřadí od nejlepších po nejhorší.";
                smer = "ASC";
            }

            // Sorting uses the "Hodnocení" column of a new view; _dataTable is unchanged.
            DataView _dataVi = new DataView(_dataTable);
            _dataVi.Sort = "Hodnocení " + smer;
            tabulkaSpotuDataGrid.DataContext = _dataVi;

            // Selects the first row of the new order.
            if (tabulkaSpotuDataGrid.Items.Count > 0)
                tabulkaSpotuDataGrid.SelectedItem = tabulkaSpotuDataGrid.Items[0];
        }

        // VŠECHNY SPOTY
        private void vsechnySpotyButton_Click(object sender, RoutedEventArgs e)
        {
            bool zmenaPripojeni = ZmenaPripojeniInternetu();

            if (!zmenaPripojeni)
            {
                // Assigned unconditionally, which also re-points _spoty to the list matching the
                // connection.
                TypZobrazenychSpotu = "";
                // Loads all spots, merging the user's private spots when online and logged in.
                NaplneniDataGridu();
            }
        }

        // OBLÍBENÉ SPOTY
        private void OblibeneSpotyButton_Click(object sender, RoutedEventArgs e)
        {
            bool zmenaPripojeni = ZmenaPripojeniInternetu();

            if (!zmenaPripojeni)
            {
                // Set before the reload because NacteniZaznamu and the setter choose the database
                // by this label.
                TypZobrazenychSpotu = "Moje oblíbené spoty";
                // Shows a message when the user has no favourites.
                NaplneniDataGriduOblibeneSpoty();
            }
        }

        // HODNOCENÉ SPOTY
        private void OhodnoceneSpotyButton_Click(object sender, RoutedEventArgs e)
        {
            bool zmenaPripojeni = ZmenaPripojeniInternetu();

            if (!zmenaPripojeni)
            {
                // The rated list is selected the same way as favourites.
                TypZobrazenychSpotu = "Mnou ohodnocené spoty";
                NaplneniDataGriduHodnoceneSpoty();
            }
        }

        // VLASTNÍ SPOTY
        private void vlastniSpotyButton_Click(object sender, RoutedEventArgs e)
        {
            bool zmenaPripojeni = ZmenaPripojeniInternetu();

            if (!zmenaPripojeni)
            {
                // This label makes NacteniZaznamu and _spoty use the local database even when
                // online, because own spots are read from there.
                TypZobrazenychSpotu = "Moje vlastní spoty";
                // Loads the current user's own spots from the local database.
                NaplneniDataGriduVlastniSpoty();
            }
        }

        // VYTVOŘIT NOVÝ VLASTNÍ SPOT
        private void vytvoreniSpotuButton_Click(object sender, RoutedEventArgs e)
        {
            // Opens the new-spot window, passing this window to it.
            NovySpot novySpot = new NovySpot(this);
            novySpot.Show();
        }
        #endregion

        #region ===== DATAGRID =====
        // Údalost - Změna výběru spotu - použití na podrobnosti o spotu
        private void TabulkaSpotuDataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The thumbnail preview is collapsed when the grid is empty.
            nahledFotkyKDataGridu.Visibility = tabulkaSpotuDataGrid.Items.Count != 0 ? Visibility.Visible : Visibility.Collapsed;

            // Runs only when there is a current spot: the open detail's ID or the selected row.
            if (tabulkaSpotuDataGrid.Items.Count != 0 && (tabulkaSpotuDataGrid.SelectedItem != null || _aktualniIDSpotu != -1))
            {
                // Uses the local list while online and logged in; MySqlSpoty below switches back.
                SqlCeSpoty();

                // An open detail wins over the selection; e.g. with _aktualniIDSpotu 12 the spot
                // with ID 12 is used whatever row is selected.
                int id = _aktualniIDSpotu > -1 ? _aktualniIDSpotu : Convert.ToInt32(((DataRowView)tabulkaSpotuDataGrid.SelectedItem).Row["ID"].ToString()); // id spotu

                // The delete button and _typSpotu are set for every spot, the preview is loaded only
                // for a spot with a picture.
                foreach (Spot s in _spoty.Where(s => s.ID == id))
                {
                    // Only private spots can be deleted, so the delete button shows only for them.
                    smazatSpotButton.Visibility = s.TypSpotu == "soukromý" ? Visibility.Visible : Visibility.Collapsed;
                    // Hidden rather than Collapsed keeps the preview's layout space when the spot
                    // has no image.
                    nahledFotkyKDataGridu.Visibility = s.Obrazek.Length > 0 ? Visibility.Visible : Visibility.Hidden;
                    // Stored for the rating, favourites and photo handlers; if no spot matches,
                    // the previous value remains.
                    _typSpotu = s.TypSpotu;

                    if (s.Obrazek.Length > 0)
                        Image_SourceChanged(nahledFotkyKDataGridu, VytvoreniCesty(s.Obrazek));

                    // Stops after the first match.
                    break;
                }

                // Restores the online list after the lookup when online and logged in.
                MySqlSpoty();
            }
        }

        // Událost - Double Click na řádek v datagridu - použití na podrobnosti o spotu
        private async void tabulkaSpotuDataGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Yields for 8 ms before resolving the clicked row.
            await Task.Delay(8);
            // ContainerFromElement returns the row containing the clicked element, or null for
            // clicks outside any row.
            DataGridRow row = (DataGridRow)ItemsControl.ContainerFromElement((DataGrid)sender, (e.OriginalSource as DependencyObject));

            // Only a double click on a row opens the detail; headers and empty space do nothing.
            if (row != null)
                podrobnostiOSpotuButton.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
        }

        // Událost - Změna pořadí řádků v Datagridu
        private void tabulkaSpotuDataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // Numbers the row headers from 1, e.g. row index 0 gets "1"; it runs whenever a row
            // container is loaded, so headers follow the displayed order after each sort.
            e.Row.Header = (e.Row.GetIndex() + 1).ToString();
        }

        // Událost - Enter při focusu na datagridu - použití na podrobnosti o spotu
        private void tabulkaSpotuDataGrid_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Enter in the grid opens the detail instead of the grid's own Enter handling.
            if (e.Key.Equals(Key.Return) || e.Key.Equals(Key.Enter))
            {
                // Handled stops the grid from also processing Enter, which would move the
                // selection to the next row.
                e.Handled = true;
                podrobnostiOSpotuButton.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
            }
        }

        // Data loading to datagridu
        private void NaplneniDataGridu()
        {
            // Online the query comes from the online database; offline it comes from the local one
            // and takes the user ID.
            _query = _mySqlPripojeno ? _mySql.VybraniVysledku() : _sqlCe.VybraniVysledku(IdUzivatele);

            // Loads rows from the database chosen by the connection and TypZobrazenychSpotu.
            NacteniZaznamu();

            // Only online and logged in are the user's private local spots added on top of the
            // online rows.
            if (_mySqlPripojeno && IdUzivatele > 0)
            {
                // Builds the local query for the same listing; NacteniSoukromychZaznamu narrows it
                // to private spots.
                _query = _sqlCe.VybraniVysledku(IdUzivatele);
                // Merges the private rows and sorts the combined list A to Z.
                NacteniSoukromychZaznamu();
            }

            // Selects the first row after a short delay, once the grid has taken the new rows.
            VybraniRadkuDatagridu();
        }


        // Pokročilé vyhledávání
        private void NaplneniDataGriduVyhledavani()
        {
            // Searches with the name text and five combo texts (district, surface, difficulty,
            // size, training type); the local variant also takes the user ID.
            _query = _mySqlPripojeno ? _mySql.VybraniVysledku(nazevSpotuTextBox.Text, vyhledavaniCastPrahyComboBox.Text, vyhledavaniPovrchComboBox.Text,
                vyhledavaniObtiznostComboBox.Text, vyhledavaniVelikostSpotuComboBox.Text, vyhledavaniTreninkComboBox.Text) :
                _sqlCe.VybraniVysledku(nazevSpotuTextBox.Text, vyhledavaniCastPrahyComboBox.Text, vyhledavaniPovrchComboBox.Text,
                vyhledavaniObtiznostComboBox.Text, vyhledavaniVelikostSpotuComboBox.Text, vyhledavaniTreninkComboBox.Text, IdUzivatele);

            // Loads the search result from the chosen database.
            NacteniZaznamu();

            // Private local spots are merged only when online and logged in, using the same
            // criteria.
            if (_mySqlPripojeno && IdUzivatele > 0)
            {
                // The local query uses the same six criteria and the user ID, so the merged
                // private rows match the search.
                _query = _sqlCe.VybraniVysledku(nazevSpotuTextBox.Text, vyhledavaniCastPrahyComboBox.Text, vyhledavaniPovrchComboBox.Text,
                  vyhledavaniObtiznostComboBox.Text, vyhledavaniVelikostSpotuComboBox.Text, vyhledavaniTreninkComboBox.Text, IdUzivatele);
                NacteniSoukromychZaznamu();
            }

            // Checked after any merge, so private matches count; with no rows the message is
            // shown.
            if (tabulkaSpotuDataGrid.Items.Count == 0)
                CustomMessageBox.Show("Žádné spoty podle Vašich kritérií nejsou k dispozici", "Oznámení");

            // Selects the first row if any.
            VybraniRadkuDatagridu();
        }

        // Načtení datagridu - hodnocené spoty
        private void NaplneniDataGriduHodnoceneSpoty()
        {
            // The list filter "hodnocení" selects the spots the user has rated, from whichever
            // database is active.
            _query = _mySqlPripojeno ? _mySql.VybraniVysledku(IdUzivatele, "hodnocení") : _sqlCe.VybraniVysledku(IdUzivatele, "hodnocení");

            // Loads the rated spots from the chosen database.
            NacteniZaznamu();

            // Private rated spots are merged in when online and logged in.
            if (_mySqlPripojeno && IdUzivatele > 0)
            {
                _query = _sqlCe.VybraniVysledku(IdUzivatele, "hodnocení");
                NacteniSoukromychZaznamu();
            }

            // A message is shown when the combined list is empty.
            if (tabulkaSpotuDataGrid.Items.Count == 0)
                CustomMessageBox.Show("Zatím nemáte ohodnocené žádné spoty", "Oznámení");

            VybraniRadkuDatagridu();
        }

        // Načtení datagridu - oblíbené spoty
        private void NaplneniDataGriduOblibeneSpoty()
        {
            // The list filter "oblíbené" selects the user's favourite spots.
            _query = _mySqlPripojeno ? _mySql.VybraniVysledku(IdUzivatele, "oblíbené") : _sqlCe.VybraniVysledku(IdUzivatele, "oblíbené");

            // Loads the favourite spots from the chosen database.
            NacteniZaznamu();

            // Private favourite spots are merged in when online and logged in.
            if (_mySqlPripojeno && IdUzivatele > 0)
            {
                _query = _sqlCe.VybraniVysledku(IdUzivatele, "oblíbené");
                NacteniSoukromychZaznamu();
            }

            // A message is shown when the combined list is empty.
            if (tabulkaSpotuDataGrid.Items.Count == 0)
                CustomMessageBox.Show("Zatím nemáte žádné spoty v oblíbených", "Oznámení");

            VybraniRadkuDatagridu();
        }

        // Načtení datagridu - vlastní spoty
        public void NaplneniDataGriduVlastniSpoty()
        {
            // Own spots always come from the local database, so there is nothing to merge.
            _query = _sqlCe.VybraniVysledku(IdUzivatele, "vlastní");

            NacteniZaznamu();

            // A message is shown when the user has no own spots.
            if (tabulkaSpotuDataGrid.Items.Count == 0)
                CustomMessageBox.Show("Zatím nemáte vytvořené žádné vlastní spoty.", "Oznámení");

            VybraniRadkuDatagridu();
        }

        /// <summary>
        /// Runs _query against one database and shows its "spoty" table in the grid.
        /// </summary>
        private void NacteniZaznamu()
        {
            // Uses the same rule as the TypZobrazenychSpotu setter, so the grid rows and _spoty
            // come from the same database.
            _dataSet = _mySqlPripojeno && TypZobrazenychSpotu != "Moje vlastní spoty" ? _mySql.NacteniZaznamu(_query) : _sqlCe.NacteniZaznamu(_query);
            // The result must contain a table named "spoty"; all sorting and merging work on it.
            _dataTable = _dataSet.Tables["spoty"];

            // Showing DefaultView replaces any sorted view set by a sort button.
            tabulkaSpotuDataGrid.DataContext = _dataSet.Tables["spoty"].DefaultView;
        }

        /// <summary>
        /// Adds the logged-in user's private local spots to the online rows already in _dataTable.
        /// </summary>
        private void NacteniSoukromychZaznamu()
        {
            // Swaps the "veřejný OR user" condition for "soukromý AND user", so a local query
            // fetches only the user's private spots; the public ones already came from the online
            // database. A query without that exact fragment is used unchanged.
            _query = _query.Contains("typ_spotu = 'veřejný' OR s.id_uzivatele") ? _query.Replace("typ_spotu = 'veřejný' OR s.id_uzivatele", "typ_spotu = 'soukromý' AND s.id_uzivatele") : _query;
            // The local database returns the private rows in a table named "soukrome_spoty".
            DataSet dataSet = _sqlCe.NacteniSoukromychSpotuVyhledavani(_query, IdUzivatele);

            // Merging into _dataTable also changes the grid's view, since it is the same table;
            // preserveChanges true keeps the values already in _dataTable where rows collide.
            _dataTable.Merge(dataSet.Tables["soukrome_spoty"], true);

            // Seřazení cele datatablu od A-Z v případě spojení s mysql se SqlCe
            AZVychoziRazeni();
            // After the A-Z reset the raised click sorts ascending by name, so online and private
            // rows appear interleaved alphabetically.
            razeniAZButton.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
        }

        /// <summary>
        /// async void, so callers continue immediately and the first row is selected about 10 ms
        /// later, after the dispatcher has processed pending work.
        /// </summary>
        private async void VybraniRadkuDatagridu()
        {
            // Yields to the dispatcher before selecting the first row.
            await Task.Delay(10);
            // Vybrání prvního řádku v datagridu...
            if (tabulkaSpotuDataGrid.Items.Count > 0)
                tabulkaSpotuDataGrid.SelectedItem = tabulkaSpotuDataGrid.Items[0];
        }

        // Ošetření kvůli připojení jenom k SqlCe (pro změny typu spotu (veřejný / soukromý)) + načtení změn bez toho aby se muselo restartovat
        private void SqlCeSpoty()
        {
            // Online and logged in, lookups use the local list; in every other case _spoty stays
            // as it was.
            _spoty = _mySqlPripojeno && IdUzivatele > 0 ? SqlCeDatabaze.Spoty : _spoty;
        }
        // Ošetření kvůli synchronizaci
        private void MySqlSpoty()
        {
            // Counterpart of SqlCeSpoty under the same condition: online and logged in, _spoty
            // goes back to the online list.
            _spoty = _mySqlPripojeno && IdUzivatele > 0 ? MySqlDatabaze.Spoty : _spoty;
        }
        #endregion

        #region ===== METHODS =====
        // Přihlášení uživatele
        private void DokonceniPrihlaseni()
        {
            // Shows the user name in the header and offers logout instead of login.
            nazevAplikaceUzivatelTextBlock.Text = Uzivatel;
            nazevAplikaceButton.Content = "Odhlásit se";
            nazevAplikaceUzivatelTextBlock.Visibility = Visibility.Visible;
            // The personal list buttons become available only while logged in.
            prihlaseniButtonyStackPanel.Visibility = Visibility.Visible;
            // Login and registration menu items are hidden while logged in; logout and the
            // personal lists are shown.
            prihlaseniMenuItem.Visibility = Visibility.Collapsed;
            registraceMenuItem.Visibility = Visibility.Collapsed;
            odhlaseniMenuItem.Visibility = Visibility.Visible;
            mojeSpotyMenuItem.Visibility = Visibility.Visible;
        }

        // Odhlášení uživatele
        private void DokonceniOdhlaseni()
        {
            // Copies the now empty name and hides it, then restores the login caption and menus.
            nazevAplikaceUzivatelTextBlock.Text = Uzivatel;
            nazevAplikaceButton.Content = "Přihlásit se / Registrovat se";
            nazevAplikaceUzivatelTextBlock.Visibility = Visibility.Collapsed;
            // The personal list buttons and menu items are hidden after logout.
            prihlaseniButtonyStackPanel.Visibility = Visibility.Collapsed;
            prihlaseniMenuItem.Visibility = Visibility.Visible;
            registraceMenuItem.Visibility = Visibility.Visible;
            odhlaseniMenuItem.Visibility = Visibility.Collapsed;
            mojeSpotyMenuItem.Visibility = Visibility.Collapsed;

            // A personal list has no meaning after logout, so the view goes back to all spots.
            if (TypZobrazenychSpotu != "")
                TypZobrazenychSpotu = "";

            // A private spot stays open only for its owner; from its detail or gallery the user is
            // sent back to the main page.
            if (detailSpotuTabItem.IsSelected || galerieTabItem.IsSelected)
            {
                // Přejít na hlavní stranu
                if (_typSpotu == "soukromý")
                    prejitNaHlavniStranuButton.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
            }
        }

        /// <summary>
        /// Refreshes the open spot's own-rating text, the rating stars and the favourite button; it
        /// does nothing when no detail is open.
        /// </summary>
        private void NacteniHodnoceniOblibene()
        {
            // -1 means no detail page, so there is nothing to refresh.
            if(_aktualniIDSpotu != -1)
            {
                // Načtení aktuálního hodnocení (SqlCe aktuální - pokud je aktivní připojení k Mysql tak - Mysql) ... spotu
                if (_mySqlPripojeno)
                    _mySql.NacteniSpotu();

                // Reloads both spot lists so averages and types are current before the lookup.
                _sqlCe.NacteniSpotu();

                // Uses the local list while online and logged in; MySqlSpoty at the end restores
                // it.
                SqlCeSpoty();
                // Průměr hodnocení...
                foreach (Spot s in _spoty.Where(s => s.ID == (_aktualniIDSpotu)))
                {
                    // Načtení vlastního hodnocení - pokud uživatel není přihlášen tak se nenačítá
                    // Načtení počtu oblíbených
                    if (_mySqlPripojeno || IdUzivatele > 0)
                    {
                        // "" means no own rating was found.
                        string vlastniHodnoceni = "";
                        // -1 means not in favourites, matching FindIndex's value when nothing
                        // matches.
                        int oblibene = -1;

                        // A public spot while online reads ratings and favourites from the online
                        // database.
                        if (_mySqlPripojeno && _typSpotu != "soukromý")
                        {
                            // Both lists are reloaded so the lookups below see the latest changes.
                            _mySql.NacteniHodnoceni();
                            _mySql.NacteniOblibene();

                            // Gets this user's own rating for the spot from the online database.
                            vlastniHodnoceni = _mySql.ZiskatHodnoceni(IdUzivatele, s.ID);
                            // Position of this user's favourite entry for the spot, or -1 if there
                            // is none.
                            oblibene = MySqlDatabaze.Oblibene.FindIndex(x => x.IdUzivatele == IdUzivatele && x.IdSpotu == s.ID);
                        }
                        else if ((!_mySqlPripojeno && IdUzivatele > 0) || (_mySqlPripojeno && _typSpotu == "soukromý"))
                        {
                            // Offline with a user logged in, or online with a private spot, the
                            // local database is used.
                            _sqlCe.NacteniHodnoceni();
                            _sqlCe.NacteniOblibene();

                            vlastniHodnoceni = _sqlCe.ZiskatHodnoceni(IdUzivatele, s.ID);
                            // In the local list only entries whose SqlCe field is non-zero count
                            // as favourites.
                            oblibene = SqlCeDatabaze.Oblibene.FindIndex(x => x.IdUzivatele == IdUzivatele && x.IdSpotu == s.ID && x.SqlCe != 0);
                        }

                        // With an own rating the stars are hidden and the value is shown, e.g.
                        // "Vaše hodnocení: 4 / 5"; without one the stars are shown so the user can
                        // rate.
                        if (vlastniHodnoceni != "")
                        {
                            vlastniHodnoceniTextBlock.Text = "Vaše hodnocení: " + vlastniHodnoceni + " / 5";

                            vlastniHodnoceniStackPanel.Visibility = Visibility.Collapsed;
                        }
                        else
                        {
                            vlastniHodnoceniTextBlock.Text = "Vaše hodnocení:";
                            vlastniHodnoceniStackPanel.Visibility = Visibility.Visible;
                        }

                        // Found in favourites: the favourite icon shows and the button offers
                        // removal.
                        if (oblibene >= 0)
                        {
                            oblibenyImageStackPanel.Visibility = Visibility.Visible;
                            oblibenyButton.Content = "Odebrat z oblíbených";
                        }
                        else
                        {
                            oblibenyButton.Content = "Přidat do oblíbených";
                            oblibenyImageStackPanel.Visibility = Visibility.Collapsed;
                        }
                    }
                    else
                    {
                        // Offline and logged out: no own rating and no favourite marker are shown.
                        vlastniHodnoceniTextBlock.Text = "Vaše hodnocení:";
                        oblibenyImageStackPanel.Visibility = Visibility.Collapsed;
                        vlastniHodnoceniStackPanel.Visibility = Visibility.Visible;
                    }
                    // Stops after the first match.
                    break;
                }

                // Restores the online list when online and logged in.
                MySqlSpoty();
            }
        }

        // Kliknutí na hvězdičky = přidání hodnocení spotu
        private void Hvezda_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Rating is allowed only when no reconnect has just started and a user is logged in.
            bool zmenaPripojeni = ZmenaPripojeniInternetu();
            if (!zmenaPripojeni)
            {
                if (IdUzivatele <= 0)
                    CustomMessageBox.Show("Pro možnost hodnocení se musíte nejdříve přihlásit / zaregistrovat v pravém horním rohu", "Upozornění");
                else
                {
                    // The sender is one of the star images named "hvezda1" to "hvezda5".
                    Image obrazek = (Image)sender;
                    // The last character of the name is the rating, e.g. "hvezda4" gives 4; a name
                    // not ending in a digit makes Parse throw.
                    int hodnoceni = Int32.Parse(obrazek.Name.Substring(obrazek.Name.Length - 1, 1));

                    // Hides the stars at once so the same spot is not rated twice from this view.
                    vlastniHodnoceniStackPanel.Visibility = Visibility.Collapsed;
                    Hodnoceni(hodnoceni);
                }
            }
        }

        // Otevření linku
        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            // Passes the link's absolute URI to Process.Start, which hands it to the system's
            // associated program.
            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
            // Marks the navigation as handled so the hyperlink itself does not navigate.
            e.Handled = true;
        }

        // Tlačítko "Přejít na hlavní stranu" - detail spotu + galerie
        private void PrejitNaHlavniStranuButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Leaves the detail page, clearing it so the next spot starts from empty fields.
            bool zmenaPripojeni = ZmenaPripojeniInternetu();
            if (!zmenaPripojeni)
            {
                // Vynulování (spot) + přejití zpět
                StrankyAplikaceTabControl.SelectedItem = hlavniObrazovkaTabItem;

                // All detail texts are blanked; podrobnostiOSpotuButton_Click fills them again for
                // the next spot.
                nazevSpotuTextBlock.Text = "";
                popisTextBlock.Text = "";
                hodnoceniTextBlock.Text = "";
                adresaTextBlock.Text = "";
                metroTextBlock.Text = "";
                autobusTextBlock.Text = "";
                tramvajTextBlock.Text = "";
                velikostTextBlock.Text = "";
                obtiznostTextBlock.Text = "";
                typTextBlock.Text = "";
                povrchTextBlock.Text = "";

                // Focus goes back to the grid so keyboard navigation continues in the list.
                tabulkaSpotuDataGrid.Focus();

                // Vyčištění náhledů
                nahledObrazkuImage.Source = null;
                // Old thumbnails are removed; NacteniObrazku only appends, so without this the
                // next spot would also show these.
                fotografieWrapPanel.Children.Clear();

                // Odstranění aktuálního spotu
                _aktualniIDSpotu = -1;

                // Načítání spotů podle typu / Kvůli smazání všech náhledů zvolených typů...
                if (TypZobrazenychSpotu == "Moje oblíbené spoty")
                    NaplneniDataGriduOblibeneSpoty();
                // Favourites and rated lists are reloaded because rating or unfavouriting in the
                // detail may have changed which spots belong to them; the all-spots list is not
                // reloaded.
                if (TypZobrazenychSpotu == "Mnou ohodnocené spoty")
                    NaplneniDataGriduHodnoceneSpoty();
            }
        }

        // Tlačítko přidat / odebrat z oblíbených
        private void OblibenyButton_Click(object sender, EventArgs e)
        {
            // Adds the open spot to favourites or removes it, choosing by the button caption, then
            // refreshes the favourite display.
            bool zmenaPripojeni = ZmenaPripojeniInternetu();
            if (!zmenaPripojeni)
            {
                // Anonymous users only get a message.
                if (IdUzivatele <= 0)
                    CustomMessageBox.Show("Pro přidání spotu do oblíbených se musíte nejdříve přihlásit / zaregistrovat v pravém horním rohu", "Upozornění");
                else
                {
                    // Nastavení tlačítka
                    string nazevTlacitka = "";

                    // The caption is read before the loop because the loop changes it.
                    if (oblibenyButton.Content.ToString() == "Přidat do oblíbených")
                        nazevTlacitka = "Přidat do oblíbených";
                    else
                        nazevTlacitka = "Odebrat z oblíbených";

                    // Uses the local list while online and logged in; MySqlSpoty after the loop
                    // switches back.
                    SqlCeSpoty();

                    // Acts only on the first spot matching the open ID.
                    foreach (Spot s in _spoty.Where(s => s.ID == _aktualniIDSpotu))
                    {
                        // Přidávání spotu do oblíbených => textbloc +1
                        if (nazevTlacitka == "Přidat do oblíbených")
                        {
                            // The caption flips straight away; NacteniHodnoceniOblibene below sets
                            // it again from the reloaded data.
                            oblibenyButton.Content = "Odebrat z oblíbených";

                            // Mysql
                            if (_mySqlPripojeno && _typSpotu != "soukromý")
                            {
                                // Online public spot: the online call returns an ID that is passed
                                // on to the local call.
                                int idOblibene = _mySql.PridaniSpotuDoOblibenych(s.ID,IdUzivatele);
                                // The local database gets the same favourite with the ID from the
                                // online call.
                                _sqlCe.PridaniSpotuDoOblibenych(s.ID, IdUzivatele, idOblibene);
                            }
                            // SqlCe připojení
                            else if (!_mySqlPripojeno || (_mySqlPripojeno && _typSpotu == "soukromý"))
                            {
                                // Offline, or a private spot, only the local database is written.
                                _sqlCe.PridaniSpotuDoOblibenych(s.ID, IdUzivatele);
                            }

                            // The online list is reloaded only when it was written.
                            if (_mySqlPripojeno && _typSpotu != "soukromý")
                                _mySql.NacteniOblibene();
                            _sqlCe.NacteniOblibene();
                            // Refreshes the favourite icon and button caption from the reloaded
                            // lists.
                            NacteniHodnoceniOblibene();

                            CustomMessageBox.Show("Spot je přidaný mezi Vaše oblíbené.", "Oblíbené");
                        }
                        // Odebrání spotu z oblíbených => textbloc -1
                        else
                        {
                            // The caption flips back to adding.
                            oblibenyButton.Content = "Přidat do oblíbených";

                            // Online public spot: removed from both databases.
                            if (_mySqlPripojeno && _typSpotu != "soukromý")
                            {
                                _mySql.OdebraniSpotuZOblibenych(s.ID, IdUzivatele);
                                _sqlCe.OdebraniSpotuZOblibenych(s.ID, IdUzivatele);
                            }
                            else if (!_mySqlPripojeno || (_mySqlPripojeno && _typSpotu == "soukromý"))
                            {
                                // Offline, or a private spot, the local database gets
                                // PripravaOdebraniOblibene instead of a direct removal.
                                _sqlCe.PripravaOdebraniOblibene(s.ID, IdUzivatele);
                            }

                            // The online list is reloaded only when it was written.
                            if (_mySqlPripojeno && _typSpotu != "soukromý")
                                _mySql.NacteniOblibene();
                            _sqlCe.NacteniOblibene();
                            // Refreshes the favourite display from the reloaded lists.
                            NacteniHodnoceniOblibene();

                            CustomMessageBox.Show("Spot je odebraný z oblíbených.", "Oblíbené");
                        }
                        // Stops after the first match.
                        break;
                    }

                    // Restores the online list when online and logged in.
                    MySqlSpoty();

                    // Odebrání spotu z datatablu při odebrání z oblíbených (pokud jsem ve stránce Oblíbené spoty)
                    if (tabulkaSpotuDataGrid.SelectedIndex != -1)
                        OdebraniOblibeneDatagrid(tabulkaSpotuDataGrid.SelectedIndex);
                }
            }
        }

        // Odebrání spotu z datatablu při odebrání z oblíbených (pokud jsem ve stránce Oblíbené spoty)
        private void OdebraniOblibeneDatagrid(int pozice)
        {
            // Removes the row only when the spot has just been removed from favourites (the button
            // offers adding it again) while the favourites list is shown; other views keep it.
            // The row is taken from the grid's item at that position, because a sorted view
            // orders its rows differently from the table. AcceptChanges then commits the table's
            // pending changes.
            if (TypZobrazenychSpotu == "Moje oblíbené spoty" && oblibenyButton.Content.ToString() == "Přidat do oblíbených")
                _dataSet.Tables["spoty"].Rows.Remove(((DataRowView)tabulkaSpotuDataGrid.Items[pozice]).Row);

            // Commits the DataSet's pending changes whether or not a row was removed.
            _dataSet.AcceptChanges();
            // Keyboard focus is cleared after the favourite action.
            Keyboard.ClearFocus();
        }

        // Hvězdy - onMouseEnter = nastavení podle vlastního hodnocení
        private void Hvezda_MouseEnter(object sender, MouseEventArgs e)
        {
            // Hover preview: the hovered star and all before it are drawn filled.
            Image obrazek = (Image)sender;
            // Rating taken from the last character of the name, e.g. "hvezda3" gives 3.
            int hodnoceni = Int32.Parse(obrazek.Name.Substring(obrazek.Name.Length - 1, 1));

            // All five stars are reset first so a move to a lower star removes the fill from the
            // higher ones.
            for (int i = 1; i <= 5; i++)
            {
                // FindName needs the five images registered as "hvezda1" to "hvezda5".
                obrazek = (Image)FindName("hvezda" + i);
                obrazek.Source = new BitmapImage(new Uri(@"img/styl/hvezda-nevybrana.png", UriKind.Relative));
            }

            // Fills stars 1 to n; e.g. hovering "hvezda3" fills 1, 2 and 3 and leaves 4 and 5
            // empty.
            for (int i = 1; i <= hodnoceni; i++)
            {
                obrazek = (Image)FindName("hvezda" + i);
                obrazek.Source = new BitmapImage(new Uri(@"img/styl/hvezda.png", UriKind.Relative));
            }
        }

        // Hvězdy - MouseLeave = obnovení na původní hodnotu
        private void vlastniHodnoceniStackPanel_MouseLeave(object sender, MouseEventArgs e)
        {
            // Leaving the star panel empties all five stars; the own-rating text is left as it
            // was.
            Image obrazek;

            // Resets each of the five stars.
            for (int i = 1; i <= 5; i++)
            {
                obrazek = (Image)FindName("hvezda" + i);
                obrazek.Source = new BitmapImage(new Uri(@"img/styl/hvezda-nevybrana.png", UriKind.Relative));
            }
        }

        // Images - Mouse Up - otevření velkého obrázku = Galerie
        private void Images_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // Clicking a thumbnail opens it in the gallery, online or for private spots; offline a
            // public spot's full photo cannot be loaded, so nothing happens.
            bool zmenaPripojeni = ZmenaPripojeniInternetu();
            if (!zmenaPripojeni)
            {
                if (_mySqlPripojeno || _typSpotu == "soukromý")
                {
                    // The sender is a thumbnail created by NacteniObrazku, whose parent is its
                    // Border.
                    Image img = (Image)sender;
                    Border border = (Border)img.Parent;

                    // Returns the border to its resting shade after the pressed shade set on mouse
                    // down.
                    border.BorderBrush = new SolidColorBrush(Color.FromArgb(60, 0, 0, 0));

                    // spolu se zachováním aktuální fotky....
                    velkyObrazekNazevSpotuTextBlock.Text = nazevSpotuTextBlock.Text;
                    // Navigation and title are hidden and the loading image shown until the photo
                    // has loaded.
                    velkyObrazekStackPanel.Opacity = 0;
                    velkyObrazekNasledujiciFotoButton.Opacity = 0;
                    velkyObrazekPredchoziFotoButton.Opacity = 0;

                    velkyObrazekNacitaniImage.Opacity = 1;

                    // Switches to the gallery page.
                    galerieTabItem.IsSelected = true;

                    // The thumbnail's source as text; a local path appears as a file URI with
                    // forward slashes, so the "img/spoty/nahledy/" search finds it.
                    string source = img.Source.ToString();

                    if (_typSpotu != "soukromý")
                    {
                        // For public spots the local thumbnail path is mapped to the online
                        // full-size photo: the text from "img/spoty/nahledy/" on is kept, "_thumb"
                        // is removed and the folder is replaced by the online full-size folder.
                        source = source.Substring(source.IndexOf("img/spoty/nahledy/"));
                        source = source.Replace("_thumb", "").Replace("img/spoty/nahledy/", "http://www.parkourspoty.example/img/spoty/spoty/");
                    }

                    // Loads the photo into the large image; remote photos update the progress bar
                    // until they finish.
                    Image_SourceChanged(velkyObrazekImage, source);
                }
            }
        }

        // Images - Mouse Down - Border
        private void Images_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // The pressed shade is applied only where a click can open the gallery.
            bool zmenaPripojeni = ZmenaPripojeniInternetu();
            if (!zmenaPripojeni)
            {
                if (_mySqlPripojeno || _typSpotu == "soukromý")
                {
                    Image img = (Image)sender;
                    Border border = (Border)img.Parent;

                    // Darkest border shade, shown while the button is pressed.
                    border.BorderBrush = new SolidColorBrush(Color.FromArgb(180, 0, 0, 0));
                }
            }
        }

        // Images - Mouse Enter - Opacity
        private void Images_MouseEnter(object sender, MouseEventArgs e)
        {
            // Hover shading is applied only for public spots.
            if (_typSpotu != "soukromý")
            {
                Image img = (Image)sender;
                Border border = (Border)img.Parent;

                // Middle shade between resting (60) and pressed (180).
                border.BorderBrush = new SolidColorBrush(Color.FromArgb(120, 0, 0, 0));
            }
        }

        // Images - Mouse Leave - Opacity
        private void Images_MouseLeave(object sender, MouseEventArgs e)
        {
            // Hover shading is removed only for public spots.
            if (_typSpotu != "soukromý")
            {
                Image img = (Image)sender;
                Border border = (Border)img.Parent;

                // Back to the resting border shade.
                border.BorderBrush = new SolidColorBrush(Color.FromArgb(60, 0, 0, 0));
            }
        }

        // Obrázek načten z datatypu BitmapImage
        private async void velkyObrazekImage_Loaded(object sender, RoutedEventArgs e)
        {
            // Runs when the large image element is loaded.
            Image img = (Image)sender;
            // Without a source there is nothing to reveal.
            if (img.Source != null)
            {
                // Ošetření vzhledu po načtení fotografie (opacity)
                await Task.Delay(1000);
                // After one second the loading image is hidden and the navigation is shown.
                velkyObrazekNacitaniImage.Opacity = 0;
                velkyObrazekStackPanel.Opacity = 1;
                velkyObrazekNasledujiciFotoButton.Opacity = 1;
                velkyObrazekPredchoziFotoButton.Opacity = 1;
            }
        }

        // Galerie - Předchozí fotka 
        private void velkyObrazekPredchoziFotoButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Shows the previous photo of the open spot, wrapping from the first to the last;
            // nothing happens while a reconnect is starting.
            bool zmenaPripojeni = ZmenaPripojeniInternetu();

            if (!zmenaPripojeni)
            {
                // Navigation is hidden and the loading image shown until the new photo has loaded.
                velkyObrazekPredchoziFotoButton.Opacity = 0;
                velkyObrazekNasledujiciFotoButton.Opacity = 0;
                velkyObrazekStackPanel.Opacity = 0;

                velkyObrazekNacitaniImage.Opacity = 1;

                // Filled from the open spot; stays 0 when the spot is not found.
                int idSpotu = 0;
                string nazevSpotuUrl = "";

                // Thumbnail paths of this spot's photos, in the order of the image list.
                List<string> fotokySpotu = new List<string>(); // Seznam fotek (aktuální spot)

                // Uses the local list while online and logged in for the lookup below.
                SqlCeSpoty();

                foreach (Spot s in _spoty.Where(s => s.ID == _aktualniIDSpotu))
                {
                    idSpotu = s.ID;
                    // URL form of the name, used to rebuild a private photo's thumbnail path for
                    // matching.
                    nazevSpotuUrl = Extensions.CreateUrl(s.Nazev);
                    break;
                }

                // Restores the online list when online and logged in.
                MySqlSpoty();

                // Private spots take their images from the local list, public ones from the online
                // list.
                List<Obrazek> obrazky = _typSpotu == "soukromý" ? SqlCeDatabaze.Obrazky : MySqlDatabaze.Obrazky;

                // Collects the spot's thumbnail paths in list order.
                foreach (Obrazek i in obrazky)
                    if (i.IdSpotu == idSpotu)
                        fotokySpotu.Add(i.Nahled);

                // Copied to an array so neighbours can be taken by index.
                string[] fotky = fotokySpotu.ToArray();

                // Načtu původní fotku, zpracuju jí... id spotu
                string vratitObrazek = velkyObrazekImage.Source.ToString();
                // Takes the text after "/spoty/spoty/" (13 characters), the part stored as Fotka
                // for online photos; for a local path the search returns -1, so the text starts at
                // index 12, and only its file name after the last "/" is used for private
                // matching.
                vratitObrazek = vratitObrazek.Substring(vratitObrazek.IndexOf("/spoty/spoty/") + 13);

                // Base folder for the local thumbnail paths of private spots.
                string aplikacePath = AppDomain.CurrentDomain.BaseDirectory;
                // Counts the thumbnails passed while searching; its value at the match is the
                // current photo's index.
                int i_numb = 0;
                string opacneCestyObrazku = "";

                // Iterate in fotky seznam
                foreach (Obrazek i in obrazky)
                    if (i.IdSpotu == idSpotu && (vratitObrazek == i.Fotka || ((_typSpotu == "soukromý" && nazevSpotuUrl + "/" + vratitObrazek.Substring(vratitObrazek.LastIndexOf("/") + 1) == i.Nahled))))
                    {
                        foreach (string fotka in fotky)
                        {
                            // The current photo's index in the thumbnail array is found by its
                            // thumbnail path.
                            if (fotka == i.Nahled)
                            {
                                // Wraps around: from index 0 it goes to the last photo, e.g. with
                                // 4 photos to fotky[3].
                                if (i_numb - 1 < 0)
                                    opacneCestyObrazku = fotky[fotky.Length - 1];
                                else
                                    opacneCestyObrazku = fotky[i_numb - 1];

                                // A public photo is loaded from the online full-size folder
                                // without "_thumb".
                                if (_typSpotu != "soukromý")
                                {
                                    opacneCestyObrazku = "http://www.parkourspoty.example/img/spoty/spoty/" + opacneCestyObrazku;
                                    opacneCestyObrazku = opacneCestyObrazku.Replace("_thumb", "");
                                }
                                else
                                {
                                    // A private photo is loaded from the local thumbnail folder,
                                    // with "/" turned into "\".
                                    opacneCestyObrazku = aplikacePath + "img\\spoty\\nahledy\\" + opacneCestyObrazku.Replace("/", "\\");
                                }
                                // Stops at the current photo once the previous one is chosen.
                                break;
                            }
                            i_numb++;
                        }

                        // Loads the chosen photo into the large image; the loading overlay stays
                        // until it is shown.
                        Image_SourceChanged(velkyObrazekImage, opacneCestyObrazku);
                    }
            }
        }

        // Galerie - Další fotka 
        private void velkyObrazekNasledujiciFotoButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Mirror of the previous-photo handler that steps forward instead.
            bool zmenaPripojeni = ZmenaPripojeniInternetu();

            if (!zmenaPripojeni)
            {
                // Navigation is hidden and the loading image shown until the new photo has loaded.
                velkyObrazekPredchoziFotoButton.Opacity = 0;
                velkyObrazekNasledujiciFotoButton.Opacity = 0;
                velkyObrazekStackPanel.Opacity = 0;

                velkyObrazekNacitaniImage.Opacity = 1;
                int idSpotu = 0;
                string nazevSpotuUrl = "";

                List<string> fotokySpotu = new List<string>(); // Seznam fotek (aktuální spot)
                // Uses the local list while online and logged in for the lookup below.
                SqlCeSpoty();

                foreach (Spot s in _spoty.Where(s => s.ID == _aktualniIDSpotu))
                {
                    idSpotu = s.ID;
                    nazevSpotuUrl = Extensions.CreateUrl(s.Nazev);
                    break;
                }

                // Restores the online list when online and logged in.
                MySqlSpoty();

                // Private spots take their images from the local list, public ones from the online
                // list.
                List<Obrazek> obrazky = _typSpotu == "soukromý" ? SqlCeDatabaze.Obrazky : MySqlDatabaze.Obrazky;

                foreach (Obrazek i in obrazky)
                    if (i.IdSpotu == idSpotu)
                        fotokySpotu.Add(i.Nahled);

                string[] fotky = fotokySpotu.ToArray();

                // Načtu původní fotku, zpracuju jí... id spotu
                string vratitObrazek = velkyObrazekImage.Source.ToString();
                // Same 13-character cut as for the previous photo.
                vratitObrazek = vratitObrazek.Substring(vratitObrazek.IndexOf("/spoty/spoty/") + 13);

                string aplikacePath = AppDomain.CurrentDomain.BaseDirectory;
                int i_numb = 0;
                string opacneCestyObrazku = "";

                // Iterate in fotky seznam
                foreach (Obrazek i in obrazky)
                    if (i.IdSpotu == idSpotu && (vratitObrazek == i.Fotka || ((_typSpotu == "soukromý" && nazevSpotuUrl + "/" + vratitObrazek.Substring(vratitObrazek.LastIndexOf("/") + 1) == i.Nahled))))
                    {
                        foreach (string fotka in fotky)
                        {
                            if (fotka == i.Nahled)
                            {
                                // Wraps around: from the last index it goes to fotky[0], e.g. with
                                // 4 photos from index 3 to 0.
                                if (i_numb + 1 < fotky.Length)
                                    opacneCestyObrazku = fotky[i_numb + 1];
                                else
                                    opacneCestyObrazku = fotky[0];


                                // The chosen thumbnail path is mapped to a full-size path like in
                                // the previous-photo handler.
                                if (_typSpotu != "soukromý")
                                {
                                    opacneCestyObrazku = "http://www.parkourspoty.example/img/spoty/spoty/" + opacneCestyObrazku;
                                    opacneCestyObrazku = opacneCestyObrazku.Replace("_thumb", "");
                                }
                                else
                                {
                                    opacneCestyObrazku = aplikacePath + "img\\spoty\\nahledy\\" + opacneCestyObrazku.Replace("/", "\\");
                                }

                                break;
                            }
                            i_numb++;
                        }

                        // Loads the chosen photo into the large image.
                        Image_SourceChanged(velkyObrazekImage, opacneCestyObrazku);

                    }
            }
        }

        // Galerie - Stisknutí tlačítka zpět
        private void VelkyObrazekPrejitZpetButton_Click(object sender, RoutedEventArgs e)
        {
            // The image is cleared so the next gallery visit does not show this photo while
            // another loads.
            velkyObrazekImage.Source = null;
            // Returns to the detail page of the same spot.
            StrankyAplikaceTabControl.SelectedItem = detailSpotuTabItem;
        }
        #endregion

        #region ===== RAZENI - RESET VYCHOZI NASTAVENI =====
        /// <summary>
        /// Puts the A-Z toggle back to its default, whose next click sorts ascending.
        /// </summary>
        private void AZVychoziRazeni()
        {
            // Resetovat razeni AZ na A-Z  / změna button + tooltip
            razeniAZButton.Content = "A-Z";
            // The toggles read their captions and tooltips as state, so these resets also decide
            // the next sort direction.
            razeniAZButtonToolTip.Text = "Výsledky se seřadí podle názvu od A do Z";
            razeniAZMenuItem.Header = "_A-Z";
        }
        /// <summary>
        /// After this reset the next rating sort puts the best first.
        /// </summary>
        private void HodnoceniVychoziRazeni()
        {
            // Resetovat razeni Hodnoceni na Od nejlepších
            razeniHodnoceniToolTip.Text = "Výsledky se seřadí od nejlepších po nejhorší.";
        }
        /// <summary>
        /// After this reset the next size sort goes from smallest to largest.
        /// </summary>
        private void VelikostVychoziRazeni()
        {
            // Resetovat razeni Velikost spotu na Od nejmenších
            razeniVelikostSpotuToolTip.Text = "Výsledky se seřadí od nejmenších po největší.";
        }
        #endregion

        #region  ===== ADD =====
        // Obrázky - Vytvoření cesty k obrázkům (nízké rozlišení)
        private string VytvoreniCesty(string obrazek)
        {
            // Turns a stored path like "park/a.jpg" into the application folder plus
            // "img\spoty\nahledy\park\a.jpg".
            string aplikacePath = AppDomain.CurrentDomain.BaseDirectory;

            // The folder part is everything before the last "/"; a path without "/" makes
            // Substring throw.
            string cesta = obrazek.Substring(0, obrazek.LastIndexOf("/"));
            // Assumes BaseDirectory ends with a separator, so the parts join without one.
            cesta = aplikacePath + "img\\spoty\\nahledy\\" + cesta;
            // The file name is everything after the last "/".
            string obrazekNazev = obrazek.Substring(obrazek.LastIndexOf("/") + 1);
            cesta = cesta + "\\" + obrazekNazev;

            // Image_SourceChanged passes this to new Uri, so it must be an absolute path.
            return cesta;
        }
        #endregion

        #region === PŘIPOJENÍ K DATABÁZI ===
        // Připojení k MySql
        private void MySqlPripojovani()
        {
            // Any exception from the online database's constructor counts as not connected.
            try
            {
                // Constructed before the flag is set, so the flag is true only after construction
                // succeeded.
                _mySql = new MySqlDatabaze();
                _mySqlPripojeno = true;
            }
            catch
            {
                _mySqlPripojeno = false;
            }
        }

        // Připojení k SqlCe
        private void SqlCePripojovani()
        {
            // Any exception from the local database's constructor counts as not connected.
            try
            {
                // Constructed before the flag is set, so the flag is true only after construction
                // succeeded.
                _sqlCe = new SqlCeDatabaze();
                _sqlCePripojeno = true;
            }
            catch
            {
                _sqlCePripojeno = false;
            }
        }

        // Dokončení připojení k Mysql / SqlCE databázi
        private void DokonceniDBPripojeni()
        {
            // MySql připojení...
            if (_mySqlPripojeno)
            {
                // Online: the title has no offline note, the reconnect button is hidden and
                // lookups use the online list.
                nazevAplikaceTextBlock.Text = "Databáze parkourových spotů v Praze";
                nazevAplikacePripojeniButton.Visibility = Visibility.Collapsed;
                _spoty = MySqlDatabaze.Spoty;
            }
            // Připojení pouze k SqlCe
            else
            {
                // Offline: the title is marked offline and the reconnect button is shown.
                nazevAplikaceTextBlock.Text = "Databáze parkourových spotů v Praze (offline)";
                nazevAplikacePripojeniButton.Visibility = Visibility.Visible;
                _spoty = SqlCeDatabaze.Spoty;
            }

            // An open detail or gallery is refilled from the database now in use.
            if (detailSpotuTabItem.IsSelected || galerieTabItem.IsSelected)
                podrobnostiOSpotuButton.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
        }

        // Časovač - kontrola připojení k MySql / SqlCe
        private void ChyboveHlasky()
        {
            // Shows the connection error once, about 500 ms after the window becomes visible.
            DispatcherTimer timer = new DispatcherTimer();
            int timeout = -1;

            // Polls every 500 ms.
            timer.Interval = TimeSpan.FromMilliseconds(500);
            // One visible tick is enough; ticks while the window is still hidden do not count.
            timeout = 1;
            // The timer starts before its handler is attached, which is fine because the first
            // tick comes 500 ms later.
            timer.Start();

            timer.Tick += (s, e) =>
            {
                // Ticks are ignored while the splash screen hides the window.
                if (Visibility == Visibility.Visible)
                {
                    timeout--;

                    if (timeout == 0)
                    {

                        // SqlCe připojení pokud je připojen - zpráva u chybného připojení k MySql - chyba chybného připojení k MySql
                        if (!_mySqlPripojeno && _sqlCePripojeno)
                        {
                            // Offline but local database available: a warning that the reconnect
                            // button can be used later.
                            CustomMessageBox.Show("Nelze se připojit k online databázi.\nNěkteré funkce nebudou přístupné.\nZkontrolujte internetové připojení, znovu připojit se lze kliknutím na tlačítko - 'Připojit se k online databázi' v pravém horním rohu.\n\nDěkujeme.", "Chyba připojení");
                        }
                        // Nelze se připojit k MySql + SqlCe - chyba připojení k MySql + SqlCe 
                        else if (!_mySqlPripojeno && !_sqlCePripojeno)
                        {
                            // Neither database is available, so the main window is disabled.
                            CustomMessageBox.Show("Nelze se připojit k online ani k offline (místní) databázi.\n\nZkuste aplikaci zavřít a znovu otevřít.\nDěkujeme.", "Chyba připojení");
                            UvodniObrazovka.IsEnabled = false;
                        }

                        // Stops after the single check, whether or not a message was shown.
                        timer.Stop();
                    }
                }
            };
        }

        // PŘipojení k databázi
        private void PripojeniKDatabazi()
        {
            // Connecting and synchronising run on a background worker. The worker does not touch
            // the grid; _zobrazitAplikaci is set once it has completed, and the timer below, running
            // on the UI thread, fills the grid once that flag is set.
            BackgroundWorker _backgroundWorker = new BackgroundWorker();
            // Runs on a background thread; it sets only flags, database objects and splash text,
            // never grid data.
            _backgroundWorker.DoWork += (s, e) =>
            {
                // Připojení k MySql pokud je přístupný internet
                if (JePristupnyInternet())
                {
                    // The online connection is attempted only when a network interface is
                    // available.
                    _splashScreen.NacitaniText = "Načítání online databáze";
                    MySqlPripojovani();
                }
                else
                {
                    // No network means offline without trying to connect.
                    _mySqlPripojeno = false;
                }

                // Připojení k SqlCe | mysql připojený + sqlCe -> syncDb
                _splashScreen.NacitaniText = "Načítání offline databáze";
                // The local database is opened in every case.
                SqlCePripojovani();

                 // Synchronizace databází - obě jsou připojené
                 if (_mySqlPripojeno && _sqlCePripojeno)
                 {
                    // Synchronisation runs only when both databases are connected.
                    _splashScreen.NacitaniText = "Synchronizace dat";

                    // Synchronizace dat z online databáze a z offline
                    _mySql.SynchronizaceDat(_sqlCe);

                    // ExistujiNahledy only changes the splash text here; synchronisation runs
                    // either way.
                    if (!_sqlCe.ExistujiNahledy())
                        _splashScreen.NacitaniText = "Vytváří se náhledy fotografií. To může trvat i několik minut.";

                    // The online database takes the local changes first, then the local database
                    // takes the online data.
                    _sqlCe.SynchronizaceDat(_mySql);
                 }
            };
            // Set after both connections and the synchronisation, whether or not they succeeded.
            // A synchronisation that threw leaves the app offline, so ChyboveHlasky reports it
            // and the user can connect again.
            _backgroundWorker.RunWorkerCompleted += (s, e) =>
            {
                // An exception in the worker shows up as e.Error; the app then continues offline.
                if (e.Error != null)
                    _mySqlPripojeno = false;

                // Lets the polling timer finish start-up on the UI thread.
                _zobrazitAplikaci = true;
            };
            // Starts the worker; the constructor returns while it runs.
            _backgroundWorker.RunWorkerAsync();

            // Načítání dat, dokončení a připojení k databázi pokud nejsou timeout psotižen (nelze se připojit)
            DispatcherTimer timer = new DispatcherTimer();
            // Polls every 500 ms for the worker's completion flag.
            timer.Interval = TimeSpan.FromMilliseconds(500);
            timer.Start();

            timer.Tick += (s, e) =>
            {
                // Nothing happens until the worker has completed.
                if (_zobrazitAplikaci)
                {
                    // Last splash message before the window is shown.
                    _splashScreen.NacitaniText = "Načítání dat a dokončování";
                    // Načtení dat do datagridu (only from a database that is connected; with
                    // neither, ChyboveHlasky below reports it)
                    if (_mySqlPripojeno || _sqlCePripojeno)
                        NaplneniDataGridu();
                    // Dokončení načítání (nastavení databáze + zobrazení aplikace)
                    DokonceniDBPripojeni();

                    // The timer stops so start-up is finished only once.
                    timer.Stop();
                    // Marks the start-up as finished.
                    _splashClose = true;

                    // Chybové hlášky
                    ChyboveHlasky();
                }
            };
        }
        #endregion

        #region === ONLINE / OFFLINE PŘIPOJENÍ ===
        /// <summary>
        /// Funkce kontroluje jestli je aplikace připojena k internetu.
        /// </summary>
        /// <returns>jestli je přístupný internet</returns>
        private bool JePristupnyInternet()
        {
            // GetIsNetworkAvailable is true when any network interface other than loopback or
            // tunnel is up; it does not check that the online database is reachable.
            return NetworkInterface.GetIsNetworkAvailable();
        }

        /// <summary>
        /// Funkce kontroluje pokud se změnilo připojení ohledně internetu.
        /// </summary>
        /// <returns>jestli se změnil stav připojení</returns>
        public bool ZmenaPripojeniInternetu()
        {
            // Kontrola změny připojení internetu
            bool jePristupnyInternet = JePristupnyInternet();

            // Created for each call; it is started only when a change is detected below.
            BackgroundWorker dataLoadingThread = new BackgroundWorker();

            bool predchoziPripojeniMySql = false; // Kvůli kontrole "(!_mySqlPripojeno & JePristupnyInternet())" když není přístupný internet

            // Flag value before any connection attempt in this call.
            predchoziPripojeniMySql = _mySqlPripojeno;

            // Ztráta online databáze / připojení 
            if (_mySqlPripojeno && !jePristupnyInternet)
            {
                // Network lost while online: a notice is shown and the local database is opened.
                oznameniTextBlock.Text = "Online databáze není k dispozici. Bude použita offline databáze.\nOffline databáze se načítá.";

                // Připojení k offline databázi
                dataLoadingThread.DoWork += (s, e) =>
                {
                    // The local database is reopened on the worker thread.
                    SqlCePripojovani();
                    // Offline from now on; DokonceniDBPripojeni later sets the offline title from
                    // this flag.
                    _mySqlPripojeno = false; // kvůli nastavení připojení textBlocku v dokončení databáze
                };
            }
            // Připojení internetu
            else if (!_mySqlPripojeno & jePristupnyInternet)
            {
                // Network back while offline: the online connection is tried right away on the UI
                // thread.
                MySqlPripojovani();

                // predchoziPripojeniMySql is false in this branch, so this returns false exactly
                // when the connection attempt failed, and callers go on as if nothing changed.
                if ((!predchoziPripojeniMySql && !_mySqlPripojeno) & jePristupnyInternet)
                {
                    return false;
                }

                // Connected again: a notice is shown before the synchronisation starts.
                oznameniTextBlock.Text = "Online databáze je k dispozici. Bude použita online databáze.\nOnline databáze se načítá.";

                // Synchronizace dat
                dataLoadingThread.DoWork += (s, e) =>
                {
                    // Synchronizace databází - obě jsou připojené
                    if (_mySqlPripojeno && _sqlCePripojeno)
                    {
                        // Same two-way synchronisation order as at start-up.
                        _mySql.SynchronizaceDat(_sqlCe);
                        _sqlCe.SynchronizaceDat(_mySql);
                    }

                };
                // A synchronisation that threw leaves the app offline, as at start-up.
                dataLoadingThread.RunWorkerCompleted += (s, e) =>
                {
                    // A failed synchronisation leaves the app offline, as at start-up.
                    if (e.Error != null)
                        _mySqlPripojeno = false;
                };
            }

            // True for a lost network while online, or a successful reconnect while offline; e.g.
            // online with the network gone gives (true && true).
            if ((predchoziPripojeniMySql && !jePristupnyInternet) || (!predchoziPripojeniMySql & jePristupnyInternet))
            {
                // Spuštění vlákna...
                dataLoadingThread.RunWorkerAsync();

                // Ošetření vzhledu při načítání databází (galerie apod)
                if (galerieTabItem.IsSelected)
                    detailSpotuTabItem.IsSelected = true;

                // Aktivace gridu s oznámením - online / offline databáze a progressbaru.
                oznameniGrid.Visibility = Visibility.Visible;

                // Časovač - dokončení připojení
                DispatcherTimer timer = new DispatcherTimer();
                // Completion waits for this countdown and for the worker to finish. The countdown
                // runs 8 ticks of 500 ms, so the overlay stays for at least about 4 seconds.
                int timeout = 8;

                // The completion check runs every 500 ms.
                timer.Interval = TimeSpan.FromMilliseconds(500);
                timer.Start();

                // Runs on the UI thread, so the grid and the overlay can be updated here.
                timer.Tick += (s, e) =>
                {
                    // Čekání po dokončení-
                    if (timeout > 0)
                    {
                        // Counts down to 0 and stays there.
                        timeout--;
                    }

                    // Nothing is reloaded while the worker still runs or neither database is
                    // connected. In that case the timer keeps ticking with the countdown at zero.
                    if ((_mySqlPripojeno || _sqlCePripojeno) && timeout == 0 && !dataLoadingThread.IsBusy)
                    {
                        // Dokončení připojení k db; the grid shows all spots again, so the view
                        // type goes back to all spots too.
                        if (TypZobrazenychSpotu != "")
                            TypZobrazenychSpotu = "";

                        // Reloads all spots from the database now in use.
                        NaplneniDataGridu();
                        // Hides the notice overlay.
                        oznameniGrid.Visibility = Visibility.Collapsed;
                        // Updates the title, the reconnect button and _spoty, and refills an open
                        // detail.
                        DokonceniDBPripojeni();
                        // Stops so the reload runs once.
                        timer.Stop();

                        // Úspěšné připojení k Online / Offline databázi pokud by nedošlo k ztrátě (když je db načtena)
                        if (_mySqlPripojeno)
                            CustomMessageBox.Show("Nyní jste úspěšně připojeni k online databázi.\n\nDěkujeme.", "Připojení");
                        // A message confirms which database is in use after the reload.
                        if (_sqlCePripojeno && !_mySqlPripojeno)
                            CustomMessageBox.Show("Nyní jste úspěšně připojeni k místní (offline) databázi.\nZkontrolujte internetové připojení, znovu připojit se lze kliknutím na tlačítko - 'Připojit se k online databázi' v pravém horním rohu\n\nDěkujeme.", "Připojení");
                    }
                };

                // True tells the caller to skip its own action while the reload runs.
                return true;
            }

            // No change in connection state.
            return false;
        }
        #endregion

        #region === IMAGES ASYNCHRONNÍ ŘEŠENÍ ===
        // BitmapImage + Úvodní a galerie obrazovky
        /// <summary>
        /// Metoda pro načtení obrázku do prvku Image (s využitím již načtených obrázků).
        /// </summary>
        /// <param name="img">obrázek</param>
        /// <param name="path">cesta k obrázku</param>
        private void Image_SourceChanged(Image img, string path)
        {
            // Used only when no cached bitmap matches the path.
            BitmapImage _obrazek = new BitmapImage();
            // Set when a cached bitmap is reused.
            bool obsahuje = false;

            // Reuses an already loaded bitmap only when the text its UriSource was made from
            // equals path exactly; every new bitmap is added to _nacteneObrazky.
            foreach (BitmapImage image in _nacteneObrazky)
                if (image.UriSource.OriginalString == path)
                {
                    // Galerie Obrázek
                    if (img.Name == velkyObrazekImage.Name)
                    {
                        velkyObrazekStackPanel.Opacity = 1;
                        velkyObrazekNasledujiciFotoButton.Opacity = 1;
                        velkyObrazekPredchoziFotoButton.Opacity = 1;

                        velkyObrazekNacitaniImage.Opacity = 0;

                        nacteniFotografieProgressBar.Value = 0;
                    }
                    obsahuje = true;
                    // SetCurrentValue changes the Source without removing any binding on it.
                    img.SetCurrentValue(Image.SourceProperty, image);
                    break;
                }

            // Vytvoření...
            if (!obsahuje)
            {
                // BeginInit/EndInit set all options before loading starts.
                _obrazek.BeginInit();
                // OnLoad reads the whole image into memory when it loads.
                _obrazek.CacheOption = BitmapCacheOption.OnLoad;
                // new Uri needs an absolute path or URI and throws UriFormatException for a
                // relative one.
                _obrazek.UriSource = new Uri(path);
                _obrazek.EndInit();
                // A failed download replaces the image with the local error picture.
                _obrazek.DownloadFailed += (s, e) =>
                {
                    img.Source = new BitmapImage(new Uri(@"img/styl/obrazekError.png", UriKind.Relative));
                };
                // The new bitmap is shown even while it is still downloading.
                img.SetCurrentValue(Image.SourceProperty, _obrazek);

                // Uložení do seznamu obrázků
                _nacteneObrazky.Add(_obrazek);

                // Galerie Obrázek
                if (img.Name == velkyObrazekImage.Name && !path.Contains("img\\spoty\\nahledy\\"))
                {
                    // Download progress (0 to 100) drives the gallery progress bar.
                    _obrazek.DownloadProgress += (s, e) => nacteniFotografieProgressBar.Value = e.Progress;
                    // The overlay is removed only when the download has completed.
                    _obrazek.DownloadCompleted += (s, e) =>
                    {
                        ZobrazeniFotky();
                    };
                }
                else
                {
                    // For local files and non-gallery images the gallery controls are shown at
                    // once.
                    ZobrazeniFotky();
                }
            }

        }

        // Zobrazovaní fotky jesliže je načtena
        private void ZobrazeniFotky()
        {
            // Reveals the gallery controls and hides the loading image.
            velkyObrazekStackPanel.Opacity = 1;
            velkyObrazekNasledujiciFotoButton.Opacity = 1;
            velkyObrazekPredchoziFotoButton.Opacity = 1;

            velkyObrazekNacitaniImage.Opacity = 0;

            // The progress bar is reset for the next download.
            nacteniFotografieProgressBar.Value = 0;
        }

        // Obrázky - Načtení obrázků k aktuálnímu spotu
        private void NacteniObrazku(Spot s)
        {
            // Counts this spot's thumbnails to build unique element names starting at 0.
            int poradi = 0;
            string path = "";

            // Ve foreach Spot s = Aktuální spot - načtení nízké rozlišení

            // SqlCe databáze ... nízké rozlišení + uložené v img/folder/
            foreach (Obrazek z in SqlCeDatabaze.Obrazky.Where(z => z.IdSpotu == s.ID))
            {
                // Incremented first, so names are numbered from 0: "obrazkyPBBorder0",
                // "obrazkyPB0" and so on.
                poradi++;

                // Border
                Border border = new Border();
                // Each thumbnail gets a border that the mouse handlers shade.
                border.Margin = new Thickness(10);
                border.HorizontalAlignment = HorizontalAlignment.Left;
                border.VerticalAlignment = VerticalAlignment.Top;
                border.BorderThickness = new Thickness(2);
                // Resting shade, the same one Images_MouseLeave and Images_MouseUp restore.
                border.BorderBrush = new SolidColorBrush(Color.FromArgb(60, 0, 0, 0));
                border.Name = "obrazkyPBBorder" + (poradi - 1).ToString();
                // Appended to the wrap panel; PrejitNaHlavniStranuButton_Click clears the panel
                // between spots.
                fotografieWrapPanel.Children.Add(border);

                // Image - PB
                Image obrazekPB = new Image();
                // Named to match its border's number.
                obrazekPB.Name = "obrazkyPB" + (poradi - 1).ToString();

                // Načtení Obrazku 
                path = VytvoreniCesty(z.Nahled);

                // Loads the thumbnail, reusing a cached bitmap when the same path was loaded
                // before.
                Image_SourceChanged(obrazekPB, path);

                // Fixed thumbnail size of 350 × 263.
                obrazekPB.Width = 350;
                obrazekPB.Height = 263;

                obrazekPB.HorizontalAlignment = HorizontalAlignment.Left;
                obrazekPB.VerticalAlignment = VerticalAlignment.Top;

                // The border holds the image; the mouse handlers reach the border through
                // img.Parent.
                border.Child = obrazekPB;

                // Event and Opacity
                obrazekPB.MouseDown += Images_MouseDown;
                obrazekPB.MouseUp += Images_MouseUp;
                obrazekPB.MouseEnter += Images_MouseEnter;
                obrazekPB.MouseLeave += Images_MouseLeave;
            }
        }
        #endregion

        #region === HODNOCENÍ + OZNÁMENÍ ===
        // Hodnocení
        private void Hodnoceni(int hodnoceni)
        {
            // Saves the rating in the database that owns the spot, reloads the data and updates
            // the detail texts.
            SqlCeSpoty();

            foreach (Spot s in _spoty.Where(s => s.ID == (_aktualniIDSpotu)))
            {

                // Pokud je připojený mysql k nejakému datasetu přidávání nového hodnocení
                if (_mySqlPripojeno && _typSpotu != "soukromý")
                {
                    // Online public spot: the online call returns an ID that is passed on to the
                    // local copy.
                    int idHodnoceni = _mySql.OhodnotitSpot(s.ID, hodnoceni, IdUzivatele);
                    // SqlCe přidání
                    _sqlCe.OhodnotitSpot(s.ID, hodnoceni, IdUzivatele, idHodnoceni);
                    // Načíst pouze Mysql z důvodu jeho změny
                    _mySql.NacteniSpotu();
                    // Reloads the online spots and ratings so the new average is visible.
                    _mySql.NacteniHodnoceni();
                }
                // Pokud není přidávání spotů z mysql databáze (offline databáze) - SqlCe
                else if ((!_mySqlPripojeno && IdUzivatele > 0) || _mySqlPripojeno && _typSpotu == "soukromý")
                {
                    _sqlCe.OhodnotitSpot(s.ID, hodnoceni, IdUzivatele);
                }

                // Aktualizace db...
                _sqlCe.NacteniSpotu();
                // Local spots and ratings are always reloaded.
                _sqlCe.NacteniHodnoceni();
                // Reloads the list shown in the grid so the new average shows there too.
                if (TypZobrazenychSpotu == "Moje oblíbené spoty")
                    NaplneniDataGriduOblibeneSpoty();
                else if (TypZobrazenychSpotu == "Mnou ohodnocené spoty")
                    NaplneniDataGriduHodnoceneSpoty();
                else if (TypZobrazenychSpotu == "Moje vlastní spoty")
                    NaplneniDataGriduVlastniSpoty();
                else
                    NaplneniDataGridu();
                // Stops after the first spot with this ID.
                break;
            }

            // Restores the online list when online and logged in.
            MySqlSpoty();

            // Aktualizce průměrného hodnocení a vlastního hodnocení
            SqlCeSpoty();

            // The spot is looked up again in the reloaded list to show its new average.
            foreach (Spot s in _spoty.Where(s => s.ID == (_aktualniIDSpotu)))
            {
                // Aktualizace průměrného hodnocení
                hodnoceniTextBlock.Text = s.Hodnoceni.ToString() + " / 5";
                // Stops after the first match.
                break;
            }

            // Restores the online list when online and logged in.
            MySqlSpoty();

            // Aktualizace vlastního hodnocení
            vlastniHodnoceniTextBlock.Text = "Vaše hodnocení: " + hodnoceni.ToString() + " / 5";

            // Confirms the rating.
            CustomMessageBox.Show("Spot je ohodnocený\nVaše hodnocení: " + hodnoceni + " / 5" , "Hodocení");
        }
        #endregion

        #region === VYMAZÁNÍ VYHLEDÁVÁNÍ ===
        // Vymazaní vyhledávání
        private void VymazatVyhledavani(Visual c)
        {
            // The name box goes back to its starting state.
            Extensions.InitialValue(nazevSpotuTextBox);

            // Every ComboBox below c is reset, not only the five search boxes.
            foreach (Visual v in c.GetChildren(true))
                if (v is ComboBox)
                {
                    ComboBox cb = (ComboBox)v;
                    // Only combo boxes with items get "Vyberte"; empty ones are left unchanged.
                    if (cb.Items.Count > 0)
                        cb.Text = "Vyberte";
                }
        }
        #endregion

        #region ===== TEXTBOX EXTENSIONS =====
        /// <summary>
        /// Shared focus handler, delegating to Extensions.OnGotFocus; it casts sender to TextBox,
        /// so it must be attached only to text boxes.
        /// </summary>
        private void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            Extensions.OnGotFocus((TextBox)sender);
        }

        /// <summary>
        /// Counterpart for losing focus, with the same TextBox requirement.
        /// </summary>
        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            Extensions.OnLostFocus((TextBox)sender);
        }
        #endregion
    }

}

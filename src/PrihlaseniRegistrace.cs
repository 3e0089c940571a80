/*
 * Shows a WPF window for logging in and registering users against a local SQL CE store and, when
 * the main window reports a MySQL connection, a MySQL store as well. Both button handlers first
 * ask MainWindow whether the internet connection changed and close the window if it did.
 * Registration validates the form, checks for duplicate name or e-mail in the in-memory user
 * lists, saves to MySQL first so its new id can be stored with the SQL CE row, and then resets the
 * form. Login fills MainWindow's user id and name on success. A preview key handler maps Enter to
 * the matching button and Escape to closing.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace DatabazeParkourovychSpotu
{
    /// <summary>
    /// Interaction logic for PrihlaseniRegistrace.xaml
    /// </summary>
    public partial class PrihlaseniRegistrace : Window
    {
        /// <summary>
        /// Main window that owns the database objects, the connection flag and the logged-in user;
        /// set once in the constructor and used by every handler.
        /// </summary>
        MainWindow _mainWindow;
        public PrihlaseniRegistrace(MainWindow mw)
        {
            InitializeComponent();

            // Must be set before any click handler runs, since all of them dereference
            // _mainWindow.
            this._mainWindow = mw;

            // Všechny vstupy začínají placeholderem.
            foreach (System.Windows.Media.Visual item in hlavniGrid.GetChildren(true))
            {
                // Every TextBox and PasswordBox found by GetChildren(true) under hlavniGrid gets
                // the same call used later to reset or leave the field, so the form opens in that
                // state.
                if (item is TextBox) ((TextBox)item).InitialValue();
                if (item is PasswordBox) ((PasswordBox)item).OnLostFocus();
            }
        }

        #region RegistracniKod

        /// <summary>
        /// Validation runs in a fixed order and stops at the first failure, showing one message and
        /// focusing the offending field; registraceDostupna stays true only if every check passes.
        /// </summary>
        private void registraceButton_Click(object sender, RoutedEventArgs e)
        {
            // A true result closes the window without validating or saving anything.
            bool internetZmena = _mainWindow.ZmenaPripojeniInternetu();
            if (internetZmena == false)
            {
                bool registraceDostupna = true;
                TextBox registrace_jmeno = registraceJmenoTextBox;
                TextBox registrace_email = registraceEmailTextBox;
                PasswordBox registrace_heslo = registraceHesloPasswordBox;
                PasswordBox registrace_heslo_potvrzeni = registracePotvrzeniHeslaPasswordBox;

                // Text drawn in the #FF606060 foreground is treated as not filled in, so a field
                // in that colour fails here even if it has three or more characters.
                if (registrace_jmeno.Text.Length < 3 || registrace_jmeno.Foreground.ToString() == "#FF606060")
                {
                    registraceDostupna = false;
                    CustomMessageBox.Show("Nelze se registrovat, jméno musí mít alespoň 3 znaky", "Registrace");
                    registrace_jmeno.Focus();
                }
                else if (registrace_email.Text.Length < 6 || !registrace_email.Text.Contains("@") || !registrace_email.Text.Contains(".") || registrace_email.Foreground.ToString() == "#FF606060")
                {
                    registraceDostupna = false;
                    CustomMessageBox.Show("Nelze se registrovat, špatně vyplněný e-mail.", "Registrace");
                    registrace_email.Focus();
                }
                else if (registrace_heslo.Password.Length < 4)
                {
                    registraceDostupna = false;
                    CustomMessageBox.Show("Nelze se registrovat, heslo musí mí alespoň 4 znaky.", "Registrace");
                    registrace_heslo.Focus();
                }
                else if (registrace_heslo.Password != registrace_heslo_potvrzeni.Password)
                {
                    registraceDostupna = false;
                    CustomMessageBox.Show("Nelze se registrovat, hesla se neshodují.", "Registrace");
                    registrace_heslo.Focus();
                }
                else
                {
                    // SQL CE is always checked; MySQL is checked only when connected, and only if
                    // SQL CE found no clash, so at most one duplicate message appears.
                    if (_mainWindow._mySqlPripojeno)
                    {
                        registraceDostupna = SqlCeDatabazeUzivateleRegistrace(registrace_jmeno, registrace_email);
                        if (registraceDostupna == true)
                        {
                            // Jestli je připojeno k internetu tak se otestuje i mysql
                            registraceDostupna = MySqlDatabazeUzivateleRegistrace(registrace_jmeno, registrace_email);
                        }
                    }
                    // Pokud jsem se přihlosil přes odpojený internet, tak se pouze otestuje SQL CE
                    else
                    {
                        registraceDostupna = SqlCeDatabazeUzivateleRegistrace(registrace_jmeno, registrace_email);
                    }
                }

                // Saving happens only after every validation and duplicate check has passed.
                if (registraceDostupna == true)
                {
                    // Pokud je připojení k internetu tak se uloží data pro SQL CE i MySql
                    if (_mainWindow._mySqlPripojeno)
                    {
                        // MySQL is written first because the id it returns is passed to the SQL CE
                        // insert, linking the local row to the remote one.
                        int idMySql = _mainWindow._mySql.RegistrovatSe(registrace_jmeno.Text, registrace_email.Text, registrace_heslo.Password);
                        _mainWindow._sqlCe.RegistrovatSe(registrace_jmeno.Text, registrace_email.Text, registrace_heslo.Password, idMySql);
                        // NacteniUzivatelu is called only after the inserts, so the lists used by
                        // the duplicate checks are loaded again once the new account exists.
                        _mainWindow._mySql.NacteniUzivatelu();
                    }
                    else
                    {
                        _mainWindow._sqlCe.RegistrovatSe(registrace_jmeno.Text, registrace_email.Text, registrace_heslo.Password);
                    }

                    _mainWindow._sqlCe.NacteniUzivatelu();

                    CustomMessageBox.Show("Děkujeme, nyní jste zaregistrováni.\nMůžete se přihlásit", "Registrace");

                    // The passwords are cleared before OnLostFocus and InitialValue reset the
                    // fields, so the form returns to its opening state for the next registration.
                    registrace_heslo.Password = "";
                    registrace_heslo_potvrzeni.Password = "";
                    registrace_heslo.OnLostFocus();
                    registrace_heslo_potvrzeni.OnLostFocus();
                    registrace_jmeno.InitialValue();
                    registrace_email.InitialValue();

                    // Focus moves to the login name box so the user can log in right away.
                    prihlaseniJmenoEmailTextBox.Focus();
                }
            }
            else
            {
                this.Close();
            }
        }

        /// <summary>
        /// Case-insensitive duplicate test against SqlCeDatabaze.Uzivatele: "Petr" clashes with an
        /// existing "petr". FindIndex returns -1 when nothing matches, so any index above -1 means
        /// a clash. It shows the message itself and returns false, so the caller only needs the
        /// result. ToLower is called on every stored name and e-mail, so a null there throws.
        /// </summary>
        bool SqlCeDatabazeUzivateleRegistrace(TextBox jmeno, TextBox email)
        {
            bool dostupne = true;
            int spatneJmeno = SqlCeDatabaze.Uzivatele.FindIndex(u => u.UzivatelskeJmeno.ToLower() == jmeno.Text.ToLower());
            int spatnyEmail = SqlCeDatabaze.Uzivatele.FindIndex(u => u.Email.ToLower() == email.Text.ToLower());
            if (spatneJmeno > -1 || spatnyEmail > -1)
            {
                dostupne = false;
                CustomMessageBox.Show("Nelze se registrovat, uživatel se stejným jménem nebo emailem již existuje.", "Registrace");
            }

            return dostupne;
        }

        /// <summary>
        /// Same test as the SQL CE version, but run against MySqlDatabaze.Uzivatele.
        /// </summary>
        bool MySqlDatabazeUzivateleRegistrace(TextBox jmeno, TextBox email)
        {
            bool dostupne = true;
            int spatneJmeno = MySqlDatabaze.Uzivatele.FindIndex(u => u.UzivatelskeJmeno.ToLower() == jmeno.Text.ToLower());
            int spatnyEmail = MySqlDatabaze.Uzivatele.FindIndex(u => u.Email.ToLower() == email.Text.ToLower());
            if (spatneJmeno > -1 || spatnyEmail > -1)
            {
                dostupne = false;
                CustomMessageBox.Show("Nelze se registrovat, uživatel se stejným jménem nebo emailem již existuje.", "Registrace");
            }

            return dostupne;
        }

        #endregion

        #region PrihlasovaciKod
        /// <summary>
        /// Login accepts a name or an e-mail in one field and validates only that both fields are
        /// filled.
        /// </summary>
        private void prihlaseniButton_Click(object sender, RoutedEventArgs e)
        {
            bool internetZmena = _mainWindow.ZmenaPripojeniInternetu();
            if (internetZmena == false)
            {
                // Starts true and is cleared by either empty-field check; it is then passed by ref
                // to PrihlasitSe, which sets the final result.
                bool uspesnePrihlaseni = true;
                string uzivatelJmeno = "";
                // Stays 0 and uzivatelJmeno stays "" unless PrihlasitSe fills them through the ref
                // parameters.
                int idUzivatele = 0;
                TextBox prihlaseni_jmeno = prihlaseniJmenoEmailTextBox;
                PasswordBox prihlaseni_heslo = prihlaseniHesloPasswordBox;

                // The same placeholder-colour rule as registration: a name field in #FF606060
                // counts as empty.
                if (prihlaseni_jmeno.Text.Length == 0 || prihlaseni_jmeno.Foreground.ToString() == "#FF606060")
                {
                    uspesnePrihlaseni = false;
                    CustomMessageBox.Show("Vyplňte prosím vaše jméno / e-mail.", "Registrace");
                    prihlaseni_jmeno.Focus();
                }
                else if (prihlaseni_heslo.Password.Length == 0)
                {
                    uspesnePrihlaseni = false;
                    CustomMessageBox.Show("Vyplňte prosím vaše heslo.", "Registrace");
                    prihlaseni_heslo.Focus();
                }

                if (uspesnePrihlaseni)
                {
                    // Pokud jsem přihlášen k internetu s MySql pokusím se přihlásit ještě k MySql
                    if (_mainWindow._mySqlPripojeno)
                    {
                        // When connected, login is checked against MySQL only; SQL CE is used only
                        // when offline.
                        MySqlDatabaze mySql = new MySqlDatabaze();
                        mySql.PrihlasitSe(prihlaseni_jmeno.Text, prihlaseni_heslo.Password, ref uspesnePrihlaseni, ref uzivatelJmeno, ref idUzivatele);
                    }
                    // Pokud jsem přihlášen k odpojenému internetu s SQL CE pokusím se přihlásit moje data
                    else
                    {
                        SqlCeDatabaze sqlCe = new SqlCeDatabaze();
                        sqlCe.PrihlasitSe(prihlaseni_jmeno.Text, prihlaseni_heslo.Password, ref uspesnePrihlaseni, ref uzivatelJmeno, ref idUzivatele);
                    }

                    if (uspesnePrihlaseni == true)
                    {
                        // MainWindow receives the id and name only on success, so a failed attempt
                        // leaves the previous user in place.
                        _mainWindow.IdUzivatele = idUzivatele;
                        _mainWindow.Uzivatel = uzivatelJmeno;

                        // The window closes before the confirmation box is shown, so the message
                        // appears without the login form behind it.
                        this.Close();

                        CustomMessageBox.Show("Děkujeme, přihlášení bylo úspěšné.\nNyní jste přihlášení.", "Přihlášení");

                        // Zrušení focusu pro správné fungování v MainWindow - Button Enter
                        Keyboard.ClearFocus();
                    }
                    else
                        CustomMessageBox.Show("Nelze se přihlásit, nesprávné přihlašovací údaje.", "Přihlášení");
                }
            }
            else
            {
                this.Close();
            }
        }
        #endregion

        #region LostFocusPasswordBox
        /// <summary>
        /// Shared LostFocus handler for every PasswordBox; the sender is cast, so it must be wired
        /// only to PasswordBox elements.
        /// </summary>
        private void PasswordBox_LostFocus(object sender, RoutedEventArgs e)
        {
            ((PasswordBox)sender).OnLostFocus();
        }
        #endregion

        #region GotLostFocusTextBox
        /// <summary>
        /// The two TextBox handlers forward focus changes to the OnGotFocus and OnLostFocus
        /// extensions; the sender must be a TextBox.
        /// </summary>
        private void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            ((TextBox)sender).OnGotFocus();
        }
        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            ((TextBox)sender).OnLostFocus();
        }
        #endregion

        #region KlavesyEnterEscape
        /// <summary>
        /// The handler is async void so it can await a 200 ms visual "press" without blocking the
        /// UI thread. Checks run in this order: Enter in the login fields, Enter in the
        /// registration fields, Escape, then Enter on a focused button. Each matching branch
        /// returns, so only one runs per key press.
        /// </summary>
        private async void prihlaseniRegistraceWindow_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (prihlaseniJmenoEmailTextBox.IsFocused || prihlaseniHesloPasswordBox.IsFocused)
            {
                if (e.Key.Equals(Key.Return) || e.Key.Equals(Key.Enter))
                {

                    // Raising ClickEvent runs prihlaseniButton_Click synchronously, before the
                    // colour change below.
                    prihlaseniButton.RaiseEvent(new RoutedEventArgs(ButtonBase.ClickEvent));
                    prihlaseniButton.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 0, 48, 87));
                    prihlaseniButton.BorderBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 0, 48, 87));
                    // The pressed colour is shown for 200 ms, then ClearValue drops the local
                    // Background and BorderBrush so the style values apply again.
                    await Task.Delay(200);
                    prihlaseniButton.ClearValue(Button.BackgroundProperty);
                    prihlaseniButton.ClearValue(Button.BorderBrushProperty);
                    return;
                }
            }
            if (registraceJmenoTextBox.IsFocused || registraceEmailTextBox.IsFocused || registraceHesloPasswordBox.IsFocused || registracePotvrzeniHeslaPasswordBox.IsFocused)
            {
                if (e.Key.Equals(Key.Return) || e.Key.Equals(Key.Enter))
                {

                    // This is the registration counterpart of the login branch above: it raises
                    // the registration click and then shows the same 200 ms press colour.
                    registraceButton.RaiseEvent(new RoutedEventArgs(ButtonBase.ClickEvent));
                    registraceButton.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 0, 48, 87));
                    registraceButton.BorderBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 0, 48, 87));
                    await Task.Delay(200);
                    registraceButton.ClearValue(Button.BackgroundProperty);
                    registraceButton.ClearValue(Button.BorderBrushProperty);
                    return;
                }
            }
            // Escape closes the window from any field.
            if (e.Key.Equals(Key.Escape))
            {
                this.Close();
                return;
            }
            // For any other focused Button, Enter only shows the press colour; no Click is raised
            // here.
            foreach (System.Windows.Media.Visual item in hlavniGrid.GetChildren(true))
            {
                if (item is Button)
                {
                    Button tlacitko = (Button)item;
                    if ((e.Key.Equals(Key.Return) || e.Key.Equals(Key.Enter)) && tlacitko.IsFocused)
                    {
                        tlacitko.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 0, 48, 87));
                        tlacitko.BorderBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 0, 48, 87));
                        await Task.Delay(200);
                        tlacitko.ClearValue(Button.BackgroundProperty);
                        tlacitko.ClearValue(Button.BorderBrushProperty);
                    }
                }
            }
        }
        #endregion
    }
}

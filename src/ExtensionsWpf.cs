using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace DatabazeParkourovychSpotu
{
    /// <summary>
    /// Pomocné funkce pro okna: procházení vizuálního stromu a placeholdery vstupů.
    /// </summary>
    public static partial class Extensions
    {
        // Šedá barva placeholderu - podle ní okna poznají, že vstup není vyplněný ("#FF606060").
        private static readonly Brush Placeholder = (Brush)new SolidColorBrush(Color.FromArgb(255, 96, 96, 96)).GetAsFrozen();

        // Texty placeholderů podle jména vstupu.
        private static readonly Dictionary<string, string> Placeholdery = new Dictionary<string, string>
        {
            { "nazevSpotuTextBox", "Zadejte název spotu" },
            { "nazevTextBox", "Název spotu" },
            { "popisTextBox", "Popis spotu (alespoň 20 znaků)" },
            { "adresaTextBox", "Adresa" },
            { "metroTextBox", "Metro" },
            { "busTextBox", "Autobus" },
            { "tramvajTextBox", "Tramvaj" },
            { "mapaTextBox", "Odkaz na leteckou mapu" },
            { "streetviewTextBox", "Odkaz na Street View" },
            { "panoramaTextBox", "Odkaz na panorama" },
            { "fotkyTextBox", "Nejsou vybrané žádné fotky" },
            { "prihlaseniJmenoEmailTextBox", "Jméno nebo e-mail" },
            { "prihlaseniHesloPasswordBox", "Heslo" },
            { "registraceJmenoTextBox", "Uživatelské jméno" },
            { "registraceEmailTextBox", "E-mail" },
            { "registraceHesloPasswordBox", "Heslo" },
            { "registracePotvrzeniHeslaPasswordBox", "Potvrzení hesla" }
        };

        /// <summary>
        /// Všechny prvky vizuálního stromu pod prvkem v (s vnořenými prvky, je-li vnoreni true).
        /// </summary>
        public static IEnumerable<Visual> GetChildren(this Visual v, bool vnoreni)
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(v); i++)
            {
                if (VisualTreeHelper.GetChild(v, i) is Visual potomek)
                {
                    yield return potomek;

                    if (vnoreni)
                        foreach (Visual vnoreny in potomek.GetChildren(true))
                            yield return vnoreny;
                }
            }
        }

        // Získání focusu - placeholder se vymaže.
        public static void OnGotFocus(this TextBox textBox)
        {
            if (textBox.Foreground.ToString() == Placeholder.ToString())
            {
                textBox.Text = "";
                textBox.ClearValue(Control.ForegroundProperty);
            }
        }

        // Ztráta focusu - prázdný vstup dostane zpět placeholder.
        public static void OnLostFocus(this TextBox textBox)
        {
            if (textBox.Text == "")
                textBox.InitialValue();
        }

        // Výchozí hodnota vstupu - placeholder.
        public static void InitialValue(this TextBox textBox)
        {
            string text;
            textBox.Text = Placeholdery.TryGetValue(textBox.Name, out text) ? text : "";
            textBox.Foreground = Placeholder;
        }

        // Prázdné heslo ukazuje šedou nápovědu (pozadí), vyplněné ne. Nápověda se mění i při psaní.
        public static void OnLostFocus(this PasswordBox passwordBox)
        {
            passwordBox.PasswordChanged -= ZmenaHesla;
            passwordBox.PasswordChanged += ZmenaHesla;

            if (passwordBox.Password == "")
                passwordBox.Background = new VisualBrush(new TextBlock { Text = Placeholdery[passwordBox.Name], Foreground = Placeholder, Margin = new Thickness(3, 0, 0, 0) })
                {
                    Stretch = Stretch.None,
                    AlignmentX = AlignmentX.Left
                };
            else
                passwordBox.ClearValue(Control.BackgroundProperty);
        }

        private static void ZmenaHesla(object sender, RoutedEventArgs e)
        {
            ((PasswordBox)sender).OnLostFocus();
        }
    }
}

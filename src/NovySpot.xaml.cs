using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Microsoft.Win32;
using System.Windows.Controls.Primitives;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;

namespace DatabazeParkourovychSpotu
{
    public partial class NovySpot : Window
    {
        /// <summary>
        /// Set once in the constructor. Every database call and the current user id go through this
        /// window.
        /// </summary>
        MainWindow _mainWindow;
        /// <summary>
        /// Full paths of the photos chosen in the dialog. It is filled only by
        /// pridatFotkyButton_Click and emptied after a spot is saved or when the selection is
        /// cleared.
        /// </summary>
        List<string> soubory = new List<string>();

        /// <summary>
        /// Konstruktor pro přidání nového spotu
        /// </summary>
        /// <param name="mw"></param>
        public NovySpot(MainWindow mw)
        {
            InitializeComponent();
            _mainWindow = mw; //hlavní okno, slouží pro použití funkcí a propojení oken

            foreach (Visual v in Extensions.GetChildren(hlavniGrid, true)) //všechny TextBoxy začínají placeholderem
                if (v is TextBox) Extensions.InitialValue((TextBox)v);
        }

        /// <summary>
        /// Implementace funkce pro vytvoření spotu (a práce se vstupy)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void vytvoreniSpotuButton_Click(object sender, RoutedEventArgs e)
        {
            // When the connection state has changed, nothing is validated or saved and the form
            // keeps its input, so the user only has to click again.
            bool changeConnection = _mainWindow.ZmenaPripojeniInternetu(); // je změna připojení?

            if (!changeConnection)
            {
                bool vse = true; //detekce, zda bylo vše v pořádku vyplněné
                TextBox nazev = nazevTextBox;
                TextBox popis = popisTextBox;
                ComboBox praha = prahaComboBox;
                ComboBox velikost = velikostComboBox;
                ComboBox povrch = povrchComboBox;
                ComboBox obtiznost = obtiznostComboBox;
                ComboBox typTreninku = typTreninkuComboBox;

                int idUzivatele = _mainWindow.IdUzivatele; //ID aktuálního uživatele, kterému spot patří
                // A foreground of #FF606060 marks a box that still shows its placeholder, so its
                // text is stored as an empty string. The same colour test is repeated for every
                // optional field below.
                string adresa = adresaTextBox.Foreground.ToString() != "#FF606060" ? adresaTextBox.Text : ""; //adresa spotu kód pro získání barvy vstupu z kódu pomocí "converter"
                string metro = metroTextBox.Foreground.ToString() != "#FF606060" ? metroTextBox.Text : ""; //vzdálenost k MHD kód pro získání barvy vstupu z kódu pomocí "converter"
                string bus = busTextBox.Foreground.ToString() != "#FF606060" ? busTextBox.Text : ""; //vzdálenost k MHD kód pro získání barvy vstupu z kódu pomocí "converter"
                string tramvaj = tramvajTextBox.Foreground.ToString() != "#FF606060" ? tramvajTextBox.Text : ""; //vzdálenost k MHD kód pro získání barvy vstupu z kódu pomocí "converter"
                string googleMaps = mapaTextBox.Foreground.ToString() != "#FF606060" ? mapaTextBox.Text : ""; // odkaz na google mapy kód pro získání barvy vstupu z kódu pomocí "converter"
                string streetview = streetviewTextBox.Foreground.ToString() != "#FF606060" ? streetviewTextBox.Text : ""; // odkaz na streetview kód pro získání barvy vstupu z kódu pomocí "converter"
                string panorama = panoramaTextBox.Foreground.ToString() != "#FF606060" ? panoramaTextBox.Text : ""; // odkaz na panoramio kód pro získání barvy vstupu z kódu pomocí "converter"
                DateTime datum = DateTime.Now; // aktuální datum získání pomocí funkce Now
                // The duplicate check below searches for this same literal, so the two must stay
                // identical.
                string typSpotu = "soukromý"; // vytváření pouze soukromých spotů

                #region vyplnění potřebných vstupů do databáze a jejich kontrola
                // The checks form one else-if chain, so only the first failing field is reported
                // and focused. Placeholder text fails even when it is long enough.
                if (nazev.Text.Length < 3 || nazev.Foreground.ToString() == "#FF606060") //název musí být vyplněn a obsahovat alespoň 3 znaky
                {
                    vse = false;
                    CustomMessageBox.Show("Nelze vytvořit spot, prosím vyplňte název spotu. Název musí mít alespoň 3 znaky.", "Přidání nového spotu");
                    nazev.Focus();
                }

                else if(popis.Text.Length < 20 || popis.Foreground.ToString() == "#FF606060") //popis musí být vyplněn +a obsahovat alespoň 20 znaků
                {
                    vse = false;
                    CustomMessageBox.Show("Nelze vytvořit spot, prosím vyplňte popis spotu. Popis musí mít alespoň 20 znaků.", "Přidání nového spotu");
                    popis.Focus();
                }

                else if (praha.Text == "Vyberte") //část Prahy je pouze výběr, proto testujeme, zda uživatel vybral
                {
                    vse = false;
                    CustomMessageBox.Show("Nelze vytvořit spot, prosím vyberte část Prahy, ve které se spot nachází.", "Přidání nového spotu");
                    praha.IsDropDownOpen = true;
                }

                else if (velikost.Text == "Vyberte") //velikost je pouze výběr, proto testujeme, zda uživatel vybral
                {
                    vse = false;
                    CustomMessageBox.Show("Nelze vytvořit spot, prosím vyberte velikost spotu.", "Přidání nového spotu");
                    velikost.IsDropDownOpen = true;
                }

                else if (povrch.Text == "Vyberte") //povrch je pouze výběr, proto testujeme, zda uživatel vybral
                {
                    vse = false;
                    CustomMessageBox.Show("Nelze vytvořit spot, prosím vyberte povrch, ze kterého je spot tvořený.", "Přidání nového spotu");
                    povrch.IsDropDownOpen = true;
                }

                else if (obtiznost.Text == "Vyberte") //obtížnost je pouze výběr, proto testujeme, zda uživatel vybral
                {
                    vse = false;
                    CustomMessageBox.Show("Nelze vytvořit spot, prosím vyberte obtížnost skoků na spotu.", "Přidání nového spotu");
                    obtiznost.IsDropDownOpen = true;
                }

                else if (typTreninku.Text == "Vyberte") //druh tréninku je pouze výběr, proto testujeme, zda uživatel vybral
                {
                    vse = false;
                    CustomMessageBox.Show("Nelze vytvořit spot, prosím vyberte, co lze na spotu trénovat.", "Přidání nového spotu");
                    typTreninku.IsDropDownOpen = true;
                }

                else
                {
                    // The name comparison ignores case, and only the current user's private spots
                    // count, so another user's spot with the same name is allowed. The list
                    // searched is the local one that is reloaded after each save.
                    int index = -1;
                    //provedeme vyhledání, zda již neexistuje spot s daným jménem a typem - nesmí existovat stejný soukromý spot
                    index = SqlCeDatabaze.Spoty.FindIndex(s => s.Nazev.ToLower() == nazev.Text.ToLower() && s.TypSpotu == "soukromý" && s.IdUzivatele == _mainWindow.IdUzivatele);

                    if (index > -1)
                    {
                        vse = false;
                        CustomMessageBox.Show("Nelze vytvořit spot, spot se stejným názvem již existuje. Zadejte prosím jiný název spotu.", "Přidání nového spotu");
                        nazev.Focus();
                    }
                }
                #endregion

                if (vse) //pokud je vše v pořádku, provedeme vytvoření spotu
                {
                    #region přidání obrázků do nové složky
                    // Thumbnails are copied before the spot is written to the database.
                    if (soubory.Count() > 0) //pokud obsahuje list souborů s obrázky nějaké obrázky (proto není >0)
                    {
                        foreach (string file in soubory)
                        {
                            // For example, C:\fotky\slack.jpg becomes slack_thumb.jpg. The dialog
                            // filter offers only .jpg, .jpeg and .png, so a dot is expected;
                            // without one, Insert(-1) would throw.
                            string fileName = file.Substring(file.LastIndexOf("\\") + 1); //odebereme celou cestu, abychom získali pouze název souboru
                            fileName = fileName.Insert(fileName.LastIndexOf('.'), "_thumb"); //do názvu souboru přidáme "_thumb", pro nahled
                            string baseDir = AppDomain.CurrentDomain.BaseDirectory; //základní adresář
                            // The folder is named by CreateUrl of the spot name. The database
                            // paths below are built the same way and must match it.
                            string url = Extensions.CreateUrl(nazev.Text); //vytvoření URL názvu pomocí naší funkce pro zamezení chybného uložení
                            string pathForSave = baseDir + @"img\spoty\nahledy\" + url; //adresář pro uložení spotu podle jeho názvu
                            // Does nothing when the folder already exists.
                            Directory.CreateDirectory(pathForSave); //vytvoření adresáře pro spot

                            // A file already present under that name is kept, not overwritten.
                            // File.Copy writes the picture unchanged under the _thumb name.
                            if (!File.Exists(pathForSave + "\\" + fileName)) File.Copy(file, pathForSave + "\\" + fileName); //je-li soubor nahledu nalezen, nebude se nahrávat, pokud ne, jinak jej přidáme
                        }
                    }
                    #endregion

                    #region vytvoření spotu (a obrázků) v databázi
                    // Both branches save the same values; only the target database differs.
                    if (_mainWindow._mySqlPripojeno) //pokud je aktivní připojení přes MySQL, tak využijeme této rozšířenější databáze
                    {
                        // The returned id links each picture row to this spot.
                        int id = _mainWindow._mySql.VytvoreniSpotu(_mainWindow._sqlCe, "", nazevTextBox.Text, popisTextBox.Text, prahaComboBox.Text, adresa, metro, bus, tramvaj,
                            googleMaps, streetview, panorama, velikostComboBox.Text, povrchComboBox.Text, obtiznostComboBox.Text, typTreninkuComboBox.Text, datum, typSpotu, idUzivatele);
                        //vytvoření spotu v databázi objektem o výše zadanými proměnnými – funkce však vrací ID spotu, od kterého se odvíjejí fotky

                        if (soubory.Count() > 0) //pokud obsahuje fotky
                        {
                            foreach (string file in soubory) //prohledáme seznam souborů pro přidání obrázků pro daný spot
                            {
                                string fileName = file.Substring(file.LastIndexOf("\\") + 1); //získáme název souboru (a vyřízneme cestu k němu)
                                fileName = fileName.Insert(fileName.LastIndexOf('.'), "_thumb"); //do názvu souboru přidáme "_thumb", pro nahled
                                //získání URL pomocí kódu v konektoru
                                string url = Extensions.CreateUrl(nazev.Text);
                                // A relative path with a forward slash, such as
                                // url/slack_thumb.jpg, matching the file copied above under
                                // img\spoty\nahledy.
                                string pathForDB = url + "/" + fileName; //cesta k adresáři

                                _mainWindow._mySql.VytvoreniObrazku(_mainWindow._sqlCe, id, pathForDB, "", typSpotu, idUzivatele); //vytvoření objektu obrázku (do databáze)
                            }
                        }
                    }
                    else //pokud není aktivní připojení přes MySQL, tak využijeme degradované databáze
                    {
                        int id = _mainWindow._sqlCe.VytvoreniSpotu("", nazevTextBox.Text, popisTextBox.Text, prahaComboBox.Text, adresa, metro, bus, tramvaj,
                            googleMaps, streetview, panorama, velikostComboBox.Text, povrchComboBox.Text, obtiznostComboBox.Text, typTreninkuComboBox.Text, datum, typSpotu, idUzivatele);
                        //vytvoření spotu v databázi objektem o výše zadanými proměnnými – funkce však vrací ID spotu, od kterého se odvíjejí fotky

                        if (soubory.Count() > 0) //pokud obsahuje fotky
                        {
                            foreach (string file in soubory) //prohledáme seznam souborů pro přidání obrázků pro daný spot
                            {
                                string fileName = file.Substring(file.LastIndexOf("\\") + 1); //získáme název souboru (a vyřízneme cestu k němu)
                                fileName = fileName.Insert(fileName.LastIndexOf('.'), "_thumb"); //do názvu souboru přidáme "_thumb", pro nahled
                                //získání URL pomocí kódu v konektoru
                                string url = Extensions.CreateUrl(nazev.Text);
                                string pathForDB = url + "/" + fileName; //cesta k adresáři

                                _mainWindow._sqlCe.VytvoreniObrazku(_mainWindow._sqlCe, id, pathForDB, "", typSpotu, idUzivatele); //vytvoření objektu obrázku (do databáze)
                            }
                        }
                    }

                    //načtení spotů a obrázků z databáze - aktualizace po vytvoření nového spotu
                    _mainWindow._sqlCe.NacteniSpotu();
                    // Reloading the local lists lets the next duplicate-name check see the spot
                    // just created.
                    _mainWindow._sqlCe.NacteniObrazku();
                    #endregion

                    #region aktualizace zobrazených spotů
                    //aktualizace zobrazeného DataGridu (v této funkci, pokud je zobrazený)
                    if (_mainWindow.TypZobrazenychSpotu == "Moje vlastní spoty") _mainWindow.NaplneniDataGriduVlastniSpoty();
                    #endregion

                    #region resetování okna pro další vstup (pokud chce uživatel vytvořit další spot)
                    //procházíme všechny UI elementy v hlavním gridu
                    //následně provedeme hledání textboxů a ComboBoxů a jejich nastavení

                    CustomMessageBox.Show("Spot je úspěšně vytvořený. Detail spotu si lze prohlédnout po rozkliknutí Vašich spotů na hlavní stránce.", "Přidání nového spotu.");
                    // The walk includes template parts, so the text box inside each editable
                    // ComboBox appears here too.
                    foreach (Visual v in Extensions.GetChildren(hlavniGrid, true)) //pro všechny virtuální elementy v hlavním gridu
                    {
                        if (v is TextBox)
                        {
                            TextBox tb = (TextBox)v;
                            // Empty boxes are left alone. The ComboBox's inner box is skipped
                            // because the ComboBox itself is reset below.
                            if (tb.Text != "" && tb.Name != "PART_EditableTextBox") Extensions.InitialValue(tb); //inicializujeme pro všechny TextBoxy, mimo ComboBox (a EditableTextBox v ComboBoxu)
                        }

                        if (v is ComboBox) //v případě, že existuje v kódu ComboBox, tak ten nastavujeme na text Vyberte (jeho place holder)
                        {
                            ComboBox cb = (ComboBox)v;
                            // Restores the text that the validation treats as no choice made.
                            cb.Text = "Vyberte";
                        }
                    }
                    // Clearing the list after saving keeps the same photos from being attached to
                    // the next spot.
                    if (soubory.Count > 0) soubory.Clear(); //pokud obsahoval fotky, tak je smažeme (jelikož byly přidány do nového spotu, funkce pro vytvoření spotu totiž není asynchronní, proto můžeme provést toto)
                    pridatFotkyButton.Content = "Přidat fotky"; //další klik opět otevře výběr fotek
                    #endregion
                }
            }
            else
            {
                // Nothing was saved, and the form keeps its input.
                CustomMessageBox.Show("Proběhla změna internetového připojení. Pro přidání spotu odešlete spot ještě jednou kliknutím na tlačítko 'Vytvořit spot'. Děkujeme.");
            }
        }

        /// <summary>
        /// Implementace funkce pro přidání fotek (+ OpenFileDialog)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void pridatFotkyButton_Click(object sender, RoutedEventArgs e)
        {
            Button btn = (Button)sender;

            // The button label doubles as its state: this exact text opens the dialog, and any
            // other label clears the selection. Changing the label text means changing this test.
            if (btn.Content.ToString() == "Přidat fotky")
            {
                //Implementace OpenFileDialogu pro výběr souborů (+filtrování souborů, příslušné názvy a jejich atribuaty)
                OpenFileDialog openFileDialog = new OpenFileDialog
                {
                    DefaultExt = ".jpg",
                    Filter = "Obrázky (*.jpg, *.jpeg, *.png) | *.jpg; *.jpeg; *.png",
                    Multiselect = true,
                    Title = "Výběr fotek"
                };

                Nullable<bool> result = openFileDialog.ShowDialog();

                // ShowDialog returns null or false when the dialog is cancelled, and the selection
                // is then left as it was.
                if (result == true)
                {
                    string fileName = openFileDialog.FileName; //získání souboru
                    int pocetFotek = openFileDialog.FileNames.Count();
                    // Several files are shown as a count, a single file as its name only.
                    if (pocetFotek > 1) fotkyTextBox.Text = "Počet vybraných fotek: " + pocetFotek;
                    else fotkyTextBox.Text = fileName.Substring(fileName.LastIndexOf("\\") + 1); //zobrazení jména fotky (např. slack.jpg) řízelem od poslední lomenky (z celé cesty)

                    foreach (string file in openFileDialog.FileNames)
                        soubory.Add(file);
                    // Once the label switches, the next click clears instead of opening the
                    // dialog, so the list is filled from one dialog at a time.
                    btn.Content = "Smazat vybrané fotky";

                }
            }
            else
            {
                Extensions.InitialValue(fotkyTextBox); //vymazání TextBoxu pomocí Extensions
                if (soubory.Count > 0) soubory.Clear(); //pokud list soubory obsahuej nějaké fotky, tak je smažeme
                btn.Content = "Přidat fotky"; //změna přidání a odstranění fotek
            }
        }

        #region Nastavení vstupních Placeholderů
        private void TextBox_GotFocus(object sender, RoutedEventArgs e) //GotFocus - načtení funkce Extensions.OnGotFocus, předávám textbox, na němž je focus (vykoná se předání focusu)
        {
            Extensions.OnGotFocus((TextBox)sender); //pro všechny textboxy odkazuji na tuto funkci, dle ID textboxu správně zadám text placeholderu
        }

        private void TextBox_LostFocus(object sender, RoutedEventArgs e) //v případě, že order vstup ztratí focus, tak dojde k vyvolání event (LostFocus), a následně předám textbox na Extensions.OnLostFocus, kde je následně provedena kontrola
        {
            Extensions.OnLostFocus((TextBox)sender); //LostFocus - ztráta focusu, nastane vyvolání
        }
        #endregion

        #region Vstup + animace kliknutí na tlačítka pomocí stisknutí enteru
        /// <summary>
        /// Funkce pro simulaci funkce kliknutí na tlačítka
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void NovySpotWindow_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            #region kód pro submit spotu - pokud je některý vstup ve fokusu
            //po stisknutí enteru začne "probíhat" kliknutí na tlačítko, ale pouze v případě, že je fokus v některém ze vstupů formuláře

            if (nazevTextBox.IsFocused || popisTextBox.IsFocused || prahaComboBox.IsFocused || adresaTextBox.IsFocused || metroTextBox.IsFocused || busTextBox.IsFocused
                || tramvajTextBox.IsFocused || mapaTextBox.IsFocused || streetviewTextBox.IsFocused || panoramaTextBox.IsFocused || velikostComboBox.IsFocused
                || povrchComboBox.IsFocused || obtiznostComboBox.IsFocused ||
                typTreninkuComboBox.IsFocused)
            {
                // In WPF, Key.Return and Key.Enter are the same value, so either test alone would
                // match.
                if (e.Key.Equals(Key.Return) || e.Key.Equals(Key.Enter)) //pokud nastane stisknutí, tak provedeme kliknutí na tlačítko pro vytvoření spotů
                {
                    // The click handler runs to completion here before the highlight is drawn. The
                    // return skips the Escape and focused-button handling below.
                    vytvoreniSpotuButton.RaiseEvent(new RoutedEventArgs(Button.ClickEvent)); //provedeme kliknutí na vytvoření spotů
                    vytvoreniSpotuButton.Background = new SolidColorBrush(Color.FromArgb(255, 0, 48, 87)); //pro zobrazení animace najedeme myší nad tlačítko
                    vytvoreniSpotuButton.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 0, 48, 87)); //pro zobrazení animace najedeme myší nad tlačítko
                    // The handler is async void, so the window stays responsive during the 200 ms
                    // highlight. ClearValue then hands the brushes back to the style.
                    await Task.Delay(200); //simulace kliknutí
                    vytvoreniSpotuButton.ClearValue(BackgroundProperty); //animace kliknutí
                    vytvoreniSpotuButton.ClearValue(BorderBrushProperty);//animace kliknutí
                    return;
                }
            }
            #endregion
            // Escape closes the window wherever the focus is.
            if (e.Key.Equals(Key.Escape)) //stisknutím esc se okno ihned zavře
            {
                Close();
            }

            else //pokud nenastane uskutečnění kódu pro stisknutí tlačítka "vytvořit spot", tak načteme ostatní tlačítka v okně
            {
                //následně provedeme načtení pro všechny elementy v hlavním gridu
                //pokud je element tlačítko a je na něm nastaven Focus, tak provedeme animaci jeho stisknutí
                foreach (Visual v in Extensions.GetChildren(hlavniGrid, true))
                {
                    if (v is Button)
                    {
                        Button button = (Button)v;
                        // This only draws the highlight for a focused button. The click itself is
                        // left to the button's own Enter handling.
                        if ((e.Key.Equals(Key.Return) || e.Key.Equals(Key.Enter)) && button.IsFocused) //stisknutím enteru se animuje tlačítko, na kterém je focus
                        {
                            button.Background = new SolidColorBrush(Color.FromArgb(255, 0, 48, 87)); //pro zobrazení animace najedeme myší nad tlačítko
                            button.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 0, 48, 87)); //pro zobrazení animace najedeme myší nad tlačítko
                            await Task.Delay(200); //simulace kliknutí na tlačítko
                            button.ClearValue(BackgroundProperty);
                            button.ClearValue(BorderBrushProperty);
                        }
                    }
                }
            }
        }
        #endregion
    }
}

using MySql.Data.MySqlClient;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;

namespace DatabazeParkourovychSpotu
{
    /// <summary>
    /// Komunikace s MySql databází.
    /// </summary>
    public class MySqlDatabaze
    {
        // Tabulka spotů.
        public static List<Spot> Spoty { get; private set; } = new List<Spot>();

        // Tabulka obrázků.
        public static List<Obrazek> Obrazky { get; private set; } = new List<Obrazek>();

        // Tabulka uživatelů.
        public static List<Uzivatel> Uzivatele { get; private set; } = new List<Uzivatel>();

        // Tabulka oblíbených.
        public static List<Oblibene> Oblibene { get; private set; } = new List<Oblibene>();

        // Tabulka hodnocení.
        public static List<Hodnoceni> Hodnoceni { get; private set; } = new List<Hodnoceni>();

        // Připojení k databázi.
        private MySqlConnection _pripojeni;

        // Příkaz k databázi.
        private MySqlCommand _prikaz;

        // Čtení z databáze.
        private MySqlDataReader _dataReader;

        // Server.
        private const string Server = "sql.example";

        // Port.
        private const string Port = "3309";

        // Aktuální databáze.
        private const string Database = "dpsc";

        // Uživatel.
        private const string Uid = "DB_USER";

        // Heslo.
        private const string Pwd = "DB_PASSWORD";

        /// <summary>
        /// Vytvoření připojení k výchozí databázi.
        /// </summary>
        public MySqlDatabaze() : this(Server, Port, Database, Uid, Pwd) { }

        /// <summary>
        /// Vytvoření připojení k jiné databázi.
        /// </summary>
        /// <param name="server">Aktuální server.</param>
        /// <param name="port">Aktuální port.</param>
        /// <param name="database">Požadovaná databáze.</param>
        /// <param name="uid">Požadovaný uživatel.</param>
        /// <param name="pwd">Požadované heslo.</param>
        public MySqlDatabaze(string server, string port, string database, string uid, string pwd)
        {
            // Připojení k databázi.
            _pripojeni = VytvorPripojeni(server, port, database, uid, pwd);

            // Načtení seznamů.
            NacteniListu();
        }

        /// <summary>
        /// Vytvoření připojení pomocí znakového řetězce.
        /// </summary>
        /// <param name="server">Aktuální server.</param>
        /// <param name="port">Aktuální port.</param>
        /// <param name="database">Aktuální databáze.</param>
        /// <param name="uid">Aktuální uživatel.</param>
        /// <param name="pwd">Aktuální heslo.</param>
        /// <returns>Připojení k databázi.</returns>
        private MySqlConnection VytvorPripojeni(string server, string port, string database, string uid, string pwd)
        {
            // Podřetězce použité pro vytvoření připojení.
            string pripojeni = "Server=" + server + ";Port=" + port + ";Database=" + database + "; Uid=" + uid + ";Pwd=" + pwd +
                ";charset=utf8; convert zero datetime=True";

            // Připojení k databázi.
            MySqlConnection spojeni = new MySqlConnection(pripojeni);

            // The connection is returned unopened; each caller opens it. "convert zero
            // datetime=True" makes zero dates come back as DateTime.MinValue instead of failing.
            return spojeni;
        }

        /// <summary>
        /// Naplnění seznamů ze MySql databáze.
        /// </summary>
        private void NacteniListu()
        {
            // Načtení seznamu spotů.
            NacteniSpotu();

            // Načtení seznamu obrázků.
            NacteniObrazku();

            // Načtení seznamu hodnocení.
            NacteniHodnoceni();

            // Načtení seznamu oblíbených.
            NacteniOblibene();

            // Načtení seznamu uživatelů.
            NacteniUzivatelu();
        }

        /// <summary>
        /// Naplnění seznamu spotů.
        /// </summary>
        private void SpotyDoListu()
        {
            // Příkaz pro přidání spotů.
            string select = "SELECT s.id AS id, url, nazev, popis, praha, adresa, metro, bus, tramvaj, mapa, streetview, panorama, velikost, " +
                "povrch, obtiznost, typ_treninku, s.zverejneni, TRUNCATE(COALESCE(AVG(h.hodnoceni), 0), 2) as 'hodnoceni', MIN(nahled) as 'obrazek' " +
                "FROM spoty s LEFT OUTER JOIN hodnoceni h ON s.id = h.id_spotu " +
                "LEFT OUTER JOIN obrazky o ON s.id = o.id_spotu " +
                "GROUP BY id, url, nazev, popis, praha, adresa, metro, bus, tramvaj, mapa, streetview, panorama, velikost, povrch, typ_treninku, " +
                "obtiznost, s.zverejneni " +
                "ORDER BY nazev ASC";

            // Vytvoření připojení.
            using (_prikaz = new MySqlCommand(select, _pripojeni))
            {
                // Načítání záznamů z databáze.
                using (_dataReader = _prikaz.ExecuteReader())
                {
                    // Vyprázdnění seznamu.
                    if (Spoty.Count > 0)
                        Spoty.Clear();

                    // Načtení záznamů.
                    while (_dataReader.Read())
                    {
                        // Datové části jednolivých záznamů.
                        int id = Convert.ToInt32(_dataReader["id"]);
                        // ToString turns a NULL column into an empty string, so none of these text
                        // fields is null.
                        string url = _dataReader["url"].ToString();
                        string nazev = _dataReader["nazev"].ToString();
                        string popis = _dataReader["popis"].ToString();
                        string praha = _dataReader["praha"].ToString();
                        string adresa = _dataReader["adresa"].ToString();
                        string metro = _dataReader["metro"].ToString();
                        string bus = _dataReader["bus"].ToString();
                        string tramvaj = _dataReader["tramvaj"].ToString();
                        string mapa = _dataReader["mapa"].ToString();
                        string streetview = _dataReader["streetview"].ToString();
                        string panorama = _dataReader["panorama"].ToString();
                        string velikost = _dataReader["velikost"].ToString();
                        string povrch = _dataReader["povrch"].ToString();
                        string typTreninku = _dataReader["typ_treninku"].ToString();
                        string obtiznost = _dataReader["obtiznost"].ToString();
                        // The average is truncated, not rounded, to two places, and it is 0 for a
                        // spot without ratings. Ratings 4, 5 and 5 give 4.666…, stored as 4.66.
                        // Joining the pictures repeats each rating once per picture, which leaves
                        // the average unchanged.
                        float hodnoceni = (float)Convert.ToDecimal(_dataReader["hodnoceni"]);
                        // MIN(nahled) picks the alphabetically first preview path of the spot. A
                        // spot without pictures gets an empty string.
                        string obrazek = _dataReader["obrazek"].ToString();
                        string zverejneni = _dataReader["zverejneni"].ToString();
                        // Every spot read from MySQL is marked public and carries user id -1.
                        string typSpotu = "veřejný";

                        // Přidání aktuálního záznamu do seznamu.
                        Spoty.Add(new Spot(id, url, nazev, popis,
                            praha, adresa, metro, bus,
                            tramvaj, mapa, streetview, panorama,
                            velikost, povrch, typTreninku, obtiznost,
                            hodnoceni, obrazek, zverejneni, typSpotu, -1));
                    }
                }
            }
        }

        /// <summary>
        /// Naplnění seznamu obrázků.
        /// </summary>
        private void ObrazkyDoListu()
        {
            // Příkaz pro přidání spotů.
            string select = "SELECT id, id_spotu, nahled, obrazek FROM obrazky ORDER BY nahled ASC";

            // Vytvoření připojení.
            using (_prikaz = new MySqlCommand(select, _pripojeni))
            {
                // Načítání záznamů z databáze.
                using (_dataReader = _prikaz.ExecuteReader())
                {
                    // Vyprázdnění seznamu.
                    if (Obrazky.Count > 0)
                        Obrazky.Clear();

                    // Načtení záznamů.
                    while (_dataReader.Read())
                        // Přidání aktuálního záznamu do seznamu.
                        Obrazky.Add(new Obrazek(Convert.ToInt32(_dataReader["id"]), Convert.ToInt32(_dataReader["id_spotu"]),
                            _dataReader["nahled"].ToString(), _dataReader["obrazek"].ToString(), "veřejný", -1));
                }
            }
        }

        /// <summary>
        /// Naplnění seznamu hodnocení.
        /// </summary>
        private void HodnoceniDoListu()
        {
            // Příkaz pro přidání spotů.
            string select = "SELECT id, id_spotu, hodnoceni, id_uzivatele, zverejneni " +
                "FROM hodnoceni";

            // Vytvoření připojení.
            using (_prikaz = new MySqlCommand(select, _pripojeni))
            {
                // Načítání záznamů z databáze.
                using (_dataReader = _prikaz.ExecuteReader())
                {
                    // Vyprázdnění seznamu.
                    if (Hodnoceni.Count > 0)
                        Hodnoceni.Clear();

                    // Načtení záznamů.
                    while (_dataReader.Read())
                        // Přidání aktuálního záznamu do seznamu.
                        Hodnoceni.Add(new Hodnoceni(Convert.ToInt32(_dataReader["id"]), Convert.ToInt32(_dataReader["id_spotu"]),
                            Convert.ToInt32(_dataReader["hodnoceni"]), Convert.ToInt32(_dataReader["id_uzivatele"]),
                            _dataReader["zverejneni"].ToString(), 1, 1));
                }
            }
        }

        /// <summary>
        /// Naplnění seznamu oblíbených.
        /// </summary>
        private void OblibeneDoListu()
        {
            // Příkaz.
            string select = "SELECT id, id_spotu, id_uzivatele, zverejneni FROM oblibene";

            // Vytvoření připojení.
            using (_prikaz = new MySqlCommand(select, _pripojeni))
            {
                // Načítání záznamů z databáze.
                using (_dataReader = _prikaz.ExecuteReader())
                {
                    // Vyprázdnění seznamu.
                    if (Oblibene.Count > 0)
                        Oblibene.Clear();

                    // Načtení záznamů.
                    while (_dataReader.Read())
                        // Přidání aktuálního záznamu do seznamu.
                        Oblibene.Add(new Oblibene(Convert.ToInt32(_dataReader["id"]), Convert.ToInt32(_dataReader["id_spotu"]),
                            Convert.ToInt32(_dataReader["id_uzivatele"]), _dataReader["zverejneni"].ToString(), 1, 1));
                }
            }
        }

        /// <summary>
        /// Naplnění seznamu uživatelů.
        /// </summary>
        private void UzivateleDoListu()
        {
            // Příkaz.
            string select = "SELECT id, url, uzivatel, email, heslo, obrazek, datum, aktivace, stav FROM uzivatele";

            // Vytvoření připojení.
            using (_prikaz = new MySqlCommand(select, _pripojeni))
            {
                // Načítání záznamů z databáze.
                using (_dataReader = _prikaz.ExecuteReader())
                {
                    // Vyprázdnění seznamu.
                    if (Uzivatele.Count > 0)
                        Uzivatele.Clear();

                    // Načtení záznamů.
                    while (_dataReader.Read())
                        // Přidání aktuálního záznamu do seznamu.
                        Uzivatele.Add(new Uzivatel(Convert.ToInt32(_dataReader["id"]), _dataReader["url"].ToString(),
                            _dataReader["uzivatel"].ToString(), _dataReader["email"].ToString(), _dataReader["heslo"].ToString(),
                            _dataReader["obrazek"].ToString(), _dataReader["datum"].ToString(), _dataReader["aktivace"].ToString(),
                            Convert.ToInt32(_dataReader["stav"]), 1, 1));
                }
            }
        }

        /// <summary>
        /// Načtení seznamu spotů.
        /// </summary>
        public void NacteniSpotu()
        {
            // Pokud je spojeni otevrene - Pokud je spojeni zavrene.
            if (_pripojeni.State == ConnectionState.Open)
                SpotyDoListu();
            else
            {
                // Vytvoření připojení a následné otevření.
                using (_pripojeni)
                {
                    // Open on a connection that is already open throws, hence the State check
                    // above. This branch opens the connection for this one list, and the using
                    // block closes it again when the list is filled.
                    _pripojeni.Open();

                    SpotyDoListu();
                }
            }
        }

        /// <summary>
        /// Načtení seznamu obrázků.
        /// </summary>
        public void NacteniObrazku()
        {
            // Pokud je spojeni otevrene - Pokud je spojeni zavrene.
            if (_pripojeni.State == ConnectionState.Open)
                ObrazkyDoListu();
            else
            {
                // Vytvoření připojení a následné otevření.
                using (_pripojeni)
                {
                    _pripojeni.Open();

                    ObrazkyDoListu();
                }
            }
        }

        /// <summary>
        /// Načtení seznamu hodnocení.
        /// </summary>
        public void NacteniHodnoceni()
        {
            // Pokud je spojeni otevrene - Pokud je spojeni zavrene.
            if (_pripojeni.State == ConnectionState.Open)
                HodnoceniDoListu();
            else
            {
                // Vytvoření připojení a následné otevření.
                using (_pripojeni)
                {
                    _pripojeni.Open();

                    HodnoceniDoListu();
                }
            }
        }

        /// <summary>
        /// Načtení seznamu oblíbených.
        /// </summary>
        public void NacteniOblibene()
        {
            // Pokud je spojeni otevrene - Pokud je spojeni zavrene.
            if (_pripojeni.State == ConnectionState.Open)
                OblibeneDoListu();
            else
            {
                // Vytvoření připojení a následné otevření.
                using (_pripojeni)
                {
                    _pripojeni.Open();

                    OblibeneDoListu();
                }
            }
        }

        /// <summary>
        /// Načtení seznamu uživatelů.
        /// </summary>
        public void NacteniUzivatelu()
        {
            // Pokud je spojeni otevrene - Pokud je spojeni zavrene.
            if (_pripojeni.State == ConnectionState.Open)
                UzivateleDoListu();
            else
            {
                // Vytvoření připojení a následné otevření.
                using (_pripojeni)
                {
                    _pripojeni.Open();

                    UzivateleDoListu();
                }
            }
        }

        /// <summary>
        /// Synchronizace dat mezi SQL Server Compact a MySql.
        /// </summary>
        /// <param name="sqlCe">Aktuální záznamy v SQL Server Compact.</param>
        public void SynchronizaceDat(SqlCeDatabaze sqlCe)
        {
            // Vytvoření připojení a následné otevření.
            using (_pripojeni)
            {
                // The connection is opened once for all five steps. Each step's closing reload
                // finds it open and reads in place, so it is not opened twice or disposed
                // mid-sync. The rating and favourite steps read SqlCeDatabaze.Spoty after the spot
                // step has passed its changes to sqlCe.
                _pripojeni.Open();

                // Synchronizace spotů.
                SqlCeUpdateSpoty(sqlCe);

                // Synchronizace obrázků.
                SqlCeUpdateObrazky(sqlCe);

                // Synchronizace hodnocení.
                SqlCeToMySqlHodnoceni(sqlCe);

                // Synchronizace oblíbených.
                SqlCeToMySqlOblibene(sqlCe);

                // Synchronizace uživatelů.
                SqlCeToMySqlUzivatele(sqlCe);
            }
        }

        /// <summary>
        /// Aktualizace spotů na webové stránce.
        /// </summary>
        /// <param name="sqlCe">Aktuální hodnocení v SQL Server Compact.</param>
        private void SqlCeUpdateSpoty(SqlCeDatabaze sqlCe)
        {
            // pridavani records that at least one local record was handled, which triggers a
            // reload of the MySQL list at the end. pridavaniZaznamov is reset for each record and
            // tells whether one of the branches took it.
            bool pridavani = false;
            bool pridavaniZaznamov = false;
            int idTemp = -1;

            // A local spot counts as unchanged when some MySQL spot matches it on every listed
            // text field. ID, Url and publication date are not compared, so a change in only those
            // fields does not select the spot here.
            List<Spot> spoty = SqlCeDatabaze.Spoty.Where(x => !Spoty.Any(x1 => x1.Nazev == x.Nazev &&
                x1.Popis == x.Popis && x1.Praha == x.Praha && x1.Adresa == x.Adresa &&
                x1.Metro == x.Metro && x1.Bus == x.Bus && x1.Tramvaj == x.Tramvaj &&
                x1.Mapa == x.Mapa && x1.Streetview == x.Streetview && x1.Panorama == x.Panorama &&
                x1.Velikost == x.Velikost && x1.Obtiznost == x.Obtiznost && x1.Povrch == x.Povrch &&
                x1.Typ == x.Typ)).ToList();

            foreach (Spot spot in spoty)
            {
                pridavani = true;
                // There are four outcomes per record. A local private spot that shares its ID with
                // a MySQL spot gets a new id and is rewritten locally. A local public spot whose
                // MySQL spot of the same ID differs is overwritten with the MySQL values. A local
                // public spot with no MySQL spot of that ID is deleted locally. A private spot
                // with no MySQL spot of that ID falls through all three and stays as it is.
                pridavaniZaznamov = false;

                // Pokud hodnocení existuje a spot je soukromý.
                foreach (Spot vybranySpot in Spoty.Where(s => s.ID == spot.ID))
                    if (spot.TypSpotu == "soukromý")
                    {
                        // Only the id read back survives this branch. The inserted row is found
                        // again by name, description, address and map, then deleted by that id.
                        // MySQL ends as it was, and idTemp, the id of the last matching row read,
                        // goes to the local copy unless the next local id is higher.
                        pridavaniZaznamov = true;

                        // Přidání záznamu do tabulky spoty.
                        // Příkaz pro přidání spotů.
                        using (_prikaz = new MySqlCommand("INSERT INTO spoty(url, nazev, popis, praha, adresa, metro, bus, " +
                            "tramvaj, mapa, streetview, panorama, velikost, povrch, obtiznost, typ_treninku, zverejneni) VALUES" +
                            "(@url, @nazev, @popis, @praha, @adresa, @metro, @bus, @tramvaj, @mapa, @streetview, @panorama, " +
                            "@velikost, @povrch, @obtiznost, @typTreninku, @zverejneni)", _pripojeni))
                        {
                            // Parametry.
                            _prikaz.Parameters.AddWithValue("@url", spot.Url);
                            _prikaz.Parameters.AddWithValue("@nazev", spot.Nazev);
                            _prikaz.Parameters.AddWithValue("@popis", spot.Popis);
                            _prikaz.Parameters.AddWithValue("@praha", spot.Praha);
                            _prikaz.Parameters.AddWithValue("@adresa", spot.Adresa);
                            _prikaz.Parameters.AddWithValue("@metro", spot.Metro);
                            _prikaz.Parameters.AddWithValue("@bus", spot.Bus);
                            _prikaz.Parameters.AddWithValue("@tramvaj", spot.Tramvaj);
                            _prikaz.Parameters.AddWithValue("@mapa", spot.Mapa);
                            _prikaz.Parameters.AddWithValue("@streetview", spot.Streetview);
                            _prikaz.Parameters.AddWithValue("@panorama", spot.Panorama);
                            _prikaz.Parameters.AddWithValue("@velikost", spot.Velikost);
                            _prikaz.Parameters.AddWithValue("@povrch", spot.Povrch);
                            _prikaz.Parameters.AddWithValue("@obtiznost", spot.Obtiznost);
                            _prikaz.Parameters.AddWithValue("@typTreninku", spot.Typ);
                            _prikaz.Parameters.AddWithValue("@zverejneni", DateTime.Parse(spot.Zverejneni));

                            // Vložení záznamů a uzavření spojení.
                            _prikaz.ExecuteNonQuery();
                        }

                        // Vyhledání ID spotu.
                        using (_prikaz = new MySqlCommand("SELECT id FROM spoty WHERE nazev = @nazev AND popis = @popis AND adresa = @adresa " +
                            "AND mapa = @mapa", _pripojeni))
                        {
                            // The spot is found again by name, description, address and map only.
                            // The delete below removes only the row of the id read.
                            _prikaz.Parameters.AddWithValue("@nazev", spot.Nazev);
                            _prikaz.Parameters.AddWithValue("@popis", spot.Popis);
                            _prikaz.Parameters.AddWithValue("@adresa", spot.Adresa);
                            _prikaz.Parameters.AddWithValue("@mapa", spot.Mapa);

                            // Načtení dat z databáze.
                            using (_dataReader = _prikaz.ExecuteReader())
                            {
                                // Načítání záznamů z databáze.
                                while (_dataReader.Read())
                                    // Získání ID aktuálního záznamu.
                                    idTemp = Convert.ToInt32(_dataReader["id"]);
                            }
                        }

                        // Odebrání záznamu do tabulky spoty.
                        // Příkaz pro odebrání záznamu.
                        using (_prikaz = new MySqlCommand("DELETE FROM spoty WHERE id = @id", _pripojeni))
                        {
                            // Parametry.
                            _prikaz.Parameters.AddWithValue("@id", idTemp);

                            // Ukončení spojení.
                            _prikaz.ExecuteNonQuery();
                        }

                        // As in VytvoreniSpotu, the higher of idTemp and the next local id is kept.
                        idTemp = Math.Max(idTemp, sqlCe.ZiskaniId("spoty"));

                        // DateTime.Parse reads Zverejneni in the current culture. It throws
                        // FormatException when the text is not a date, which ends the whole
                        // synchronisation at this point.
                        sqlCe.UpdateSpoty(idTemp, spot.Url, spot.Nazev, spot.Popis, spot.Praha, spot.Adresa, spot.Metro, spot.Bus,
                            spot.Tramvaj, spot.Mapa, spot.Streetview, spot.Panorama, spot.Velikost, spot.Povrch, spot.Obtiznost,
                            spot.Typ, DateTime.Parse(spot.Zverejneni), spot.TypSpotu, spot.IdUzivatele, "NonID");
                    }

                    // Pokud je spot veřejný a dojde ke změnám.
                    else if (spot.TypSpotu == "veřejný" && (!(vybranySpot.Url == spot.Url && vybranySpot.Nazev == spot.Nazev && vybranySpot.Popis == spot.Popis &&
                        vybranySpot.Praha == spot.Praha && vybranySpot.Adresa == spot.Adresa && vybranySpot.Metro == spot.Metro && vybranySpot.Bus == spot.Bus &&
                        vybranySpot.Tramvaj == spot.Tramvaj && vybranySpot.Mapa == spot.Mapa && vybranySpot.Streetview == spot.Streetview && vybranySpot.Panorama == spot.Panorama &&
                        vybranySpot.Velikost == spot.Velikost && vybranySpot.Povrch == spot.Povrch && vybranySpot.Obtiznost == spot.Obtiznost && vybranySpot.Typ == spot.Typ) ||
                        vybranySpot.Zverejneni != spot.Zverejneni))
                    {
                        pridavaniZaznamov = true;
                        // MySQL wins for a public spot: the local copy is overwritten with the
                        // MySQL spot, and its user id is set to -1.
                        sqlCe.UpdateSpoty(vybranySpot.ID, vybranySpot.Url, vybranySpot.Nazev, vybranySpot.Popis, vybranySpot.Praha, vybranySpot.Adresa, vybranySpot.Metro, vybranySpot.Bus,
                            vybranySpot.Tramvaj, vybranySpot.Mapa, vybranySpot.Streetview, vybranySpot.Panorama, vybranySpot.Velikost, vybranySpot.Povrch, vybranySpot.Obtiznost,
                            vybranySpot.Typ, DateTime.Parse(vybranySpot.Zverejneni), vybranySpot.TypSpotu, -1, "ID");
                    }

                // Záznam bude smazán.
                if (!pridavaniZaznamov && spot.TypSpotu == "veřejný")
                    sqlCe.DeleteZaznam(spot.ID, "spoty");
            }

            // Pokud došlo k přidání.
            if (pridavani)
                NacteniSpotu();
        }

        /// <summary>
        /// Aktualizace obrázků na webové stránce.
        /// </summary>
        /// <param name="sqlCe">Aktuální hodnocení v SQL Server Compact.</param>
        private void SqlCeUpdateObrazky(SqlCeDatabaze sqlCe)
        {
            bool pridavani = false;
            bool pridavaniZaznamov = false;
            int idTemp = -1;

            // Pictures are matched on preview and full image path only. ID, spot ID and type are
            // ignored.
            List<Obrazek> obrazky = SqlCeDatabaze.Obrazky.Where(x => !Obrazky.Any(x1 => x1.Nahled == x.Nahled && x1.Fotka == x.Fotka)).ToList();

            foreach (Obrazek obrazek in obrazky)
            {
                pridavani = true;
                pridavaniZaznamov = false;

                // Pokud hodnocení existuje a spot je soukromý.
                foreach (Obrazek vybranyObrazek in Obrazky.Where(o => o.ID == obrazek.ID))
                    if (obrazek.TypObrazku == "soukromý")
                    {
                        // Pictures follow the same insert, look-up and delete sequence as spots.
                        // The row is found again by spot ID and preview path, and deleted by its id.
                        pridavaniZaznamov = true;

                        // Přidání záznamu do tabulky spoty.
                        // Příkaz pro přidání spotů.
                        using (_prikaz = new MySqlCommand("INSERT INTO obrazky(id_spotu, nahled, obrazek) VALUES" +
                            "(@idSpotu, @nahled, @obrazek)", _pripojeni))
                        {
                            // Parametry.
                            _prikaz.Parameters.AddWithValue("@idSpotu", obrazek.IdSpotu);
                            _prikaz.Parameters.AddWithValue("@nahled", obrazek.Nahled);
                            _prikaz.Parameters.AddWithValue("@obrazek", obrazek.Fotka);

                            // Vložení záznamů a uzavření spojení.
                            _prikaz.ExecuteNonQuery();
                        }

                        // Vyhledání ID spotu.
                        using (_prikaz = new MySqlCommand("SELECT id FROM obrazky WHERE id_spotu = @idSpotu AND nahled = @nahled", _pripojeni))
                        {
                            _prikaz.Parameters.AddWithValue("@idSpotu", obrazek.IdSpotu);
                            _prikaz.Parameters.AddWithValue("@nahled", obrazek.Nahled);

                            // Načtení dat z databáze.
                            using (_dataReader = _prikaz.ExecuteReader())
                            {
                                // Načítání záznamů z databáze.
                                while (_dataReader.Read())
                                    // Získání ID aktuálního záznamu.
                                    idTemp = Convert.ToInt32(_dataReader["id"]);
                            }
                        }

                        // Odebrání záznamu do tabulky spoty.
                        // Příkaz pro odebrání záznamu.
                        using (_prikaz = new MySqlCommand("DELETE FROM obrazky WHERE id = @id", _pripojeni))
                        {
                            // Parametry.
                            _prikaz.Parameters.AddWithValue("@id", idTemp);

                            // Ukončení spojení.
                            _prikaz.ExecuteNonQuery();
                        }

                        // The local picture is rewritten under the higher of the id that MySQL
                        // assigned and the next local id.
                        idTemp = Math.Max(idTemp, sqlCe.ZiskaniId("obrazky"));
                        sqlCe.UpdateObrazky(idTemp, obrazek.IdSpotu, obrazek.Nahled, obrazek.Fotka, obrazek.TypObrazku, obrazek.IdUzivatele);
                    }

                    // Pokud je obrázek veřejný a dojde ke změnám.
                    else if (obrazek.TypObrazku == "veřejný" && (!(vybranyObrazek.IdSpotu == obrazek.IdSpotu && vybranyObrazek.Nahled == obrazek.Nahled) ||
                        vybranyObrazek.Fotka != obrazek.Fotka))
                    {
                        pridavaniZaznamov = true;
                        // MySQL wins for a public picture whose spot, preview or image differs:
                        // the local copy takes the MySQL values and user id -1.
                        sqlCe.DeleteZaznam(vybranyObrazek.ID, "obrazky");
                        sqlCe.UpdateObrazky(vybranyObrazek.ID, vybranyObrazek.IdSpotu, vybranyObrazek.Nahled, vybranyObrazek.Fotka, vybranyObrazek.TypObrazku, -1);
                    }

                // Záznam bude smazán.
                if (!pridavaniZaznamov && obrazek.TypObrazku == "veřejný")
                    sqlCe.DeleteZaznam(obrazek.ID, "obrazky");
            }

            // Pokud došlo k přidání.
            if (pridavani)
                NacteniObrazku();
        }

        /// <summary>
        /// Aktualizace hodnocení z SQL Server Compact.
        /// </summary>
        /// <param name="sqlCe">Aktuální hodnocení v SQL Server Compact.</param>
        private void SqlCeToMySqlHodnoceni(SqlCeDatabaze sqlCe)
        {
            int idTemp = 0;
            bool pridavani = false;
            bool pridavaniZaznamov = false;

            // The list is the union of three sets from the local copy. The first holds ratings
            // with no MySQL rating of the same spot, user and value, on a local public spot. The
            // second holds ratings that do have such a match and carry the flags SqlCe 1 and MySql
            // 0. The third holds every rating on a local private spot. A record that falls into
            // more than one set is handled only once.
            List<Hodnoceni> zaznamy = SqlCeDatabaze.Hodnoceni.Where(x => !Hodnoceni.Any(x1 => x1.IdSpotu == x.IdSpotu &&
                x1.IdUzivatele == x.IdUzivatele && x1.HodnoceniSpotu == x.HodnoceniSpotu) && SqlCeDatabaze.Spoty.Any(x2 => x2.TypSpotu == "veřejný" &&
                x2.ID == x.IdSpotu))
                .Union(SqlCeDatabaze.Hodnoceni.Where(x => Hodnoceni.Any(x1 => x1.IdSpotu == x.IdSpotu && x1.IdUzivatele == x.IdUzivatele &&
                x1.HodnoceniSpotu == x.HodnoceniSpotu && x.SqlCe == 1 && x.MySql == 0))
                .Union(SqlCeDatabaze.Hodnoceni.Where(x => SqlCeDatabaze.Spoty.Any(x1 => x1.ID == x.IdSpotu &&
                x1.TypSpotu == "soukromý")))).ToList();

            foreach (Hodnoceni zaznam in zaznamy)
            {
                pridavani = true;
                pridavaniZaznamov = false;

                // Pokud hodnocení existuje a spot je veřejný.
                foreach (Hodnoceni vybrany in Hodnoceni.Where(h => h.ID == zaznam.ID))
                    if ((vybrany.IdSpotu != zaznam.IdSpotu || vybrany.HodnoceniSpotu != zaznam.HodnoceniSpotu || vybrany.IdUzivatele != zaznam.IdUzivatele ||
                        vybrany.Zverejneni != zaznam.Zverejneni) && (vybrany.IdSpotu == zaznam.IdSpotu || vybrany.IdUzivatele == zaznam.IdUzivatele) &&
                        (vybrany.IdSpotu == zaznam.IdSpotu || vybrany.IdUzivatele != zaznam.IdUzivatele) && (vybrany.IdSpotu != zaznam.IdSpotu || vybrany.IdUzivatele == zaznam.IdUzivatele))
                    {
                        // The three clauses after the first reduce to "same spot and same user".
                        // If either id differs, one of the clauses is false. So this branch fires
                        // only when MySQL holds a rating with this ID, spot and user but a
                        // different value or date. The local copy then takes the MySQL value and
                        // date and keeps its own two flags.
                        pridavaniZaznamov = true;
                        sqlCe.UpdateHodnoceni(vybrany.ID, vybrany.IdSpotu, vybrany.HodnoceniSpotu, vybrany.IdUzivatele, DateTime.Parse(vybrany.Zverejneni), zaznam.SqlCe, zaznam.MySql);
                    }

                // Pokud hodnocení neexistuje.
                foreach (Hodnoceni vybrany in Hodnoceni.Where(h => h.IdSpotu == zaznam.IdSpotu && h.IdUzivatele == zaznam.IdUzivatele && h.ID != zaznam.ID))
                {
                    // MySQL already has a rating for this spot and user under another ID. The
                    // local duplicate is therefore deleted rather than uploaded. The break stops
                    // after the first hit, so the deletion happens once.
                    pridavaniZaznamov = true;
                    sqlCe.DeleteZaznam(zaznam.ID, "hodnoceni");

                    break;
                }

                if (!pridavaniZaznamov)
                {
                    // A record that is uploaded ends with both flags at 1 (see the last update
                    // below). A record that reaches this point with both flags at 1 is deleted
                    // locally instead of being uploaded again.
                    if (zaznam.SqlCe == 1 && zaznam.MySql == 1)
                    {
                        sqlCe.DeleteZaznam(zaznam.ID, "hodnoceni");

                        continue;
                    }

                    // Vložení záznamu.
                    using (_prikaz = new MySqlCommand("INSERT INTO hodnoceni(id_spotu, hodnoceni, id_uzivatele, zverejneni) " +
                        "VALUES(@idSpotu, @hodnoceni, @idUzivatele, @zverejneni)", _pripojeni))
                    {
                        // Parametry.
                        _prikaz.Parameters.AddWithValue("@idSpotu", zaznam.IdSpotu);
                        // The insert leaves out the id, so MySQL assigns one.
                        _prikaz.Parameters.AddWithValue("@hodnoceni", zaznam.HodnoceniSpotu);
                        _prikaz.Parameters.AddWithValue("@idUzivatele", zaznam.IdUzivatele);
                        _prikaz.Parameters.AddWithValue("@zverejneni", DateTime.Parse(zaznam.Zverejneni));

                        // Vložení záznamů a uzavření spojení.
                        _prikaz.ExecuteNonQuery();
                    }
                    // Vyhledání vloženého ID.
                    using (_prikaz = new MySqlCommand("SELECT id FROM hodnoceni WHERE id_spotu = @idSpotu AND hodnoceni = @hodnoceni " +
                        "AND id_uzivatele = @idUzivatele AND zverejneni = @zverejneni", _pripojeni))
                    {
                        // The new row is found again by all four inserted values. If several rows
                        // match, the last one read wins.
                        _prikaz.Parameters.AddWithValue("@idSpotu", zaznam.IdSpotu);
                        _prikaz.Parameters.AddWithValue("@hodnoceni", zaznam.HodnoceniSpotu);
                        _prikaz.Parameters.AddWithValue("@idUzivatele", zaznam.IdUzivatele);
                        _prikaz.Parameters.AddWithValue("@zverejneni", DateTime.Parse(zaznam.Zverejneni));

                        // Načtení dat z databáze.
                        using (_dataReader = _prikaz.ExecuteReader())
                        {
                            // Načítání záznamů z databáze.
                            while (_dataReader.Read())
                                // Získání ID aktuálního záznamu.
                                idTemp = Convert.ToInt32(_dataReader["id"]);
                        }
                    }

                    // ID vloženého záznamu z SQL Server Compact a MySqlu.
                    int zaznamId = sqlCe.ZiskaniId("hodnoceni");

                    // Pokud se ID vlozeneho zaznamu nerovna ID vlozeneho zaznamu ve SQL Server Compact.
                    if (zaznamId > idTemp)
                        // Příkaz pro aktualizaci záznamu.
                        using (_prikaz = new MySqlCommand("UPDATE hodnoceni SET id = @id WHERE id_uzivatele = @idUzivatele && id_spotu = @idSpotu", _pripojeni))
                        {
                            // Parametry.
                            _prikaz.Parameters.AddWithValue("@id", zaznamId);
                            // The renumbering UPDATE matches on user and spot, not on the id just
                            // read back, so every MySQL rating of that pair receives the new id.
                            _prikaz.Parameters.AddWithValue("@idSpotu", zaznam.IdSpotu);
                            _prikaz.Parameters.AddWithValue("@idUzivatele", zaznam.IdUzivatele);

                            // Ukončení spojení.
                            _prikaz.ExecuteNonQuery();
                        }

                    // The higher of the two ids wins on both sides. Example: MySQL assigns 40 and
                    // ZiskaniId returns 42, so the MySQL row is renumbered to 42 and the local
                    // copy is stored as 42. With 45 from MySQL and 42 locally, nothing is
                    // renumbered and the local copy becomes 45.
                    idTemp = (idTemp >= zaznamId) ? idTemp : zaznamId;

                    // The local copy is rewritten under the agreed id with both flags set to 1.
                    sqlCe.UpdateHodnoceni(idTemp, zaznam.IdSpotu, zaznam.HodnoceniSpotu, zaznam.IdUzivatele, DateTime.Parse(zaznam.Zverejneni), 1, 1);
                }
            }

            // Pokud došlo k přidání.
            if (pridavani)
                NacteniHodnoceni();
        }

        /// <summary>
        /// Aktualizace oblíbených z databáze SQL Server Compact.
        /// </summary>
        /// <param name="sqlCe">Aktuálni databáze SQL Server Compact.</param>
        private void SqlCeToMySqlOblibene(SqlCeDatabaze sqlCe)
        {
            int idTemp = 0;
            bool pridavani = false;
            bool pridavaniZaznamov = false;

            // The list is the union of three sets from the local copy. The first holds favourites
            // with no MySQL favourite for the same spot and user, on a local public spot. The
            // second holds favourites that have such a match and carry the flags (1, 0). The third
            // holds favourites with a match and the flags (0, 1), which the branch below removes
            // from both databases.
            List<Oblibene> zaznamy = SqlCeDatabaze.Oblibene.Where(x => !Oblibene.Any(x1 => x1.IdSpotu == x.IdSpotu &&
                x1.IdUzivatele == x.IdUzivatele) && SqlCeDatabaze.Spoty.Any(x2 => x2.TypSpotu == "veřejný" && x2.ID == x.IdSpotu))
                .Union(SqlCeDatabaze.Oblibene.Where(x => Oblibene.Any(x1 => x1.IdSpotu == x.IdSpotu && x1.IdUzivatele == x.IdUzivatele && x.SqlCe == 1 && x.MySql == 0)))
                .Union(SqlCeDatabaze.Oblibene.Where(x => Oblibene.Any(x1 => x1.IdSpotu == x.IdSpotu && x1.IdUzivatele == x.IdUzivatele && x.SqlCe == 0 && x.MySql == 1))).ToList();

            foreach (Oblibene zaznam in zaznamy)
            {
                pridavani = true;
                pridavaniZaznamov = false;

                // Pokud oblibene existuje.
                foreach (Oblibene vybrany in Oblibene.Where(o => o.ID == zaznam.ID))
                    if ((vybrany.IdSpotu != zaznam.IdSpotu || vybrany.IdUzivatele != zaznam.IdUzivatele || vybrany.Zverejneni != zaznam.Zverejneni) &&
                        (vybrany.IdSpotu == zaznam.IdSpotu || vybrany.IdUzivatele == zaznam.IdUzivatele) && (vybrany.IdSpotu == zaznam.IdSpotu || vybrany.IdUzivatele != zaznam.IdUzivatele) &&
                        (vybrany.IdSpotu != zaznam.IdSpotu || vybrany.IdUzivatele == zaznam.IdUzivatele))
                    {
                        // This reduces the same way as for ratings: the branch needs the same ID,
                        // spot and user. That leaves a different publication date as the only
                        // change it reacts to. The local copy then takes the MySQL date and keeps
                        // its own flags.
                        pridavaniZaznamov = true;
                        sqlCe.UpdateOblibene(vybrany.ID, vybrany.IdSpotu, vybrany.IdUzivatele, DateTime.Parse(vybrany.Zverejneni), zaznam.SqlCe, zaznam.MySql);
                    }

                // Pokud oblibene neexistuje.
                foreach (Oblibene vybrany in Oblibene.Where(o => o.IdSpotu == zaznam.IdSpotu && o.IdUzivatele == zaznam.IdUzivatele && o.ID != zaznam.ID))
                {
                    // MySQL already has a favourite for this spot and user under another ID, so
                    // the local record is dropped and not uploaded.
                    pridavaniZaznamov = true;

                    sqlCe.DeleteZaznam(zaznam.ID, "oblibene");

                    break;
                }

                if (!pridavaniZaznamov)
                {
                    if (zaznam.SqlCe == 1 && zaznam.MySql == 1)
                    {
                        sqlCe.DeleteZaznam(zaznam.ID, "oblibene");

                        continue;
                    }
                    // Pokud oblíbené bylo smazáno.
                    else if (zaznam.SqlCe == 0 && zaznam.MySql == 1)
                    {
                        // With the flags 0 and 1, the local record is deleted, and so is every
                        // MySQL favourite for the same spot and user.
                        sqlCe.DeleteZaznam(zaznam.ID, "oblibene");

                        // Příkaz pro smazání z databáze.
                        using (_prikaz = new MySqlCommand("DELETE FROM oblibene WHERE id_spotu = @idSpotu AND " +
                            "id_uzivatele = @idUzivatele", _pripojeni))
                        {
                            // Parametry.
                            _prikaz.Parameters.AddWithValue("@idSpotu", zaznam.IdSpotu);
                            _prikaz.Parameters.AddWithValue("@idUzivatele", zaznam.IdUzivatele);

                            // Vložení záznamů a uzavření spojení.
                            _prikaz.ExecuteNonQuery();
                        }

                        // This skips the upload below for a record that was just removed.
                        continue;
                    }

                    // Vložení záznamu.
                    using (_prikaz = new MySqlCommand("INSERT INTO oblibene(id_spotu, id_uzivatele, zverejneni) " +
                        "VALUES(@idSpotu, @idUzivatele, @zverejneni)", _pripojeni))
                    {
                        // Parametry.
                        _prikaz.Parameters.AddWithValue("@idSpotu", zaznam.IdSpotu);
                        _prikaz.Parameters.AddWithValue("@idUzivatele", zaznam.IdUzivatele);
                        _prikaz.Parameters.AddWithValue("@zverejneni", DateTime.Parse(zaznam.Zverejneni));

                        // Vložení záznamů a uzavření spojení.
                        _prikaz.ExecuteNonQuery();
                    }

                    // Vyhledání vloženého ID.
                    using (_prikaz = new MySqlCommand("SELECT id FROM oblibene WHERE id_spotu = @idSpotu AND id_uzivatele = @idUzivatele " +
                        "AND zverejneni = @zverejneni", _pripojeni))
                    {
                        _prikaz.Parameters.AddWithValue("@idSpotu", zaznam.IdSpotu);
                        _prikaz.Parameters.AddWithValue("@idUzivatele", zaznam.IdUzivatele);
                        _prikaz.Parameters.AddWithValue("@zverejneni", DateTime.Parse(zaznam.Zverejneni));

                        // Načtení dat z databáze.
                        using (_dataReader = _prikaz.ExecuteReader())
                        {
                            // Načítání záznamů z databáze.
                            while (_dataReader.Read())
                                // Získání ID aktuálního záznamu.
                                idTemp = Convert.ToInt32(_dataReader["id"]);
                        }
                    }

                    // ID vloženého záznamu z SQL Server Compact a MySqlu.
                    int zaznamId = sqlCe.ZiskaniId("oblibene");

                    // Pokud se ID vlozeneho zaznamu nerovna ID vlozeneho zaznamu ve SQL Server Compact.
                    if (zaznamId > idTemp)
                        // Příkaz pro aktualizaci záznamu.
                        using (_prikaz = new MySqlCommand("UPDATE oblibene SET id = @id WHERE id_uzivatele = @idUzivatele && id_spotu = @idSpotu", _pripojeni))
                        {
                            // Parametry.
                            _prikaz.Parameters.AddWithValue("@id", zaznamId);
                            // As with ratings, the renumbering matches on spot and user rather
                            // than on the id read back.
                            _prikaz.Parameters.AddWithValue("@idSpotu", zaznam.IdSpotu);
                            _prikaz.Parameters.AddWithValue("@idUzivatele", zaznam.IdUzivatele);

                            // Ukončení spojení.
                            _prikaz.ExecuteNonQuery();
                        }

                    // The higher id wins here too. If MySQL assigns 7 and the local copy reports
                    // 9, the MySQL row becomes 9 and the local copy is stored as 9.
                    idTemp = (idTemp >= zaznamId) ? idTemp : zaznamId;
                    // The local copy is rewritten under the agreed id with both flags set to 1.
                    sqlCe.UpdateOblibene(idTemp, zaznam.IdSpotu, zaznam.IdUzivatele, DateTime.Parse(zaznam.Zverejneni), 1, 1);
                }
            }

            // Pokud došlo k přidání.
            if (pridavani)
                NacteniOblibene();
        }

        /// <summary>
        /// Aktualizace uživatelů z databáze SQL Server Compact.
        /// </summary>
        /// <param name="sqlCe">Aktuálni databáze SQL Server Compact.</param>
        private void SqlCeToMySqlUzivatele(SqlCeDatabaze sqlCe)
        {
            int idTemp = 0;
            bool pridavani = false;
            bool pridavaniZaznamov = false;

            // The list takes local users that differ from every MySQL user in name, email,
            // password hash, picture or state. It adds local users whose ID exists in MySQL under
            // another username. Url, Datum and Aktivace play no part in this selection.
            List<Uzivatel> zaznamy = SqlCeDatabaze.Uzivatele.Where(x => !Uzivatele.Any(x1 => x1.UzivatelskeJmeno == x.UzivatelskeJmeno &&
                x1.Email == x.Email && x1.Heslo == x.Heslo && x1.Obrazek == x.Obrazek &&
                x1.Stav == x.Stav))
                .Union(SqlCeDatabaze.Uzivatele.Where(x => Uzivatele.Any(x1 => x1.ID == x.ID && x1.UzivatelskeJmeno != x.UzivatelskeJmeno))).ToList();

            foreach (Uzivatel zaznam in zaznamy)
            {
                pridavani = true;
                pridavaniZaznamov = false;

                // Pokud uzivatel existuje.
                foreach (Uzivatel vybrany in Uzivatele.Where(u => u.ID == zaznam.ID))
                    if ((vybrany.Url != zaznam.Url || vybrany.UzivatelskeJmeno != zaznam.UzivatelskeJmeno || vybrany.Email != zaznam.Email || vybrany.Heslo != zaznam.Heslo ||
                        vybrany.Obrazek != zaznam.Obrazek || vybrany.Datum != zaznam.Datum || vybrany.Aktivace != zaznam.Aktivace || vybrany.Stav != zaznam.Stav) &&
                        vybrany.UzivatelskeJmeno == zaznam.UzivatelskeJmeno)
                    {
                        pridavaniZaznamov = true;
                        // For the same ID and username, MySQL wins: every other field is copied
                        // into the local copy, and the local flags are kept.
                        sqlCe.DeleteZaznam(vybrany.ID, "uzivatele");
                        sqlCe.UpdateUzivatele(vybrany.ID, vybrany.Url, vybrany.UzivatelskeJmeno, vybrany.Email, vybrany.Heslo, vybrany.Obrazek, DateTime.Parse(vybrany.Datum),
                            vybrany.Aktivace, vybrany.Stav, zaznam.SqlCe, zaznam.MySql);
                    }

                // Pokud uživatel neexistuje.
                foreach (Uzivatel vybrany in Uzivatele.Where(u => u.UzivatelskeJmeno == zaznam.UzivatelskeJmeno && u.ID != zaznam.ID))
                {
                    // MySQL already has a user with this exact username under another ID, so the
                    // local record is deleted and not uploaded. The comparison is ordinal, so case
                    // matters.
                    pridavaniZaznamov = true;
                    sqlCe.DeleteZaznam(zaznam.ID, "uzivatele");

                    break;
                }

                if (!pridavaniZaznamov)
                {
                    if (zaznam.SqlCe == 1 && zaznam.MySql == 1)
                    {
                        sqlCe.DeleteZaznam(zaznam.ID, "uzivatele");

                        continue;
                    }
                    
                    // Vložení záznamu.
                    using (_prikaz = new MySqlCommand("INSERT INTO uzivatele(url, uzivatel, email, heslo, obrazek, datum, aktivace, " +
                        "stav) VALUES(@url, @uzivatel, @email, @heslo, @obrazek, @datum, @aktivace, @stav)", _pripojeni))
                    {
                        // Parametry.
                        _prikaz.Parameters.AddWithValue("@url", zaznam.Url);
                        _prikaz.Parameters.AddWithValue("@uzivatel", zaznam.UzivatelskeJmeno);
                        _prikaz.Parameters.AddWithValue("@email", zaznam.Email);
                        _prikaz.Parameters.AddWithValue("@heslo", zaznam.Heslo);
                        _prikaz.Parameters.AddWithValue("@obrazek", zaznam.Obrazek);
                        _prikaz.Parameters.AddWithValue("@datum", DateTime.Parse(zaznam.Datum));
                        _prikaz.Parameters.AddWithValue("@aktivace", zaznam.Aktivace);
                        _prikaz.Parameters.AddWithValue("@stav", zaznam.Stav);

                        // Vložení záznamů a uzavření spojení.
                        _prikaz.ExecuteNonQuery();
                    }

                    // Vyhledání vloženého ID.
                    using (_prikaz = new MySqlCommand("SELECT id FROM uzivatele WHERE uzivatel = @uzivatel AND " +
                        "email = @email AND heslo = @heslo AND datum = @datum", _pripojeni))
                    {
                        // The lookup also compares the stored password hash and Datum, not just
                        // name and email.
                        _prikaz.Parameters.AddWithValue("@uzivatel", zaznam.UzivatelskeJmeno);
                        _prikaz.Parameters.AddWithValue("@email", zaznam.Email);
                        _prikaz.Parameters.AddWithValue("@heslo", zaznam.Heslo);
                        _prikaz.Parameters.AddWithValue("@datum", DateTime.Parse(zaznam.Datum));

                        // Načtení dat z databáze.
                        using (_dataReader = _prikaz.ExecuteReader())
                        {
                            // Načítání záznamů z databáze.
                            while (_dataReader.Read())
                                // Získání ID aktuálního záznamu.
                                idTemp = Convert.ToInt32(_dataReader["id"]);
                        }
                    }

                    // ID vloženého záznamu z SQL Server Compact a MySqlu.
                    int zaznamId = sqlCe.ZiskaniId("uzivatele");

                    // Pokud se ID vlozeneho zaznamu nerovna ID vlozeneho zaznamu ve SQL Server Compact.
                    if (zaznamId > idTemp)
                        // Příkaz pro aktualizaci záznamu.
                        using (_prikaz = new MySqlCommand("UPDATE uzivatele SET id = @id WHERE uzivatel = @uzivatel", _pripojeni))
                        {
                            // Parametry.
                            _prikaz.Parameters.AddWithValue("@id", zaznamId);
                            // The renumbering matches on the username alone, so it renumbers
                            // whichever MySQL row carries that name.
                            _prikaz.Parameters.AddWithValue("@uzivatel", zaznam.UzivatelskeJmeno);

                            // Ukončení spojení.
                            _prikaz.ExecuteNonQuery();
                        }

                    // The higher id is kept on both sides. With 12 from MySQL and 15 locally, the
                    // MySQL user is renumbered to 15 and the local copy is stored as 15.
                    idTemp = (idTemp >= zaznamId) ? idTemp : zaznamId;

                    // Vložení záznamu.
                    sqlCe.UpdateUzivatele(idTemp, zaznam.Url, zaznam.UzivatelskeJmeno, zaznam.Email, zaznam.Heslo,
                        zaznam.Obrazek, DateTime.Parse(zaznam.Datum), zaznam.Aktivace, zaznam.Stav, 1, 1);
                }
            }

            // Pokud došlo k přidání.
            if (pridavani)
                NacteniUzivatelu();
        }

        /// <summary>
        /// Vytvoření nového spotu.
        /// </summary>
        /// <param name="sqlCe">Aktuální MySql.</param>
        /// <param name="url">URL spotu.</param>
        /// <param name="nazev">Název spotu.</param>
        /// <param name="popis">Popis spotu.</param>
        /// <param name="praha">Část Prahy.</param>
        /// <param name="adresa">Adresa spotu.</param>
        /// <param name="metro">Vzdálenost od metra.</param>
        /// <param name="bus">Vzdálenost od autobusu.</param>
        /// <param name="tramvaj">Vzdálenost od tramvaje.</param>
        /// <param name="mapa">Odkaz na mapu.</param>
        /// <param name="streetview">Odkaz na Google Streetview.</param>
        /// <param name="panorama">Odkaz na Panorama.</param>
        /// <param name="velikost">Velikost spotu.</param>
        /// <param name="povrch">Povrch spotu.</param>
        /// <param name="obtiznost">Obtížnost skoků.</param>
        /// <param name="typTreninku">Typ tréninku.</param>
        /// <param name="zverejneni">Aktuální datum.</param>
        /// <param name="typSpotu">Zpřístupnění spotu.</param>
        /// <param name="idUzivatele">ID uživatele vytvořenícho spotu.</param>
        /// <returns>ID spotu.</returns>
        public int VytvoreniSpotu(SqlCeDatabaze sqlCe, string url, string nazev, string popis, string praha,
            string adresa, string metro, string bus, string tramvaj, string mapa, string streetview, string panorama,
            string velikost, string povrch, string obtiznost, string typTreninku, DateTime zverejneni, string typSpotu, int idUzivatele)
        {
            // The id stays -1 if the lookup finds no row.
            int id = -1;

            // Otevření databáze.
            using (_pripojeni)
            {
                _pripojeni.Open();

                // Vložení záznamu do databáze.
                using (_prikaz = new MySqlCommand("INSERT INTO spoty(url, nazev, popis, praha, adresa, metro, bus, tramvaj, " +
                    "mapa, streetview, panorama, velikost, povrch, obtiznost, typ_treninku, zverejneni) VALUES" +
                    "(@url, @nazev, @popis, @praha, @adresa, @metro, @bus, @tramvaj, @mapa, @streetview, @panorama, @velikost, " +
                    "@povrch, @obtiznost, @typTreninku, @zverejneni)", _pripojeni))
                {
                    // Parametry.
                    _prikaz.Parameters.AddWithValue("@url", url);
                    _prikaz.Parameters.AddWithValue("@nazev", nazev);
                    _prikaz.Parameters.AddWithValue("@popis", popis);
                    _prikaz.Parameters.AddWithValue("@praha", praha);
                    _prikaz.Parameters.AddWithValue("@adresa", adresa);
                    _prikaz.Parameters.AddWithValue("@metro", metro);
                    _prikaz.Parameters.AddWithValue("@bus", bus);
                    _prikaz.Parameters.AddWithValue("@tramvaj", tramvaj);
                    _prikaz.Parameters.AddWithValue("@mapa", mapa);
                    _prikaz.Parameters.AddWithValue("@streetview", streetview);
                    _prikaz.Parameters.AddWithValue("@panorama", panorama);
                    _prikaz.Parameters.AddWithValue("@velikost", velikost);
                    _prikaz.Parameters.AddWithValue("@povrch", povrch);
                    _prikaz.Parameters.AddWithValue("@obtiznost", obtiznost);
                    _prikaz.Parameters.AddWithValue("@typTreninku", typTreninku);
                    _prikaz.Parameters.AddWithValue("@zverejneni", zverejneni);

                    // Vložení záznamů a uzavření spojení.
                    _prikaz.ExecuteNonQuery();
                }

                // Vyhledání ID spotu.
                using (_prikaz = new MySqlCommand("SELECT id FROM spoty WHERE nazev = @nazev AND popis = @popis AND adresa = @adresa " +
                    "AND mapa = @mapa", _pripojeni))
                {
                    // If several spots share name, description, address and map, the last id read
                    // is used. The delete below removes only that row.
                    _prikaz.Parameters.AddWithValue("@nazev", nazev);
                    _prikaz.Parameters.AddWithValue("@popis", popis);
                    _prikaz.Parameters.AddWithValue("@adresa", adresa);
                    _prikaz.Parameters.AddWithValue("@mapa", mapa);

                    // Načtení dat z databáze.
                    using (_dataReader = _prikaz.ExecuteReader())
                    {
                        // Načítání záznamů z databáze.
                        while (_dataReader.Read())
                            // Získání ID aktuálního záznamu.
                            id = Convert.ToInt32(_dataReader["id"]);
                    }
                }

                // Příkaz pro smazání z databáze.
                using (_prikaz = new MySqlCommand("DELETE FROM spoty WHERE id = @id", _pripojeni))
                {
                    // Parametry.
                    _prikaz.Parameters.AddWithValue("@id", id);

                    // Ukončení spojení.
                    _prikaz.ExecuteNonQuery();
                }

                // The MySQL row exists only between the insert and the delete, and it yields the
                // id that MySQL assigns. The spot itself is stored only in the local copy, under
                // the higher of that id and the next local id, so it never takes the id of a spot
                // created offline.
                id = Math.Max(id, sqlCe.ZiskaniId("spoty"));
                sqlCe.UpdateSpoty(id, url, nazev, popis, praha, adresa, metro, bus, tramvaj, mapa, streetview, panorama,
                    velikost, povrch, obtiznost, typTreninku, zverejneni, typSpotu, idUzivatele, "NonID");
            }

            return id;
        }

        /// <summary>
        /// Vytvoření nového náhledu.
        /// </summary>
        /// <param name="sqlCe">Aktuální MySql.</param>
        /// <param name="idSpotu">ID spotu.</param>
        /// <param name="nahled">Odkaz na náhled.</param>
        /// <param name="obrazek">Odkaz na obrázek.</param>
        /// <param name="typObrazku">Typ obrázku.</param>
        /// <param name="idUzivatele">ID uživatele.</param>
        public void VytvoreniObrazku(SqlCeDatabaze sqlCe, int idSpotu, string nahled, string obrazek, string typObrazku, int idUzivatele)
        {
            // The id stays -1 if the lookup finds no row.
            int id = -1;

            // Otevření databáze.
            using (_pripojeni)
            {
                _pripojeni.Open();

                // Vložení záznamu do databáze.
                using (_prikaz = new MySqlCommand("INSERT INTO obrazky(id_spotu, nahled, obrazek) VALUES(@idSpotu, " +
                    "@nahled, @obrazek)", _pripojeni))
                {
                    // Parametry.
                    _prikaz.Parameters.AddWithValue("@idSpotu", idSpotu);
                    _prikaz.Parameters.AddWithValue("@nahled", nahled);
                    _prikaz.Parameters.AddWithValue("@obrazek", obrazek);

                    // Vložení záznamů a uzavření spojení.
                    _prikaz.ExecuteNonQuery();
                }

                // Vyhledání ID spotu.
                using (_prikaz = new MySqlCommand("SELECT id FROM obrazky WHERE id_spotu = @idSpotu AND nahled = @nahled", _pripojeni))
                {
                    // The picture is found again by spot ID and preview path only.
                    _prikaz.Parameters.AddWithValue("@idSpotu", idSpotu);
                    _prikaz.Parameters.AddWithValue("@nahled", nahled);

                    // Načtení dat z databáze.
                    using (_dataReader = _prikaz.ExecuteReader())
                    {
                        // Načítání záznamů z databáze.
                        while (_dataReader.Read())
                            // Získání ID aktuálního záznamu.
                            id = Convert.ToInt32(_dataReader["id"]);
                    }
                }

                // Příkaz pro smazání z databáze.
                using (_prikaz = new MySqlCommand("DELETE FROM obrazky WHERE id = @id", _pripojeni))
                {
                    // Parametry.
                    _prikaz.Parameters.AddWithValue("@id", id);

                    // Ukončení spojení.
                    _prikaz.ExecuteNonQuery();
                }

                // As with spots, the picture is kept only in the local copy, under the higher of
                // the id that MySQL assigned and the next local id.
                id = Math.Max(id, sqlCe.ZiskaniId("obrazky"));
                sqlCe.UpdateObrazky(id, idSpotu, nahled, obrazek, typObrazku, idUzivatele);
            }
        }

        /// <summary>
        /// Přidání spotu do tabulky oblíbených.
        /// </summary>
        /// <param name="idSpotu">ID spotu.</param>
        /// <param name="idUzivatele">ID uživatele.</param>
        /// <returns>ID spotu v tabulce oblíbených.</returns>
        public int PridaniSpotuDoOblibenych(int idSpotu, int idUzivatele)
        {
            int id = 0;

            // Otevření databáze.
            using (_pripojeni)
            {
                _pripojeni.Open();

                // Vložení záznamu do databáze.
                using (_prikaz = new MySqlCommand("INSERT INTO oblibene(id_spotu, id_uzivatele, zverejneni) VALUES(@idSpotu, " +
                    "@idUzivatele, @zverejneni)", _pripojeni))
                {
                    // Parametry.
                    _prikaz.Parameters.AddWithValue("@idSpotu", idSpotu);
                    _prikaz.Parameters.AddWithValue("@idUzivatele", idUzivatele);
                    // DateTime.Now is the local time of the machine running the app.
                    _prikaz.Parameters.AddWithValue("@zverejneni", DateTime.Now);

                    // Vložení záznamů a uzavření spojení.
                    _prikaz.ExecuteNonQuery();
                }

                // Vyhledání ID spotu.
                using (_prikaz = new MySqlCommand("SELECT LAST_INSERT_ID() AS id", _pripojeni))
                {
                    // Načtení dat z databáze.
                    using (_dataReader = _prikaz.ExecuteReader())
                    {
                        // Načítání záznamů z databáze.
                        while (_dataReader.Read())
                            // Získání ID aktuálního záznamu.
                            id = Convert.ToInt32(_dataReader["id"]);
                    }
                }
            }

            // LAST_INSERT_ID is kept per connection, so this is the new row's id even when another
            // client inserts between the two commands.
            return id;
        }

        /// <summary>
        /// Odebrání spotu z tabulky oblíbených.
        /// </summary>
        /// <param name="idSpotu">ID spotu.</param>
        /// <param name="idUzivatele">ID uživatele.</param>
        public void OdebraniSpotuZOblibenych(int idSpotu, int idUzivatele)
        {
            // Otevření databáze.
            using (_pripojeni)
            {
                // Every row for this spot and user is deleted. If there is none, nothing changes
                // and no error is raised.
                _pripojeni.Open();

                // Příkaz pro smazání z databáze.
                using (_prikaz = new MySqlCommand("DELETE FROM oblibene WHERE id_spotu = @idSpotu AND " +
                    "id_uzivatele = @idUzivatele", _pripojeni))
                {
                    // Parametry.
                    _prikaz.Parameters.AddWithValue("@idSpotu", idSpotu);
                    _prikaz.Parameters.AddWithValue("@idUzivatele", idUzivatele);

                    // Ukončení spojení.
                    _prikaz.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Přidat nové hodnocení uživatele.
        /// </summary>
        /// <param name="idSpotu">ID daného spotu.</param>
        /// <param name="hodnoceni">Hodnota hodnocení.</param>
        /// <param name="idUzivatele">ID uživatele.</param>
        /// <returns>ID hodnocení daného spotu.</returns>
        public int OhodnotitSpot(int idSpotu, int hodnoceni, int idUzivatele)
        {
            int id = 0;

            // Otevření databáze.
            using (_pripojeni)
            {
                _pripojeni.Open();

                // Vložení záznamu do databáze.
                using (_prikaz = new MySqlCommand("INSERT INTO hodnoceni(id_spotu, hodnoceni, id_uzivatele, zverejneni) VALUES(@idSpotu," +
                    "@hodnoceni, @idUzivatele, @zverejneni)", _pripojeni))
                {
                    // Parametry.
                    _prikaz.Parameters.AddWithValue("@idSpotu", idSpotu);
                    // The value is stored as given; this method checks no range.
                    _prikaz.Parameters.AddWithValue("@hodnoceni", hodnoceni);
                    _prikaz.Parameters.AddWithValue("@idUzivatele", idUzivatele);
                    _prikaz.Parameters.AddWithValue("@zverejneni", DateTime.Now);

                    // Vložení záznamů a uzavření spojení.
                    _prikaz.ExecuteNonQuery();
                }

                // Vyhledání ID spotu.
                using (_prikaz = new MySqlCommand("SELECT LAST_INSERT_ID() AS id", _pripojeni))
                {
                    // Načtení dat z databáze.
                    using (_dataReader = _prikaz.ExecuteReader())
                    {
                        // Načítání záznamů z databáze.
                        while (_dataReader.Read())
                            // Získání ID aktuálního záznamu.
                            id = Convert.ToInt32(_dataReader["id"]);
                    }
                }
            }

            // LAST_INSERT_ID is kept per connection, so this is the new rating's id even when
            // another client inserts between the two commands.
            return id;
        }

        /// <summary>
        /// Získat hodnocení.
        /// </summary>
        /// <param name="idUzivatele">Aktuální uživatel.</param>
        /// <param name="idSpotu">Aktuální spot.</param>
        /// <returns>Hodnocení.</returns>
        public string ZiskatHodnoceni(int idUzivatele, int idSpotu)
        {
            // The result stays empty when the user has not rated the spot. With several rows, the
            // last one read wins.
            string hodnoceni = "";

            // Otevření databáze.
            using (_pripojeni)
            {
                _pripojeni.Open();

                // Čtení z databáze.
                using (_prikaz = new MySqlCommand("SELECT id_spotu, hodnoceni, id_uzivatele FROM hodnoceni WHERE " +
                    "id_uzivatele = @idUzivatele AND id_spotu = @idSpotu", _pripojeni))
                {
                    _prikaz.Parameters.AddWithValue("@idUzivatele", idUzivatele);
                    _prikaz.Parameters.AddWithValue("@idSpotu", idSpotu);

                    // Načtení dat z databáze.
                    using (_dataReader = _prikaz.ExecuteReader())
                    {
                        // Načtení záznamů z databáze.
                        while (_dataReader.Read())
                        {
                            // Přidání jednoho záznamu do seznamu.
                            hodnoceni = _dataReader["hodnoceni"].ToString();
                        }
                    }
                }
            }

            // Pokud se nepodařillo najít hodnocení.
            return hodnoceni;
        }

        /// <summary>
        /// Vytvoření nového uživatele a následná kontrola.
        /// </summary>
        /// <param name="uzivatel">Uživatelské jméno.</param>
        /// <param name="email">Email.</param>
        /// <param name="heslo">Heslo.</param>
        /// <returns>ID přihlášeného uživatele.</returns>
        public int RegistrovatSe(string uzivatel, string email, string heslo)
        {
            // Přeměna hesla na hash.
            heslo = Extensions.HashPassword(heslo);
            // heslo now holds the hash, which is what the column stores and what PrihlasitSe
            // compares against. The id is the one that MySQL gave the inserted row on this
            // connection.
            int id = 0;

            // Otevření databáze.
            using (_pripojeni)
            {
                _pripojeni.Open();

                // Vložení záznamu do databáze.
                using (_prikaz = new MySqlCommand("INSERT INTO uzivatele(uzivatel, url, email, heslo, obrazek, datum, " +
                    "stav, aktivace) VALUES(@uzivatel, '', @email, @heslo, 'default.png', @datum, 1, '123456789')", _pripojeni))
                {
                    // Parametry.
                    _prikaz.Parameters.AddWithValue("@uzivatel", uzivatel);
                    // Url, picture, state and activation get fixed values in the SQL text; only
                    // name, email, hash and date come from parameters.
                    _prikaz.Parameters.AddWithValue("@email", email);
                    _prikaz.Parameters.AddWithValue("@heslo", heslo);
                    _prikaz.Parameters.AddWithValue("@datum", DateTime.Now);

                    // Vložení záznamů a uzavření spojení.
                    _prikaz.ExecuteNonQuery();
                }

                // Vyhledání ID uživatele.
                using (_prikaz = new MySqlCommand("SELECT LAST_INSERT_ID() AS id", _pripojeni))
                {
                    // Načtení dat z databáze.
                    using (_dataReader = _prikaz.ExecuteReader())
                    {
                        // Načítání záznamů z databáze.
                        while (_dataReader.Read())
                            // Získání ID aktuálního záznamu.
                            id = Convert.ToInt32(_dataReader["id"]);
                    }
                }
            }

            // Vrácení ID.
            return id;
        }

        /// <summary>
        /// Kontrola přihlašovacích informací a přihlášení.
        /// </summary>
        /// <param name="jmenoEmail">Jméno, nebo email.</param>
        /// <param name="heslo">Heslo.</param>
        /// <param name="prihlaseniOk">Zda došlo k přihlášení.</param>
        /// <param name="uzivatel">Uživatelské jméno.</param>
        /// <param name="id">ID uživatele.</param>
        public void PrihlasitSe(string jmenoEmail, string heslo, ref bool prihlaseniOk, ref string uzivatel, ref int id)
        {
            // Přeměna hesla na hash.
            heslo = Extensions.HashPassword(heslo);
            // Only prihlaseniOk is reset. uzivatel and id keep their passed-in values when no row
            // matches.
            prihlaseniOk = false;

            // Otevření databáze.
            using (_pripojeni)
            {
                _pripojeni.Open();

                // Čtení z databáze.
                using (_prikaz = new MySqlCommand("SELECT id, email, uzivatel FROM uzivatele WHERE (email = @email OR uzivatel = @jmeno) " +
                    "AND heslo = @heslo", _pripojeni))
                {
                    // The same text is tried both as email and as username, so either one logs the
                    // user in.
                    _prikaz.Parameters.AddWithValue("@jmeno", jmenoEmail);
                    _prikaz.Parameters.AddWithValue("@email", jmenoEmail);
                    _prikaz.Parameters.AddWithValue("@heslo", heslo);

                    // Načtení dat z databáze.
                    using (_dataReader = _prikaz.ExecuteReader())
                    {
                        // Načtení záznamů z databáze.
                        while (_dataReader.Read())
                        {
                            // Pokud uživatel existuje v databázi.
                            prihlaseniOk = true;
                            // If more than one row matches, the last one read fills uzivatel and
                            // id.
                            uzivatel = _dataReader["uzivatel"].ToString();
                            // The cast unboxes, so the id column must come back as a 32-bit int.
                            // Any other numeric type throws InvalidCastException.
                            id = (int)_dataReader["id"];
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Získaní všech spotů z tabulek spoty, hodnoceni a oblibene podle vyhledávaného dotazu.
        /// </summary>
        /// <param name="nazev">Název spotu.</param>
        /// <param name="castPrahy">Část Prahy.</param>
        /// <param name="povrch">Povrch.</param>
        /// <param name="obtiznost">Obtížnost.</param>
        /// <param name="velikost">Velikost.</param>
        /// <param name="typ">Typ.</param>
        /// <returns>Výsledky.</returns>
        public string VybraniVysledku(string nazev, string castPrahy, string povrch, string obtiznost,
            string velikost, string typ)
        {
            // Vytvoření příkazu.
            nazev = (nazev == "Zadejte název spotu" || nazev == "") ? "" : "AND nazev like '%" + Osetrit(nazev) + "%'";
            // "Vyberte", "Nezáleží" and an empty string mean no filter for that field; for the
            // name, the prompt text does the same. Each filter starts with AND because it is
            // appended after "WHERE 1=1". Example: name "park" and size "velký" yield AND nazev
            // like '%park%' followed by AND velikost = 'velký'.
            castPrahy = (castPrahy == "Vyberte" || castPrahy == "Nezáleží" || castPrahy == "") ? "" : "AND praha = '" + Osetrit(castPrahy) + "'";
            povrch = (povrch == "Vyberte" || povrch == "Nezáleží" || povrch == "") ? "" : "AND povrch = '" + Osetrit(povrch) + "'";
            obtiznost = (obtiznost == "Vyberte" || obtiznost == "Nezáleží" || obtiznost == "") ? "" : "AND obtiznost = '" + Osetrit(obtiznost) + "'";
            velikost = (velikost == "Vyberte" || velikost == "Nezáleží" || velikost == "") ? "" : "AND velikost = '" + Osetrit(velikost) + "'";
            typ = (typ== "Vyberte" || typ == "Nezáleží" || typ == "") ? "" : "AND typ_treninku = '" + Osetrit(typ) + "'";

            // Výsledný where pro vyhledání.
            string where = nazev + " " + castPrahy + " " + obtiznost + " " + velikost + " " + typ + " " + povrch + " ";
            where = " " + where.Trim() + " ";

            // Pokud neřádek neobsahuje hodnoty a nemá smysl vyhledávat -> nastaví se prázdná hodnota.
            if (where.Trim() == "")
            {
                where = "";
            }

            return VytvoreniPrikazuVyhledavani(where);
        }

        /// <summary>
        /// Ošetření hodnoty vkládané do dotazu.
        /// </summary>
        /// <param name="hodnota">Vkládaná hodnota.</param>
        /// <returns>Ošetřená hodnota.</returns>
        private static string Osetrit(string hodnota)
        {
            // null is returned unchanged. Any other value has its quotes and backslashes escaped
            // by MySqlHelper.EscapeString before being quoted into the SQL text.
            return hodnota == null ? hodnota : MySqlHelper.EscapeString(hodnota);
        }

        /// <summary>
        /// Získaní všech spotů z tabulek spoty a hodnoceni podle ID uživatele.
        /// </summary>
        /// <param name="idUzivatele">ID uživatele.</param>
        /// <param name="uzivatelskaAkce">Akce.</param>
        /// <returns>Výsledky.</returns>
        public string VybraniVysledku(int idUzivatele, string uzivatelskaAkce)
        {
            // Vytvoření dotazu podle typu akce.
            string where = "";
            // Any action other than the two below leaves where empty, so all spots are listed.
            // idUzivatele is an int and goes into the text directly.
            switch (uzivatelskaAkce)
            {
                // Vyhledání všech hodnocených spotů.
                case "hodnocení": where = "AND h.id_uzivatele = " + idUzivatele + ""; break;

                // Vyhledání všech oblíbených spotů.
                case "oblíbené": where = "AND o.id_uzivatele = " + idUzivatele + ""; break;
            }

            return VytvoreniPrikazuVyhledavani(where);
        }

        /// <summary>
        /// Získaní všech spotů z tabulek spoty a hodnoceni.
        /// </summary>
        /// <returns>Výsledky.</returns>
        public string VybraniVysledku()
        {
            string where = "";
            
            return VytvoreniPrikazuVyhledavani(where);
        }

        /// <summary>
        /// Vytvoření příkazu s aktuálním dotazem.
        /// </summary>
        /// <param name="where">Aktuální dotaz.</param>
        private string VytvoreniPrikazuVyhledavani(string where)
        {
            // Výsledný vyhledávací dotaz.
            string select = "SELECT s.id as 'ID', nazev as 'Název', praha AS 'ČástPrahy', povrch AS 'Povrch', " +
                "obtiznost AS 'ObtížnostSkoků', velikost as 'Velikost', typ_treninku AS 'TypTréninku', " +
                "TRUNCATE(COALESCE(AVG(h.hodnoceni), 0), 2) as 'Hodnocení' FROM spoty s LEFT OUTER JOIN hodnoceni h ON s.id = h.id_spotu LEFT OUTER JOIN " +
                "oblibene o ON s.id = o.id_spotu WHERE 1=1 " + where + " GROUP BY ID, Název, 'ČástPrahy', Povrch, " +
                "'ObtížnostSkoků', velikost, 'TypTréninku' ORDER BY Název ASC";

            // Only the SQL text is returned; NacteniZaznamu runs it. "WHERE 1=1" lets every filter
            // start with AND. With the rating filter, Hodnocení averages only that user's ratings
            // of the spot. Joining favourites repeats each rating evenly, so without that filter
            // the average covers all ratings of the spot.
            return select;
        }

        /// <summary>
        /// Načtení záznamů z databáze spoty.
        /// </summary>
        /// <param name="select">Aktuální výběr z tabulky.</param>
        /// <returns>Data z databáze.</returns>
        public DataSet NacteniZaznamu(string select)
        {
            // Data z databáze.
            DataSet ds = new DataSet();

            // Adaptér k načtení a úpravě dat.
            MySqlDataAdapter adapter = new MySqlDataAdapter(select, _pripojeni);

            // Naplnění datové sady daty z databáze.
            adapter.Fill(ds, "spoty");

            // Fill opens a closed connection itself and closes it again afterwards, so no Open is
            // needed here. The rows end up in a table named "spoty".
            return ds;
        }
    }
}

/*
 * Keeps a local SQL Server Compact database of spots, images, ratings, favourites and users, and
 * mirrors those five tables in static lists that every instance shares. The constructor and the
 * public Nacteni methods refill the lists through the private DoListu readers. Most write methods
 * open a fresh connection for each call, and the Update methods replace a row by deleting it and
 * inserting it again under the given id. SynchronizaceDat copies rows from MySqlDatabaze's static
 * lists that have no content match locally, then downloads the missing preview images into a
 * folder under the application base directory. The search methods only build SQL text, which
 * NacteniZaznamu or NacteniSoukromychSpotuVyhledavani then run into a DataSet.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Net;
using System.Linq;
using System.IO;
using System;
using System.Data.SqlServerCe;

namespace DatabazeParkourovychSpotu
{
    public class SqlCeDatabaze
    {
        /// <summary>
        /// Static, so every SqlCeDatabaze instance and any other class read the same five lists.
        /// The DoListu readers clear and refill these lists in place and never assign a new list,
        /// so a reference held elsewhere keeps seeing the current rows.
        /// </summary>
        public static List<Spot> Spoty { get; private set; } = new List<Spot>();
        public static List<Obrazek> Obrazky { get; private set; } = new List<Obrazek>();
        public static List<Oblibene> Oblibene { get; private set; } = new List<Oblibene>();
        public static List<Hodnoceni> Hodnoceni { get; private set; } = new List<Hodnoceni>();
        public static List<Uzivatel> Uzivatele { get; private set; } = new List<Uzivatel>();

        /// <summary>
        /// Reassigned by almost every public method. The Nacteni methods and ZiskaniId reuse it
        /// only while it is open, and that is how the calls made inside SynchronizaceDat and
        /// VytvoreniSpotu share one connection.
        /// </summary>
        private SqlCeConnection _pripojeni;
        /// <summary>
        /// _dataAdapter, _dataReader and _prikaz are scratch slots shared by all methods. Each
        /// using block disposes the object it assigned, so their values mean nothing between calls.
        /// </summary>
        private SqlCeDataAdapter _dataAdapter;
        private SqlCeDataReader _dataReader;
        private SqlCeCommand _prikaz;
        /// <summary>
        /// Read from application settings when the instance is created; every connection this class
        /// makes is built from this string.
        /// </summary>
        private string _pripojeniString = Properties.Settings.Default.DpscdbOfflineConnectionString;

        public SqlCeDatabaze()
        {
            // VytvorPripojeni returns a connection that is not opened, so each of the five loads
            // in NacteniListu takes the branch that opens and disposes its own connection.
            _pripojeni = VytvorPripojeni();
            NacteniListu();
        }

        SqlCeConnection VytvorPripojeni()
        {
            return new SqlCeConnection(_pripojeniString);
        }

        /// <summary>
        /// Fills all five static lists. No step reads another step's list. Each reader clears its
        /// list only after ExecuteReader has succeeded, so a query that fails to execute leaves
        /// that list's previous contents in place.
        /// </summary>
        private void NacteniListu()
        {
            NacteniSpotu();
            NacteniObrazku();
            NacteniHodnoceni();
            NacteniOblibene();
            NacteniUzivatelu();
        }

        #region Načtení databáze do lokálního seznamu
        /// <summary>
        /// Reads one row per spot together with its mean rating and one preview path. Both joins
        /// are outer joins, so each rating row repeats once per image, and that leaves the mean
        /// unchanged: ratings 4 and 5 with 3 images give 6 rows that still average 4.50. COALESCE
        /// turns a spot with no ratings into 0. MIN(nahled) picks the lowest preview path, or NULL
        /// when the spot has no images. Rows come back sorted by nazev.
        /// </summary>
        void SpotyDoListu()
        {
            using (_prikaz = new SqlCeCommand("SELECT s.id, url, nazev, popis, praha, adresa,metro, bus, tramvaj, mapa, streetview, panorama, velikost, povrch, obtiznost, typ_treninku, typ_spotu, s.id_uzivatele, s.zverejneni, CAST(COALESCE(AVG(h.hodnoceni), 0) as numeric(10,2)) as [hodnoceni], MIN(nahled) as [obrazek] FROM spoty s LEFT OUTER JOIN hodnoceni h ON s.id = h.id_spotu LEFT OUTER JOIN obrazky o ON s.id = o.id_spotu GROUP BY s.id, url, nazev, popis, praha, adresa, metro, bus, tramvaj, mapa, streetview, panorama, velikost, povrch, typ_treninku, typ_spotu, obtiznost, s.zverejneni, s.id_uzivatele ORDER BY nazev ASC", _pripojeni))
            using (_dataReader = _prikaz.ExecuteReader())
            {
                // The refill always starts from an empty list; the Count check only skips calling
                // Clear on a list that is already empty.
                if (Spoty.Count > 0)
                    Spoty.Clear();

                while (_dataReader.Read())
                {                    
                    // Nacteni databaze do lokalniho seznamu
                    var id = Convert.ToInt32(_dataReader["id"]);
                    // ToString on a DBNull value gives an empty string, so NULL text columns
                    // arrive as "" and never as null.
                    var url = _dataReader["url"].ToString();
                    var nazev = _dataReader["nazev"].ToString();
                    var popis = _dataReader["popis"].ToString();
                    var praha = _dataReader["praha"].ToString();
                    var adresa = _dataReader["adresa"].ToString();
                    var metro = _dataReader["metro"].ToString();
                    var bus = _dataReader["bus"].ToString();
                    var tramvaj = _dataReader["tramvaj"].ToString();
                    var mapa = _dataReader["mapa"].ToString();
                    var streetview = _dataReader["streetview"].ToString();
                    var panorama = _dataReader["panorama"].ToString();
                    var velikost = _dataReader["velikost"].ToString();
                    var povrch = _dataReader["povrch"].ToString();
                    var obtiznost = _dataReader["obtiznost"].ToString();
                    var typTreninku = _dataReader["typ_treninku"].ToString();
                    // The numeric(10,2) value comes back as a decimal and is narrowed to float, so
                    // 4.50 becomes 4.5f.
                    var hodnoceni = (float)Convert.ToDecimal(_dataReader["hodnoceni"]);
                    // Empty string for a spot without images, because MIN over no joined image
                    // rows yields NULL.
                    var obrazek = _dataReader["obrazek"].ToString();
                    var zverejneni = _dataReader["zverejneni"].ToString();
                    var typSpotu = _dataReader["typ_spotu"].ToString();
                    var idUzivatele = Convert.ToInt32(_dataReader["id_uzivatele"]);

                    // Arguments are passed by position, with typTreninku placed before obtiznost;
                    // this order must follow Spot's constructor, not the order in which the
                    // columns are read.
                    Spoty.Add(new Spot(id, url, nazev, popis, praha, adresa, metro, bus, tramvaj, mapa
                        , streetview, panorama, velikost, povrch, typTreninku, obtiznost, hodnoceni, obrazek, zverejneni, typSpotu, idUzivatele));
                }
            }
        }

        void ObrazkyDoListu()
        {
            // Sorted by nahled ascending, so within each spot the first image in this list is the
            // same one that MIN(nahled) picks in SpotyDoListu. VytvoreniNahledu walks this list,
            // and ExistujiNahledy compares its count with the number of files on disk.
            using (_prikaz = new SqlCeCommand("SELECT id, id_spotu, nahled, obrazek, typ_obrazku, id_uzivatele FROM obrazky ORDER BY nahled ASC", _pripojeni))
            using (_dataReader = _prikaz.ExecuteReader())
            {
                if (Obrazky.Count > 0)
                    Obrazky.Clear();

                while (_dataReader.Read())
                {
                    var id = Convert.ToInt32(_dataReader["id"]);
                    var idSpotu = Convert.ToInt32(_dataReader["id_spotu"]);
                    // A relative path with '/' separators; VytvoreniNahledu splits it into a
                    // folder part and a file name.
                    var nahled = _dataReader["nahled"].ToString();
                    var fotka = _dataReader["obrazek"].ToString();
                    var typObrazku = _dataReader["typ_obrazku"].ToString();
                    var idUzivatele = Convert.ToInt32(_dataReader["id_uzivatele"]);

                    Obrazky.Add(new Obrazek(id, idSpotu, nahled, fotka, typObrazku, idUzivatele));
                }
            }
        }

        void HodnoceniDoListu()
        {
            // Reads every rating row, including the sqlCe and mySql flags that the insert methods
            // in this class set to 1 or 0.
            using (_prikaz = new SqlCeCommand("SELECT id, id_spotu, hodnoceni, id_uzivatele, zverejneni, sqlCe, mySql FROM hodnoceni", _pripojeni))
            using (_dataReader = _prikaz.ExecuteReader())
            {
                if (Hodnoceni.Count > 0)
                    Hodnoceni.Clear();

                while (_dataReader.Read())
                {
                    var id = Convert.ToInt32(_dataReader["id"]);
                    var idSpotu = Convert.ToInt32(_dataReader["id_spotu"]);
                    var hodnoceni = Convert.ToInt32(_dataReader["hodnoceni"]);
                    var idUzivatele = Convert.ToInt32(_dataReader["id_uzivatele"]);
                    var datumZverejneni = _dataReader["zverejneni"].ToString();
                    var sqlCe = Convert.ToInt32(_dataReader["sqlCe"]);
                    var mySql = Convert.ToInt32(_dataReader["mySql"]);

                    Hodnoceni.Add(new Hodnoceni(id, idSpotu, hodnoceni, idUzivatele, datumZverejneni, sqlCe, mySql));
                }
            }
        }

        void OblibeneDoListu()
        {
            // Reads favourites with their two flags. PripravaOdebraniOblibene can leave a row
            // flagged sqlCe 0, mySql 1, and such a row is still loaded here.
            using (_prikaz = new SqlCeCommand("SELECT id, id_spotu, id_uzivatele, zverejneni, sqlCe, mySql FROM oblibene WHERE NOT(sqlCe = 0 AND sqlCe = 1)", _pripojeni))
            using (_dataReader = _prikaz.ExecuteReader())
            {
                if (Oblibene.Count > 0)
                    Oblibene.Clear();

                while (_dataReader.Read())
                {
                    var id = Convert.ToInt32(_dataReader["id"]);
                    var idSpotu = Convert.ToInt32(_dataReader["id_spotu"]);
                    var idUzivatele = Convert.ToInt32(_dataReader["id_uzivatele"]);
                    var datumZverejneni = _dataReader["zverejneni"].ToString();
                    var sqlCe = Convert.ToInt32(_dataReader["sqlCe"]);
                    var mySql = Convert.ToInt32(_dataReader["mySql"]);

                    Oblibene.Add(new Oblibene(id, idSpotu, idUzivatele, datumZverejneni, sqlCe, mySql));
                }
            }
        }

        void UzivateleDoListu()
        {
            // heslo holds the stored value, which RegistrovatSe produces through HashPassword, not
            // the typed password.
            using (_prikaz = new SqlCeCommand("SELECT id, url, uzivatel, email, heslo, obrazek, datum, aktivace, stav, sqlCe, mySql FROM uzivatele", _pripojeni))
            using (_dataReader = _prikaz.ExecuteReader())
            {
                if (Uzivatele.Count > 0)
                    Uzivatele.Clear();

                while (_dataReader.Read())
                {
                    var id = Convert.ToInt32(_dataReader["id"]);
                    var url = _dataReader["url"].ToString();
                    var uzivatel = _dataReader["uzivatel"].ToString();
                    var email = _dataReader["email"].ToString();
                    var heslo = _dataReader["heslo"].ToString();
                    var obrazek = _dataReader["obrazek"].ToString();
                    var datum = _dataReader["datum"].ToString();
                    var aktivace = _dataReader["aktivace"].ToString();
                    var stav = Convert.ToInt32(_dataReader["stav"]);
                    var sqlCe = Convert.ToInt32(_dataReader["sqlCe"]);
                    var mySql = Convert.ToInt32(_dataReader["mySql"]);

                    Uzivatele.Add(new Uzivatel(id, url, uzivatel, email, heslo, obrazek, datum, aktivace, stav, sqlCe, mySql));
                }
            }
        }
        #endregion

        #region Přenos dat mezi databázemi a aktualizace listů
        /// <summary>
        /// Reuses _pripojeni when it is already open, which is the case inside SynchronizaceDat and
        /// the MySqlToSqlCe methods. Otherwise a fresh connection is opened for this one read and
        /// disposed at the end of the using block.
        /// </summary>
        public void NacteniSpotu()
        {
            if (_pripojeni.State == ConnectionState.Open)
            {
                SpotyDoListu();
            }
            else
            {
                // After the using block disposes this object, _pripojeni keeps holding it until
                // the next method assigns a new connection.
                _pripojeni = new SqlCeConnection(_pripojeniString);

                using (_pripojeni)
                {
                    _pripojeni.Open();
                    SpotyDoListu();
                }
            }
        }

        /// <summary>
        /// Same open-or-reuse pattern as NacteniSpotu, refilling Obrazky.
        /// </summary>
        public void NacteniObrazku()
        {
            if (_pripojeni.State == ConnectionState.Open)
            {
                ObrazkyDoListu();
            }
            else
            {
                _pripojeni = new SqlCeConnection(_pripojeniString);

                using (_pripojeni)
                {
                    _pripojeni.Open();
                    ObrazkyDoListu();
                }
            }
        }

        /// <summary>
        /// Same open-or-reuse pattern as NacteniSpotu, refilling Hodnoceni.
        /// </summary>
        public void NacteniHodnoceni()
        {
            if (_pripojeni.State == ConnectionState.Open)
            {
                HodnoceniDoListu();
            }
            else
            {
                _pripojeni = new SqlCeConnection(_pripojeniString);

                using (_pripojeni)
                {
                    _pripojeni.Open();
                    HodnoceniDoListu();
                }
            }
        }

        /// <summary>
        /// Same open-or-reuse pattern as NacteniSpotu, refilling Oblibene.
        /// </summary>
        public void NacteniOblibene()
        {
            if (_pripojeni.State == ConnectionState.Open)
            {
                OblibeneDoListu();
            }
            else
            {
                _pripojeni = new SqlCeConnection(_pripojeniString);

                using (_pripojeni)
                {
                    _pripojeni.Open();
                    OblibeneDoListu();
                }
            }
        }

        /// <summary>
        /// Same open-or-reuse pattern as NacteniSpotu, refilling Uzivatele.
        /// </summary>
        public void NacteniUzivatelu()
        {
            if (_pripojeni.State == ConnectionState.Open)
            {
                UzivateleDoListu();
            }
            else
            {
                _pripojeni = new SqlCeConnection(_pripojeniString);

                using (_pripojeni)
                {
                    _pripojeni.Open();
                    UzivateleDoListu();
                }
            }
        }

        /// <summary>
        /// The steps run in this order because VytvoreniNahledu walks Obrazky, which
        /// MySqlToSqlCeObrazky has just reloaded. The static lists in MySqlDatabaze must already be
        /// filled before this method is called. Everything runs on the one connection opened here.
        /// The local lists are reloaded first, because MySqlDatabaze.SynchronizaceDat has just
        /// changed the local tables.
        /// </summary>
        public void SynchronizaceDat(MySqlDatabaze mySql)
        {
            _pripojeni = new SqlCeConnection(_pripojeniString);

            using (_pripojeni)
            {
                _pripojeni.Open();
                NacteniListu();
                // Each copy step compares against the list that was loaded before it. A step that
                // inserts anything reloads its own list, so the later steps and VytvoreniNahledu
                // see the new rows.
                MySqlToSqlCeSpoty(mySql);
                MySqlToSqlCeObrazky(mySql);
                MySqlToSqlCeHodnoceni(mySql);
                MySqlToSqlCeOblibene(mySql);
                MySqlToSqlCeUzivatele(mySql);
                // Runs inside the using block, although it uses only files, the network and the
                // Obrazky list; an exception it throws comes after all database steps have
                // finished.
                VytvoreniNahledu();
            }
        }

        /// <summary>
        /// Copies every remote spot that no local spot matches on all fourteen compared fields. The
        /// id, url, zverejneni, typ_spotu and owner are not compared. For example, a remote spot
        /// that differs from a local one only in popis counts as new and is inserted next to the
        /// local one.
        /// </summary>
        void MySqlToSqlCeSpoty(MySqlDatabaze mySql)
        {
            // Set inside the loop, so the list is reloaded only when at least one row was
            // inserted.
            bool update = false;

            // The comparison runs against the in-memory Spoty list, which the inserts do not
            // change until NacteniSpotu runs. Two identical remote spots that are both missing
            // locally are therefore both inserted.
            var spoty = MySqlDatabaze.Spoty.Where(x => !Spoty.Any(x1 =>
                x1.Nazev == x.Nazev &&
                x1.Popis == x.Popis &&
                x1.Praha == x.Praha &&
                x1.Adresa == x.Adresa &&
                x1.Metro == x.Metro &&
                x1.Bus == x.Bus &&
                x1.Tramvaj == x.Tramvaj &&
                x1.Mapa == x.Mapa &&
                x1.Streetview == x.Streetview &&
                x1.Panorama == x.Panorama &&
                x1.Velikost == x.Velikost &&
                x1.Obtiznost == x.Obtiznost &&
                x1.Povrch == x.Povrch &&
                x1.Typ == x.Typ)
            ).ToList();

            foreach (var spot in spoty)
            {
                update = true;

                // The remote ID and url are kept, but typ_spotu is always the literal 'veřejný'
                // and id_uzivatele is always -1, whatever the remote row holds.
                using (_prikaz = new SqlCeCommand("INSERT INTO spoty(id, url, nazev, popis, praha, adresa, metro, bus, tramvaj, mapa, streetview, panorama, velikost, povrch, obtiznost, typ_treninku, zverejneni, typ_spotu, id_uzivatele) VALUES(@id, @url, @nazev, @popis, @praha, @adresa, @metro, @bus, @tramvaj, @mapa, @streetview, @panorama, @velikost, @povrch, @obtiznost, @typTreninku, @zverejneni, 'veřejný', -1)", _pripojeni))
                {
                    _prikaz.Parameters.AddWithValue("@id", spot.ID).DbType = DbType.Int32;
                    _prikaz.Parameters.AddWithValue("@url", spot.Url).DbType = DbType.String;
                    _prikaz.Parameters.AddWithValue("@nazev", spot.Nazev).DbType = DbType.String;
                    _prikaz.Parameters.AddWithValue("@popis", spot.Popis).DbType = DbType.String;
                    _prikaz.Parameters.AddWithValue("@praha", spot.Praha).DbType = DbType.String;
                    _prikaz.Parameters.AddWithValue("@adresa", spot.Adresa).DbType = DbType.String;
                    _prikaz.Parameters.AddWithValue("@metro", spot.Metro).DbType = DbType.String;
                    _prikaz.Parameters.AddWithValue("@bus", spot.Bus).DbType = DbType.String;
                    _prikaz.Parameters.AddWithValue("@tramvaj", spot.Tramvaj).DbType = DbType.String;
                    _prikaz.Parameters.AddWithValue("@mapa", spot.Mapa).DbType = DbType.String;
                    _prikaz.Parameters.AddWithValue("@streetview", spot.Streetview).DbType = DbType.String;
                    _prikaz.Parameters.AddWithValue("@panorama", spot.Panorama).DbType = DbType.String;
                    _prikaz.Parameters.AddWithValue("@velikost", spot.Velikost).DbType = DbType.String;
                    _prikaz.Parameters.AddWithValue("@povrch", spot.Povrch).DbType = DbType.String;
                    _prikaz.Parameters.AddWithValue("@obtiznost", spot.Obtiznost).DbType = DbType.String;
                    _prikaz.Parameters.AddWithValue("@typTreninku", spot.Typ).DbType = DbType.String;
                    // DateTime.Parse uses the current culture and throws FormatException when
                    // Zverejneni is not a date string. That exception leaves SynchronizaceDat and
                    // skips all the remaining steps.
                    _prikaz.Parameters.AddWithValue("@zverejneni", DateTime.Parse(spot.Zverejneni)).DbType = DbType.DateTime;

                    _prikaz.ExecuteNonQuery();
                }
            }

            // Reloads Spoty through the open connection, so the list includes the inserted rows
            // before the images are copied.
            if (update)
                NacteniSpotu();
        }
        
        /// <summary>
        /// Images count as present locally when both nahled and fotka match; the id, spot and owner
        /// are not compared.
        /// </summary>
        void MySqlToSqlCeObrazky(MySqlDatabaze mySql)
        {
            bool update = false;
            var obrazky = MySqlDatabaze.Obrazky.Where(x => !Obrazky.Any(x1 =>
                x1.Nahled == x.Nahled &&
                x1.Fotka == x.Fotka)
            ).ToList();

            foreach (var obrazek in obrazky)
            {
                update = true;

                // typ_obrazku is always stored as the literal 'veřejný' and id_uzivatele as -1;
                // the remote row's type and owner are dropped.
                using (_prikaz = new SqlCeCommand("INSERT INTO obrazky(id, id_spotu, nahled, obrazek, typ_obrazku, id_uzivatele) VALUES(@id, @idSpotu, @nahled, @obrazek, 'veřejný', -1)", _pripojeni))
                {
                    _prikaz.Parameters.AddWithValue("@id", obrazek.ID).DbType = DbType.Int32;
                    _prikaz.Parameters.AddWithValue("@idSpotu", obrazek.IdSpotu).DbType = DbType.Int32;
                    _prikaz.Parameters.AddWithValue("@nahled", obrazek.Nahled).DbType = DbType.String;
                    _prikaz.Parameters.AddWithValue("@obrazek", obrazek.Fotka).DbType = DbType.String;

                    _prikaz.ExecuteNonQuery();
                }
            }

            if(update)
                NacteniObrazku();
        }

        /// <summary>
        /// A rating matches only on spot, user and value together. If a user's score changed
        /// remotely from 3 to 4, the remote row counts as new and is inserted next to the local 3,
        /// so that pair then has two rows.
        /// </summary>
        void MySqlToSqlCeHodnoceni(MySqlDatabaze mySql)
        {
            bool update = false;

            var hodnoceni = MySqlDatabaze.Hodnoceni.Where(x => !Hodnoceni.Any(x1 =>
                x1.IdSpotu == x.IdSpotu &&
                x1.IdUzivatele == x.IdUzivatele &&
                x1.HodnoceniSpotu == x.HodnoceniSpotu)
            ).ToList();

            foreach (var zaznam in hodnoceni)
            {
                update = true;

                // Copied rows get sqlCe 1 and mySql 1, the same flag pair that the four-argument
                // OhodnotitSpot writes.
                using (_prikaz = new SqlCeCommand("INSERT INTO hodnoceni(id, id_spotu, hodnoceni, id_uzivatele, zverejneni, sqlCe, mySql) VALUES(@id, @idSpotu, @hodnoceni, @idUzivatele, @zverejneni, 1, 1)", _pripojeni))
                {
                    _prikaz.Parameters.AddWithValue("@id", zaznam.ID).DbType = DbType.Int32;
                    _prikaz.Parameters.AddWithValue("@idSpotu", zaznam.IdSpotu).DbType = DbType.Int32;
                    _prikaz.Parameters.AddWithValue("@hodnoceni", zaznam.HodnoceniSpotu).DbType = DbType.Int32;
                    _prikaz.Parameters.AddWithValue("@idUzivatele", zaznam.IdUzivatele).DbType = DbType.Int32;
                    _prikaz.Parameters.AddWithValue("@zverejneni", DateTime.Parse(zaznam.Zverejneni)).DbType = DbType.DateTime;

                    _prikaz.ExecuteNonQuery();
                }
            }

            if (update)
                NacteniHodnoceni();
        }

        /// <summary>
        /// A favourite matches on spot and user only, so each pair is copied at most once per
        /// synchronisation unless it appears twice remotely.
        /// </summary>
        void MySqlToSqlCeOblibene(MySqlDatabaze mySql)
        {
            bool update = false;

            var oblibene = MySqlDatabaze.Oblibene.Where(x => !Oblibene.Any(x1 =>
                x1.IdSpotu == x.IdSpotu &&
                x1.IdUzivatele == x.IdUzivatele)
            ).ToList();

            foreach (var zaznam in oblibene)
            {
                update = true;

                using (_prikaz = new SqlCeCommand("INSERT INTO oblibene(id, id_spotu, id_uzivatele, zverejneni, sqlCe, mySql) VALUES(@id, @idSpotu, @idUzivatele, @zverejneni, 1, 1)", _pripojeni))
                {
                    _prikaz.Parameters.AddWithValue("@id", zaznam.ID).DbType = DbType.Int32;
                    _prikaz.Parameters.AddWithValue("@idSpotu", zaznam.IdSpotu).DbType = DbType.Int32;
                    _prikaz.Parameters.AddWithValue("@idUzivatele", zaznam.IdUzivatele).DbType = DbType.Int32;
                    _prikaz.Parameters.AddWithValue("@zverejneni", DateTime.Parse(zaznam.Zverejneni)).DbType = DbType.DateTime;

                    _prikaz.ExecuteNonQuery();
                }
            }

            if (update)
                NacteniOblibene();
        }

        /// <summary>
        /// A user matches on name, email, heslo, obrazek and stav. A remote change to any one of
        /// these counts as a new user and is inserted with the remote id.
        /// </summary>
        void MySqlToSqlCeUzivatele(MySqlDatabaze mySql)
        {
            bool update = false;

            var uzivatele = MySqlDatabaze.Uzivatele.Where(x => !Uzivatele.Any(x1 =>
                x1.UzivatelskeJmeno == x.UzivatelskeJmeno &&
                x1.Email == x.Email &&
                x1.Heslo == x.Heslo &&
                x1.Obrazek == x.Obrazek &&
                x1.Stav == x.Stav)
            ).ToList();


            foreach (var uzivatel in uzivatele)
            {
                update = true;

                using (_prikaz = new SqlCeCommand("INSERT INTO uzivatele(id, url, uzivatel, email, heslo, obrazek, datum, aktivace, stav, sqlCe, mySql) VALUES(@id, @url, @uzivatel, @email, @heslo, @obrazek, @datum, @aktivace, @stav, 1, 1)", _pripojeni))
                {
                    _prikaz.Parameters.AddWithValue("@id", uzivatel.ID).DbType = DbType.Int32;
                    _prikaz.Parameters.AddWithValue("@url", uzivatel.Url).DbType = DbType.String;
                    _prikaz.Parameters.AddWithValue("@uzivatel", uzivatel.UzivatelskeJmeno).DbType = DbType.String;
                    _prikaz.Parameters.AddWithValue("@email", uzivatel.Email).DbType = DbType.String;
                    _prikaz.Parameters.AddWithValue("@heslo", uzivatel.Heslo).DbType = DbType.String;
                    _prikaz.Parameters.AddWithValue("@obrazek", uzivatel.Obrazek).DbType = DbType.String;
                    // Parsed like the spot dates above; a value that is not a date throws
                    // FormatException and stops the synchronisation.
                    _prikaz.Parameters.AddWithValue("@datum", DateTime.Parse(uzivatel.Datum)).DbType = DbType.DateTime;
                    _prikaz.Parameters.AddWithValue("@aktivace", uzivatel.Aktivace).DbType = DbType.String;
                    _prikaz.Parameters.AddWithValue("@stav", uzivatel.Stav).DbType = DbType.Int32;

                    _prikaz.ExecuteNonQuery();
                }
            }
            if (update)
                NacteniUzivatelu();
        }
        #endregion

        #region Vkládání záznamů
        /// <summary>
        /// Opens its own connection, takes the next id from ZiskaniId on that connection, inserts
        /// the row and returns that id. The static lists are not updated, so the new spot appears
        /// in Spoty only after NacteniSpotu runs.
        /// </summary>
        public int VytvoreniSpotu(string url, string nazev, string popis, string praha, string adresa, string metro,
            string bus, string tramvaj, string mapa, string streetview, string panorama, string velikost, string povrch, string obtiznost,
            string typTreninku, DateTime zverejneni, string typSpotu, int idUzivatele)
        {
            var id = -1;
            _pripojeni = new SqlCeConnection(_pripojeniString);

            using (_pripojeni)
            {
                _pripojeni.Open();
                // ZiskaniId finds the connection open and reads the maximum id through it, so both
                // steps use the same connection.
                id = ZiskaniId("spoty");

                using (_prikaz = new SqlCeCommand("INSERT INTO spoty(id, url, nazev, popis, praha, adresa, metro, bus, tramvaj, mapa, streetview, panorama, velikost, povrch, obtiznost, typ_treninku, zverejneni, typ_spotu, id_uzivatele) VALUES(@id, @url, @nazev, @popis, @praha, @adresa, @metro, @bus, @tramvaj, @mapa, @streetview, @panorama, @velikost, @povrch, @obtiznost, @typTreninku, @zverejneni, @typSpotu, @idUzivatele)", _pripojeni))
                {
                    _prikaz.Parameters.AddWithValue("@id", id).DbType = DbType.Int32;
                    _prikaz.Parameters.AddWithValue("@url", url).DbType = DbType.String;
                    _prikaz.Parameters.AddWithValue("@nazev", nazev).DbType = DbType.String;
                    _prikaz.Parameters.AddWithValue("@popis", popis).DbType = DbType.String;
                    _prikaz.Parameters.AddWithValue("@praha", praha).DbType = DbType.String;
                    _prikaz.Parameters.AddWithValue("@adresa", adresa).DbType = DbType.String;
                    _prikaz.Parameters.AddWithValue("@metro", metro).DbType = DbType.String;
                    _prikaz.Parameters.AddWithValue("@bus", bus).DbType = DbType.String;
                    _prikaz.Parameters.AddWithValue("@tramvaj", tramvaj).DbType = DbType.String;
                    _prikaz.Parameters.AddWithValue("@mapa", mapa).DbType = DbType.String;
                    _prikaz.Parameters.AddWithValue("@streetview", streetview).DbType = DbType.String;
                    _prikaz.Parameters.AddWithValue("@panorama", panorama).DbType = DbType.String;
                    _prikaz.Parameters.AddWithValue("@velikost", velikost).DbType = DbType.String;
                    _prikaz.Parameters.AddWithValue("@povrch", povrch).DbType = DbType.String;
                    _prikaz.Parameters.AddWithValue("@obtiznost", obtiznost).DbType = DbType.String;
                    _prikaz.Parameters.AddWithValue("@typTreninku", typTreninku).DbType = DbType.String;
                    _prikaz.Parameters.AddWithValue("@zverejneni", zverejneni).DbType = DbType.DateTime;
                    _prikaz.Parameters.AddWithValue("@typSpotu", typSpotu).DbType = DbType.String;
                    _prikaz.Parameters.AddWithValue("@idUzivatele", idUzivatele).DbType = DbType.Int32;

                    _prikaz.ExecuteNonQuery();
                }
            }

            return id;
        }

        /// <summary>
        /// Same pattern as VytvoreniSpotu for one image row: the next id from obrazky is used and
        /// nothing is returned.
        /// </summary>
        public void VytvoreniObrazku(SqlCeDatabaze sqlCe, int idSpotu, string nahled, string obrazek, string typObrazku, int idUzivatele)
        {
            var id = -1;
            _pripojeni = new SqlCeConnection(_pripojeniString);

            using (_pripojeni)
            {
                _pripojeni.Open();
                id = ZiskaniId("obrazky");

                using (_prikaz = new SqlCeCommand("INSERT INTO obrazky(id, id_spotu, nahled, obrazek, typ_obrazku, id_uzivatele) VALUES(@id, @idSpotu, @nahled, @obrazek, @typObrazku, @idUzivatele)", _pripojeni))
                {
                    _prikaz.Parameters.AddWithValue("@id", id).DbType = DbType.Int32;
                    _prikaz.Parameters.AddWithValue("@idSpotu", idSpotu).DbType = DbType.Int32;
                    _prikaz.Parameters.AddWithValue("@nahled", nahled).DbType = DbType.String;
                    _prikaz.Parameters.AddWithValue("@obrazek", obrazek).DbType = DbType.String;
                    _prikaz.Parameters.AddWithValue("@typObrazku", typObrazku).DbType = DbType.String;
                    _prikaz.Parameters.AddWithValue("@idUzivatele", idUzivatele).DbType = DbType.Int32;

                    _prikaz.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Replaces a user by deleting every row with this name and stored password value, then
        /// inserting the given values with the flags passed in. If no row matches, this is a plain
        /// insert. Changing only the email deletes the row found by name and heslo and inserts one
        /// with the new email under the passed id.
        /// </summary>
        public void UpdateUzivatele(int id, string url, string uzivatel, string email, string heslo, string obrazek, DateTime datum, string aktivace, int stav, int sqlCe, int mySql)
        {
            _pripojeni = new SqlCeConnection(_pripojeniString);

            using (_pripojeni)
            {
                _pripojeni.Open();

                // The two commands run without a transaction, so if the insert throws, the deleted
                // row stays deleted.
                using (_prikaz = new SqlCeCommand("DELETE FROM uzivatele WHERE uzivatel = @uzivatel AND heslo = @heslo", _pripojeni))
                {
                    _prikaz.Parameters.AddWithValue("@uzivatel", uzivatel).DbType = DbType.String;
                    _prikaz.Parameters.AddWithValue("@heslo", heslo).DbType = DbType.String;

                    _prikaz.ExecuteNonQuery();
                }

                using (_prikaz = new SqlCeCommand("INSERT INTO uzivatele(id, url, uzivatel, email, heslo, obrazek, datum, aktivace, stav, sqlCe, mySql) VALUES(@id, @url, @uzivatel, @email, @heslo, @obrazek, @datum, @aktivace, @stav, @sqlCe, @mySql)", _pripojeni))
                {
                    _prikaz.Parameters.AddWithValue("@id", id).DbType = DbType.Int32;
                    _prikaz.Parameters.AddWithValue("@url", url).DbType = DbType.String;
                    _prikaz.Parameters.AddWithValue("@uzivatel", uzivatel).DbType = DbType.String;
                    _prikaz.Parameters.AddWithValue("@email", email).DbType = DbType.String;
                    _prikaz.Parameters.AddWithValue("@heslo", heslo).DbType = DbType.String;
                    _prikaz.Parameters.AddWithValue("@obrazek", obrazek).DbType = DbType.String;
                    _prikaz.Parameters.AddWithValue("@datum", datum).DbType = DbType.DateTime;
                    _prikaz.Parameters.AddWithValue("@aktivace", aktivace).DbType = DbType.String;
                    _prikaz.Parameters.AddWithValue("@stav", stav).DbType = DbType.Int32;
                    _prikaz.Parameters.AddWithValue("@sqlCe", sqlCe).DbType = DbType.Int32;
                    _prikaz.Parameters.AddWithValue("@mySql", mySql).DbType = DbType.Int32;

                    _prikaz.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Deletes every rating this user has for this spot before inserting, so after a successful
        /// call the pair has exactly one row. This also removes the duplicates that
        /// MySqlToSqlCeHodnoceni can create.
        /// </summary>
        public void UpdateHodnoceni(int id, int idSpotu, int hodnoceni, int idUzivatele, DateTime zverejneni, int sqlCe, int mySql)
        {
            _pripojeni = new SqlCeConnection(_pripojeniString);

            using (_pripojeni)
            {
                _pripojeni.Open();

                using (_prikaz = new SqlCeCommand("DELETE FROM hodnoceni WHERE id_spotu = @idSpotu AND id_uzivatele = @idUzivatele", _pripojeni))
                {
                    _prikaz.Parameters.AddWithValue("@idSpotu", idSpotu).DbType = DbType.Int32;
                    _prikaz.Parameters.AddWithValue("@idUzivatele", idUzivatele).DbType = DbType.Int32;

                    _prikaz.ExecuteNonQuery();
                }

                using (_prikaz = new SqlCeCommand("INSERT INTO hodnoceni(id, id_spotu, hodnoceni, id_uzivatele, zverejneni, sqlCe, mySql) VALUES(@id, @idSpotu, @hodnoceni, @idUzivatele, @zverejneni, @sqlCe, @mySql)", _pripojeni))
                {
                    _prikaz.Parameters.AddWithValue("@id", id).DbType = DbType.Int32;
                    _prikaz.Parameters.AddWithValue("@idSpotu", idSpotu).DbType = DbType.Int32;
                    _prikaz.Parameters.AddWithValue("@hodnoceni", hodnoceni).DbType = DbType.Int32;
                    _prikaz.Parameters.AddWithValue("@idUzivatele", idUzivatele).DbType = DbType.Int32;
                    _prikaz.Parameters.AddWithValue("@zverejneni", zverejneni).DbType = DbType.DateTime;
                    _prikaz.Parameters.AddWithValue("@sqlCe", sqlCe).DbType = DbType.Int32;
                    _prikaz.Parameters.AddWithValue("@mySql", mySql).DbType = DbType.Int32;

                    _prikaz.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Same delete-then-insert pattern as UpdateHodnoceni: afterwards the spot and user pair
        /// has one favourite row, with the flags passed in.
        /// </summary>
        public void UpdateOblibene(int id, int idSpotu, int idUzivatele, DateTime zverejneni, int sqlCe, int mySql)
        {
            _pripojeni = new SqlCeConnection(_pripojeniString);

            using (_pripojeni)
            {
                _pripojeni.Open();

                using (_prikaz = new SqlCeCommand("DELETE FROM oblibene WHERE id_spotu = @idSpotu AND id_uzivatele = @idUzivatele", _pripojeni))
                {
                    _prikaz.Parameters.AddWithValue("@idSpotu", idSpotu).DbType = DbType.Int32;
                    _prikaz.Parameters.AddWithValue("@idUzivatele", idUzivatele).DbType = DbType.Int32;

                    _prikaz.ExecuteNonQuery();
                }

                using (_prikaz = new SqlCeCommand("INSERT INTO oblibene(id, id_spotu, id_uzivatele, zverejneni, sqlCe, mySql) VALUES(@id, @idSpotu, @idUzivatele, @zverejneni, @sqlCe, @mySql)", _pripojeni))
                {
                    _prikaz.Parameters.AddWithValue("@id", id).DbType = DbType.Int32;
                    _prikaz.Parameters.AddWithValue("@idSpotu", idSpotu).DbType = DbType.Int32;
                    _prikaz.Parameters.AddWithValue("@idUzivatele", idUzivatele).DbType = DbType.Int32;
                    _prikaz.Parameters.AddWithValue("@zverejneni", zverejneni).DbType = DbType.DateTime;
                    _prikaz.Parameters.AddWithValue("@sqlCe", sqlCe).DbType = DbType.Int32;
                    _prikaz.Parameters.AddWithValue("@mySql", mySql).DbType = DbType.Int32;

                    _prikaz.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Replaces one spot row by deleting and inserting it. Ratings, images and favourites refer
        /// to the spot only by id_spotu and are not touched here, so they stay attached only while
        /// the id passed in is the spot's existing id.
        /// </summary>
        public void UpdateSpoty(int id, string url, string nazev, string popis, string praha, string adresa, string metro,
            string bus, string tramvaj, string mapa, string streetview, string panorama, string velikost, string povrch, string obtiznost,
            string typTreninku, DateTime zverejneni, string typSpotu, int idUzivatele, string zmena)
        {
            _pripojeni = new SqlCeConnection(_pripojeniString);

            using (_pripojeni)
            {
                _pripojeni.Open();

                // By default the old spot is found by its content fields and its owner, so a public
                // spot or another user's spot with the same content stays. When zmena is exactly
                // "ID" (case-sensitive), it is found by id instead.
                string odstraneniStarehoZaznamu = "DELETE FROM spoty WHERE nazev = @nazev AND popis = @popis AND praha = @praha AND adresa = @adresa AND mapa = @mapa AND id_uzivatele = @idUzivatele";

                if (zmena == "ID")
                {
                    odstraneniStarehoZaznamu = "DELETE FROM spoty WHERE id = @id";
                }

                using (_prikaz = new SqlCeCommand(odstraneniStarehoZaznamu, _pripojeni))
                {
                    // Tests zmena the same way as the check above, so the bound parameters always
                    // match the chosen DELETE text; with "ID" only @id is bound.
                    if (zmena == "ID")
                    {
                        _prikaz.Parameters.AddWithValue("@id", id).DbType = DbType.Int32;
                    }
                    else
                    {
                        _prikaz.Parameters.AddWithValue("@nazev", nazev).DbType = DbType.String;
                        _prikaz.Parameters.AddWithValue("@popis", popis).DbType = DbType.String;
                        _prikaz.Parameters.AddWithValue("@praha", praha).DbType = DbType.String;
                        _prikaz.Parameters.AddWithValue("@adresa", adresa).DbType = DbType.String;
                        _prikaz.Parameters.AddWithValue("@mapa", mapa).DbType = DbType.String;
                        _prikaz.Parameters.AddWithValue("@idUzivatele", idUzivatele).DbType = DbType.Int32;
                    }

                    _prikaz.ExecuteNonQuery();
                }

                // The inserted row always takes the passed id, whichever way the old row was
                // found.
                using (_prikaz = new SqlCeCommand("INSERT INTO spoty(id, url, nazev, popis, praha, adresa, metro, bus, tramvaj, mapa, streetview, panorama, velikost, povrch, obtiznost, typ_treninku, zverejneni, typ_spotu, id_uzivatele) VALUES(@id, @url, @nazev, @popis, @praha, @adresa, @metro, @bus, @tramvaj, @mapa, @streetview, @panorama, @velikost, @povrch, @obtiznost, @typTreninku, @zverejneni, @typSpotu, @idUzivatele)", _pripojeni))
                {
                    _prikaz.Parameters.AddWithValue("@id", id).DbType = DbType.Int32;
                    _prikaz.Parameters.AddWithValue("@url", url).DbType = DbType.String;
                    _prikaz.Parameters.AddWithValue("@nazev", nazev).DbType = DbType.String;
                    _prikaz.Parameters.AddWithValue("@popis", popis).DbType = DbType.String;
                    _prikaz.Parameters.AddWithValue("@praha", praha).DbType = DbType.String;
                    _prikaz.Parameters.AddWithValue("@adresa", adresa).DbType = DbType.String;
                    _prikaz.Parameters.AddWithValue("@metro", metro).DbType = DbType.String;
                    _prikaz.Parameters.AddWithValue("@bus", bus).DbType = DbType.String;
                    _prikaz.Parameters.AddWithValue("@tramvaj", tramvaj).DbType = DbType.String;
                    _prikaz.Parameters.AddWithValue("@mapa", mapa).DbType = DbType.String;
                    _prikaz.Parameters.AddWithValue("@streetview", streetview).DbType = DbType.String;
                    _prikaz.Parameters.AddWithValue("@panorama", panorama).DbType = DbType.String;
                    _prikaz.Parameters.AddWithValue("@velikost", velikost).DbType = DbType.String;
                    _prikaz.Parameters.AddWithValue("@povrch", povrch).DbType = DbType.String;
                    _prikaz.Parameters.AddWithValue("@obtiznost", obtiznost).DbType = DbType.String;
                    _prikaz.Parameters.AddWithValue("@typTreninku", typTreninku).DbType = DbType.String;
                    _prikaz.Parameters.AddWithValue("@zverejneni", zverejneni).DbType = DbType.DateTime;
                    _prikaz.Parameters.AddWithValue("@typSpotu", typSpotu).DbType = DbType.String;
                    _prikaz.Parameters.AddWithValue("@idUzivatele", idUzivatele).DbType = DbType.Int32;

                    _prikaz.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Finds the old row by spot, nahled and obrazek. If either path changed, nothing matches,
        /// the old row stays and a second row is inserted.
        /// </summary>
        public void UpdateObrazky(int id, int idSpotu, string nahled, string obrazek, string typObrazku, int idUzivatele)
        {
            _pripojeni = new SqlCeConnection(_pripojeniString);

            using (_pripojeni)
            {
                _pripojeni.Open();

                using (_prikaz = new SqlCeCommand("DELETE FROM obrazky WHERE id_spotu = @idSpotu AND nahled = @nahled AND obrazek = @obrazek", _pripojeni))
                {
                    _prikaz.Parameters.AddWithValue("@idSpotu", idSpotu).DbType = DbType.Int32;
                    _prikaz.Parameters.AddWithValue("@nahled", nahled).DbType = DbType.String;
                    _prikaz.Parameters.AddWithValue("@obrazek", obrazek).DbType = DbType.String;

                    _prikaz.ExecuteNonQuery();
                }


                using (_prikaz = new SqlCeCommand("INSERT INTO obrazky(id, id_spotu, nahled, obrazek, typ_obrazku, id_uzivatele) VALUES(@id, @idSpotu, @nahled, @obrazek, @typObrazku, @idUzivatele)", _pripojeni))
                {
                    _prikaz.Parameters.AddWithValue("@id", id).DbType = DbType.Int32;
                    _prikaz.Parameters.AddWithValue("@idSpotu", idSpotu).DbType = DbType.Int32;
                    _prikaz.Parameters.AddWithValue("@nahled", nahled).DbType = DbType.String;
                    _prikaz.Parameters.AddWithValue("@obrazek", obrazek).DbType = DbType.String;
                    _prikaz.Parameters.AddWithValue("@typObrazku", typObrazku).DbType = DbType.String;
                    _prikaz.Parameters.AddWithValue("@idUzivatele", idUzivatele).DbType = DbType.Int32;

                    _prikaz.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// tabulka and id are joined into the SQL text, so tabulka must be a bare table name such
        /// as "oblibene". An id that matches no row deletes nothing and raises no error.
        /// </summary>
        public void DeleteZaznam(int id, string tabulka)
        {
            _pripojeni = new SqlCeConnection(_pripojeniString);

            using (_pripojeni)
            {
                _pripojeni.Open();

                using (_prikaz = new SqlCeCommand("DELETE FROM " + tabulka + " WHERE id = " + id, _pripojeni))
                {
                    _prikaz.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Removes what belongs to a spot, in this order: its image rows, its preview folder, its
        /// favourites and its ratings. The spot row itself is not deleted here and stays in the
        /// spoty table.
        /// </summary>
        public void SmazaniPridruzenychZaznamuKeSpotu(int idSpotu, string urlSpotu)
        {
            _pripojeni = new SqlCeConnection(_pripojeniString);

            using (_pripojeni)
            {
                _pripojeni.Open();

                // Image rows are deleted before the SELECT below, so that query always sees no
                // images for this spot.
                using (_prikaz = new SqlCeCommand("DELETE FROM obrazky WHERE id_spotu = @idSpotu", _pripojeni))
                {
                    _prikaz.Parameters.AddWithValue("@idSpotu", idSpotu).DbType = DbType.Int32;

                    _prikaz.ExecuteNonQuery();
                }

                // An aggregate without GROUP BY always returns one row, even when no images are
                // left. The loop therefore runs once, and SmazaniNahledu deletes the preview folder
                // where there is one.
                using (_prikaz = new SqlCeCommand("SELECT MIN(nahled) as [obrazek] FROM obrazky WHERE id_spotu=@idSpotu", _pripojeni))
                {
                    _prikaz.Parameters.AddWithValue("@idSpotu", idSpotu).DbType = DbType.Int32;

                    using (_dataReader = _prikaz.ExecuteReader())
                    {
                        while (_dataReader.Read())
                        {
                            // SmazaniNahledu checks that urlSpotu resolves inside the preview root
                            // before deleting anything.
                            SmazaniNahledu(urlSpotu);
                        }
                    }
                }


                using (_prikaz = new SqlCeCommand("DELETE FROM oblibene WHERE id_spotu = @idSpotu", _pripojeni))
                {
                    _prikaz.Parameters.AddWithValue("@idSpotu", idSpotu).DbType = DbType.Int32;

                    _prikaz.ExecuteNonQuery();
                }

                using (_prikaz = new SqlCeCommand("DELETE FROM hodnoceni WHERE id_spotu = @idSpotu", _pripojeni))
                {
                    _prikaz.Parameters.AddWithValue("@idSpotu", idSpotu).DbType = DbType.Int32;

                    _prikaz.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Reports whether the preview folder exists and holds exactly one file per entry in
        /// Obrazky, counting files in every subfolder. With 12 images in the list, 11 or 13 files
        /// on disk both give false. An empty list with an existing but empty folder gives true.
        /// </summary>
        public bool ExistujiNahledy()
        {
            string cesta = AppDomain.CurrentDomain.BaseDirectory;

            if (!Directory.Exists(cesta + "img\\spoty\\nahledy\\"))
                return false;

            var pocetSouboru = Directory.EnumerateFiles(cesta + "img\\spoty\\nahledy", "*.*", SearchOption.AllDirectories)
                .Select(file => file).Count();

            if (Obrazky.Count != pocetSouboru || !Directory.Exists(cesta + "img\\spoty\\nahledy\\"))
            {
                return false;
            }
            else
                return true;
        }

        /// <summary>
        /// Prunes empty subfolders first, creating the preview root if it is missing. Then, for
        /// each image, it derives a folder and a file name from the nahled path and downloads the
        /// file only when it is not already on disk, so a repeated run fetches only new previews.
        /// </summary>
        void VytvoreniNahledu()
        {
            string cesta = AppDomain.CurrentDomain.BaseDirectory;

            SmazaniPrazdnychSlozek(cesta + "img\\spoty\\nahledy\\");

            foreach (var obrazek in Obrazky)
            {
                // The part before the last '/' becomes the folder: "abc/01.jpg" gives folder
                // "<base>img\spoty\nahledy\abc" and file "01.jpg", and "a/b/c.jpg" keeps "a/b" as
                // nested folders. Every nahled must contain a '/': with none, LastIndexOf returns
                // -1 and Substring throws ArgumentOutOfRangeException.
                string slozka = obrazek.Nahled.Substring(0, obrazek.Nahled.LastIndexOf("/"));
                slozka = cesta + "img\\spoty\\nahledy\\" + slozka;
                string nazevObrazku = obrazek.Nahled.Substring(obrazek.Nahled.LastIndexOf("/") + 1);
                // The remote path repeats the relative nahled path unchanged, so the server and
                // the local folders share one layout.
                string url = "http://www.nahledy.example/img/spoty/nahledy/" + obrazek.Nahled;

                // Skips any nahled whose resolved path lands outside the preview root, for example
                // one containing "..\..", before a folder is created or a file is downloaded.
                if (!LeziVeSlozce(slozka + @"\" + nazevObrazku, cesta + "img\\spoty\\nahledy\\"))
                    continue;

                // CreateDirectory creates any missing intermediate folders and does nothing when
                // the folder already exists.
                Directory.CreateDirectory(slozka);

                if (!File.Exists(slozka + @"\" + nazevObrazku))
                {
                    using (WebClient wc = new WebClient())
                    {
                        // A failed download throws WebException, which ends the loop and leaves
                        // the remaining previews unfetched until the next run.
                        wc.DownloadFile(url, slozka + @"\" + nazevObrazku);
                    }
                }
            }
        }

        void SmazaniNahledu(string urlSpotu)
        {
            string cesta = AppDomain.CurrentDomain.BaseDirectory;

            // urlSpotu names the spot's folder directly under the preview root, matching the
            // folder part of that spot's nahled paths.
            string slozka = cesta + "img\\spoty\\nahledy\\" + urlSpotu;

            if (!LeziVeSlozce(slozka, cesta + "img\\spoty\\nahledy\\"))
                return;

            // Only an existing folder is deleted: a spot created without photos has none.
            // Recursive true removes the folder together with all its files.
            if (Directory.Exists(slozka))
                Directory.Delete(slozka, true);
        }

        /// <summary>
        /// Path.GetFullPath resolves relative parts and ".." segments before the comparison. The
        /// trailing separator added to the base stops a sibling such as "nahledy2" from passing as
        /// inside "nahledy". The comparison ignores case, as Windows paths do.
        /// </summary>
        private static bool LeziVeSlozce(string cesta, string zakladniSlozka)
        {
            string plnaCesta = Path.GetFullPath(cesta);
            string zaklad = Path.GetFullPath(zakladniSlozka);

            if (!zaklad.EndsWith(Path.DirectorySeparatorChar.ToString()))
                zaklad += Path.DirectorySeparatorChar;

            return plnaCesta.StartsWith(zaklad, StringComparison.OrdinalIgnoreCase);
        }

        void SmazaniPrazdnychSlozek(string vychoziSlozka)
        {
            // A missing root is created, so GetDirectories below always gets a folder. If a file
            // already has that name, nothing is created and GetDirectories throws IOException.
            if (!Directory.Exists(vychoziSlozka) && !File.Exists(vychoziSlozka))
            {
                Directory.CreateDirectory(vychoziSlozka);
            }

            foreach (var slozka in Directory.GetDirectories(vychoziSlozka))
            {
                // Children are handled first, so the pruning works bottom-up. With a\b empty, b is
                // deleted first, which leaves a with no files and no subfolders, so a is deleted
                // next in the same pass.
                SmazaniPrazdnychSlozek(slozka);
                // Directory.Delete with recursive false would throw on a folder that still has
                // contents; the check ensures only fully empty folders reach it.
                if (Directory.GetFiles(slozka).Length == 0 &&
                    Directory.GetDirectories(slozka).Length == 0)
                    Directory.Delete(slozka, false);
            }
        }

        /// <summary>
        /// Takes the id from the caller and sets both flags to 1, unlike the two-argument overload,
        /// which numbers the row locally.
        /// </summary>
        public void PridaniSpotuDoOblibenych(int idSpotu, int idUzivatele, int id)
        {
            _pripojeni = new SqlCeConnection(_pripojeniString);

            using (_pripojeni)
            {
                _pripojeni.Open();

                using (_prikaz = new SqlCeCommand("INSERT INTO oblibene(id, id_spotu, id_uzivatele, zverejneni, sqlCe, mySql) VALUES(@id, @idSpotu, @idUzivatele, @zverejneni, 1, 1)", _pripojeni))
                {
                    _prikaz.Parameters.AddWithValue("@id", id).DbType = DbType.Int32;
                    _prikaz.Parameters.AddWithValue("@idSpotu", idSpotu).DbType = DbType.Int32;
                    _prikaz.Parameters.AddWithValue("@idUzivatele", idUzivatele).DbType = DbType.Int32;
                    _prikaz.Parameters.AddWithValue("@zverejneni", DateTime.Now).DbType = DbType.DateTime;

                    _prikaz.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Numbers the row with the next local id and sets sqlCe 1, mySql 0.
        /// PripravaOdebraniOblibene deletes a row with exactly this flag pair outright.
        /// </summary>
        public void PridaniSpotuDoOblibenych(int idSpotu, int idUzivatele)
        {
            _pripojeni = new SqlCeConnection(_pripojeniString);

            using (_pripojeni)
            {
                _pripojeni.Open();

                int id = ZiskaniId("oblibene");

                using (_prikaz = new SqlCeCommand("INSERT INTO oblibene(id, id_spotu, id_uzivatele, zverejneni, sqlCe, mySql) VALUES(@id, @idSpotu, @idUzivatele, @zverejneni, 1, 0)", _pripojeni))
                {
                    _prikaz.Parameters.AddWithValue("@id", id).DbType = DbType.Int32;
                    _prikaz.Parameters.AddWithValue("@idSpotu", idSpotu).DbType = DbType.Int32;
                    _prikaz.Parameters.AddWithValue("@idUzivatele", idUzivatele).DbType = DbType.Int32;
                    _prikaz.Parameters.AddWithValue("@zverejneni", DateTime.Now).DbType = DbType.DateTime;

                    _prikaz.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Deletes every favourite row for the pair, whatever its flags. The ids are joined into
        /// the text, and both are ints.
        /// </summary>
        public void OdebraniSpotuZOblibenych(int idSpotu, int idUzivatele)
        {
            _pripojeni = new SqlCeConnection(_pripojeniString);

            using (_pripojeni)
            {
                _pripojeni.Open();

                using (_prikaz = new SqlCeCommand("DELETE FROM oblibene WHERE id_spotu = " + idSpotu + " AND id_uzivatele = " + idUzivatele, _pripojeni))
                {
                    _prikaz.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Removes a favourite depending on its flags. A row with sqlCe 1, mySql 0, as written by
        /// the two-argument PridaniSpotuDoOblibenych, is deleted. Any other row is kept and
        /// re-flagged sqlCe 0, mySql 1.
        /// </summary>
        public void PripravaOdebraniOblibene(int idSpotu, int idUzivatele)
        {
            _pripojeni = new SqlCeConnection(_pripojeniString);

            using (_pripojeni)
            {
                int id = 0;
                int sqlCe = 0;
                int mySql = 0;

                _pripojeni.Open();

                using (_prikaz = new SqlCeCommand("SELECT id, sqlCe, mySql FROM oblibene WHERE id_spotu = @idSpotu AND id_uzivatele = @idUzivatele", _pripojeni))
                {
                    _prikaz.Parameters.AddWithValue("@idSpotu", idSpotu).DbType = DbType.Int32;
                    _prikaz.Parameters.AddWithValue("@idUzivatele", idUzivatele).DbType = DbType.Int32;

                    using (_dataReader = _prikaz.ExecuteReader())
                    {
                        // If several rows match, the last one read decides. If none match, id,
                        // sqlCe and mySql all stay 0.
                        while (_dataReader.Read())
                        {
                            id = Convert.ToInt32(_dataReader["id"].ToString());
                            // Convert.ToBoolean maps any non-zero flag to 1, so the check below
                            // sees only 0 or 1.
                            sqlCe = Convert.ToBoolean(_dataReader["sqlCe"]) ? 1 : 0;
                            mySql = Convert.ToBoolean(_dataReader["mySql"]) ? 1 : 0;
                        }
                    }
                }

                // With no matching row the flags are 0 and 0, so the else branch runs an UPDATE
                // that matches nothing and changes no data.
                if (sqlCe == 1 && mySql == 0)
                {
                    DeleteZaznam(id, "oblibene");
                }
                else
                {
                    // The row stays but is flagged sqlCe 0, mySql 1. The "oblíbené" search
                    // excludes exactly that pair, so the spot no longer appears among the user's
                    // favourites.
                    using (_prikaz = new SqlCeCommand("UPDATE oblibene SET sqlCe = 0, mySql = 1 WHERE id_spotu = @idSpotu AND id_uzivatele = @idUzivatele", _pripojeni))
                    {
                        _prikaz.Parameters.AddWithValue("@idSpotu", idSpotu).DbType = DbType.Int32;
                        _prikaz.Parameters.AddWithValue("@idUzivatele", idUzivatele).DbType = DbType.Int32;

                        _prikaz.ExecuteNonQuery();
                    }
                }
            }
        }

        /// <summary>
        /// Stores the rating under the id the caller supplies, with both flags set to 1 and the
        /// current local time as zverejneni.
        /// </summary>
        public void OhodnotitSpot(int idSpotu, int hodnoceni, int idUzivatele, int id)
        {
            _pripojeni = new SqlCeConnection(_pripojeniString);

            using (_pripojeni)
            {
                _pripojeni.Open();

                using (_prikaz = new SqlCeCommand("INSERT INTO hodnoceni(id, id_spotu, hodnoceni, id_uzivatele, zverejneni, sqlCe, mySql) VALUES(@id, @idSpotu, @hodnoceni, @idUzivatele, @zverejneni, 1, 1)", _pripojeni))
                {
                    _prikaz.Parameters.AddWithValue("@id", id).DbType = DbType.Int32;
                    _prikaz.Parameters.AddWithValue("@idSpotu", idSpotu).DbType = DbType.Int32;
                    _prikaz.Parameters.AddWithValue("@hodnoceni", hodnoceni).DbType = DbType.Int32;
                    _prikaz.Parameters.AddWithValue("@idUzivatele", idUzivatele).DbType = DbType.Int32;
                    _prikaz.Parameters.AddWithValue("@zverejneni", DateTime.Now).DbType = DbType.DateTime;

                    _prikaz.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Numbers the rating with the next local id and sets sqlCe 1, mySql 0. It does not check
        /// whether this user already rated the spot, so calling it twice gives two rows.
        /// </summary>
        public void OhodnotitSpot(int idSpotu, int hodnoceni, int idUzivatele)
        {
            _pripojeni = new SqlCeConnection(_pripojeniString);

            using (_pripojeni)
            {
                _pripojeni.Open();

                int id = ZiskaniId("hodnoceni");

                using (_prikaz = new SqlCeCommand("INSERT INTO hodnoceni(id, id_spotu, hodnoceni, id_uzivatele, zverejneni, sqlCe, mySql) VALUES(@id, @idSpotu, @hodnoceni, @idUzivatele, @zverejneni, 1, 0)", _pripojeni))
                {
                    _prikaz.Parameters.AddWithValue("@id", id).DbType = DbType.Int32;
                    _prikaz.Parameters.AddWithValue("@idSpotu", idSpotu).DbType = DbType.Int32;
                    _prikaz.Parameters.AddWithValue("@hodnoceni", hodnoceni).DbType = DbType.Int32;
                    _prikaz.Parameters.AddWithValue("@idUzivatele", idUzivatele).DbType = DbType.Int32;
                    _prikaz.Parameters.AddWithValue("@zverejneni", DateTime.Now).DbType = DbType.DateTime;

                    _prikaz.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Returns the user's rating for the spot as text, for example "4". It returns "" when
        /// there is none, and the last row read when there are several.
        /// </summary>
        public string ZiskatHodnoceni(int idUzivatele, int idSpotu)
        {
            var hodnoceni = "";
            _pripojeni = new SqlCeConnection(_pripojeniString);

            using (_pripojeni)
            {
                _pripojeni.Open();

                using (_prikaz = new SqlCeCommand("SELECT id_spotu, hodnoceni, id_uzivatele FROM hodnoceni WHERE id_uzivatele = @idUzivatele AND id_spotu = @idSpotu", _pripojeni))
                {
                    _prikaz.Parameters.AddWithValue("@idUzivatele", idUzivatele).DbType = DbType.Int32;
                    _prikaz.Parameters.AddWithValue("@idSpotu", idSpotu).DbType = DbType.Int32;

                    using (_dataReader = _prikaz.ExecuteReader())
                    {
                        while (_dataReader.Read())
                        {
                            hodnoceni = _dataReader["hodnoceni"].ToString();
                        }
                    }
                }
            }

            return hodnoceni;
        }

        /// <summary>
        /// Creates a user under the id the caller supplies, with both flags set to 1.
        /// </summary>
        public void RegistrovatSe(string uzivatel, string email, string heslo, int id)
        {
            // The password is replaced by the result of the HashPassword extension before it is
            // stored. PrihlasitSe applies the same call to the typed password, so the two values
            // compare equal.
            heslo = heslo.HashPassword();
            _pripojeni = new SqlCeConnection(_pripojeniString);

            using (_pripojeni)
            {
                _pripojeni.Open();

                // Every new user gets url '', obrazek 'default.png', stav 1 and the fixed aktivace
                // literal. The column list is ordered differently from the other user inserts, but
                // each value is bound by name.
                using (_prikaz = new SqlCeCommand("INSERT INTO uzivatele(id, uzivatel, url, email, heslo, obrazek, datum, stav, aktivace, sqlCe, mySql) VALUES(@id, @uzivatel, '', @email, @heslo, 'default.png', @datum, 1, '123456789', 1, 1)", _pripojeni))
                {
                    _prikaz.Parameters.AddWithValue("@id", id).DbType = DbType.Int32;
                    _prikaz.Parameters.AddWithValue("@uzivatel", uzivatel).DbType = DbType.String;
                    _prikaz.Parameters.AddWithValue("@email", email).DbType = DbType.String;
                    _prikaz.Parameters.AddWithValue("@heslo", heslo).DbType = DbType.String;
                    _prikaz.Parameters.AddWithValue("@datum", DateTime.Now).DbType = DbType.DateTime;

                    _prikaz.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Creates a user under the next local id, with sqlCe 1 and mySql 0.
        /// </summary>
        public void RegistrovatSe(string uzivatel, string email, string heslo)
        {
            heslo = heslo.HashPassword();
            _pripojeni = new SqlCeConnection(_pripojeniString);

            using (_pripojeni)
            {
                _pripojeni.Open();

                int id = ZiskaniId("uzivatele");

                using (_prikaz = new SqlCeCommand("INSERT INTO uzivatele(id, uzivatel, url, email, heslo, obrazek, datum, stav, aktivace, sqlCe, mySql) VALUES(@id, @uzivatel, '', @email, @heslo, 'default.png', @datum, 1, '123456789', 1, 0)", _pripojeni))
                {
                    _prikaz.Parameters.AddWithValue("@id", id).DbType = DbType.String;
                    _prikaz.Parameters.AddWithValue("@uzivatel", uzivatel).DbType = DbType.String;
                    _prikaz.Parameters.AddWithValue("@email", email).DbType = DbType.String;
                    _prikaz.Parameters.AddWithValue("@heslo", heslo).DbType = DbType.String;
                    _prikaz.Parameters.AddWithValue("@datum", DateTime.Now).DbType = DbType.DateTime;

                    _prikaz.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Looks up a user by email or user name together with the hashed password, and reports the
        /// result through the three ref parameters.
        /// </summary>
        public void PrihlasitSe(string jmenoEmail, string heslo, ref bool prihlaseniOk, ref string uzivatel, ref int id)
        {
            heslo = heslo.HashPassword();
            // Reset first so that a failed lookup reports false. uzivatel and id are left as the
            // caller passed them when no row matches.
            prihlaseniOk = false;

            _pripojeni = new SqlCeConnection(_pripojeniString);

            using (_pripojeni)
            {
                _pripojeni.Open();

                // The same input is bound to both @jmeno and @email, so it matches either column.
                using (_prikaz = new SqlCeCommand("SELECT id, email, uzivatel FROM uzivatele WHERE (email = @email OR uzivatel = @jmeno) AND heslo = @heslo", _pripojeni))
                {
                    _prikaz.Parameters.AddWithValue("@jmeno", jmenoEmail).DbType = DbType.String;
                    _prikaz.Parameters.AddWithValue("@email", jmenoEmail).DbType = DbType.String;
                    _prikaz.Parameters.AddWithValue("@heslo", heslo).DbType = DbType.String;

                    using (_dataReader = _prikaz.ExecuteReader())
                    {
                        while (_dataReader.Read())
                        {
                            prihlaseniOk = true;
                            uzivatel = _dataReader["uzivatel"].ToString();
                            // The direct cast requires the id column to come back as Int32, or it
                            // throws InvalidCastException. If several rows match, the last one
                            // read sets the outputs.
                            id = (int)_dataReader["id"];
                        }
                    }
                }
            }
        }
        #endregion

        #region Vyhledávání    
        /// <summary>
        /// Builds the search SQL from the form values. The placeholder texts "Zadejte název spotu",
        /// "Vyberte" and "Nezáleží", or an empty string, mean no filter for that field. Every other
        /// value becomes an AND clause.
        /// </summary>
        public string VybraniVysledku(string nazev, string castPrahy, string povrch, string obtiznost, string velikost, string typ, int idUzivatele)
        {
            // nazev is a substring match and the other fields are exact matches. For nazev
            // "Rock's", OsetreniHodnoty doubles the quote, giving AND nazev like '%Rock''s%'.
            nazev = (nazev == "Zadejte název spotu" || nazev == "") ? "" : "AND nazev like '%" + OsetreniHodnoty(nazev) + "%'";
            castPrahy = (castPrahy == "Vyberte" || castPrahy == "Nezáleží" || castPrahy == "") ? "" : "AND praha = '" + OsetreniHodnoty(castPrahy) + "'";
            povrch = (povrch == "Vyberte" || povrch == "Nezáleží" || povrch == "") ? "" : "AND povrch = '" + OsetreniHodnoty(povrch) + "'";
            obtiznost = (obtiznost == "Vyberte" || obtiznost == "Nezáleží" || obtiznost == "") ? "" : "AND obtiznost = '" + OsetreniHodnoty(obtiznost) + "'";
            velikost = (velikost == "Vyberte" || velikost == "Nezáleží" || velikost == "") ? "" : "AND velikost = '" + OsetreniHodnoty(velikost) + "'";
            typ = (typ == "Vyberte" || typ == "Nezáleží" || typ == "") ? "" : "AND typ_treninku = '" + OsetreniHodnoty(typ) + "'";
            // A guest, with idUzivatele 0, sees only rows whose typ_spotu is 'veřejný'. A
            // logged-in user also sees rows with their own s.id_uzivatele.
            var soukromy = idUzivatele == 0 ? " AND typ_spotu = 'veřejný' " : " AND (typ_spotu = 'veřejný' OR s.id_uzivatele = " + idUzivatele + ") ";

            // All fragments are ANDed, so their order does not change the result. Empty fragments
            // leave only extra spaces, which Trim removes at the ends.
            var where = nazev + " " + castPrahy + " " + obtiznost + " " + velikost + " " + typ + " " + povrch + " " + soukromy;
            where = " " + where.Trim() + " ";

            if (where.Trim() == "")
            {
                where = "";
            }

            return VytvoreniPrikazuVyhledavani(where);
        }

        /// <summary>
        /// Builds the search for one of the user's lists, chosen by uzivatelskaAkce. Any other
        /// value leaves the condition empty, so the query returns all spots with no visibility
        /// filter.
        /// </summary>
        public string VybraniVysledku(int idUzivatele, string uzivatelskaAkce)
        {
            var soukromy = idUzivatele == 0 ? " AND typ_spotu = 'veřejný' " : " AND (typ_spotu = 'veřejný' OR s.id_uzivatele = " + idUzivatele + ") ";
            string pridanaPodminka = "";


            switch (uzivatelskaAkce)
            {
                case "hodnocení":
                    // Restricts the search to spots this user has rated, through the joined
                    // hodnoceni rows.
                    pridanaPodminka = "AND h.id_uzivatele = " + idUzivatele + " " + soukromy;
                    break;
                case "oblíbené":
                    // Restricts the search to this user's favourites, leaving out rows that
                    // PripravaOdebraniOblibene flagged sqlCe 0, mySql 1.
                    pridanaPodminka = "AND o.id_uzivatele = " + idUzivatele + " AND NOT(o.sqlCe = 0 AND o.mySql = 1) " + soukromy;
                    break;
                case "vlastní":
                    // Only the user's own rows with typ_spotu 'soukromý'; no visibility fragment
                    // is added here.
                    pridanaPodminka = "AND s.id_uzivatele = " + idUzivatele + " AND typ_spotu = 'soukromý'";
                    break;
            }

            return VytvoreniPrikazuVyhledavani(pridanaPodminka);
        }

        /// <summary>
        /// Builds the unfiltered search, limited only by the same visibility rule as the other
        /// overloads.
        /// </summary>
        public string VybraniVysledku(int idUzivatele)
        {
            var soukromy = idUzivatele == 0 ? " AND typ_spotu = 'veřejný' " : " AND (typ_spotu = 'veřejný' OR s.id_uzivatele = " + idUzivatele + ") ";

            return VytvoreniPrikazuVyhledavani(soukromy);
        }

        /// <summary>
        /// WHERE 1=1 lets every fragment start with AND, and an empty fragment still gives valid
        /// SQL. The joined favourite rows repeat each rating once per favourite, which leaves the
        /// average unchanged, as in SpotyDoListu. The Czech column aliases become the DataSet
        /// column names, and ORDER BY uses the alias.
        /// </summary>
        string VytvoreniPrikazuVyhledavani(string where)
        {
            var vyhledavani =
                "SELECT s.id as [ID], nazev as [Název], praha AS [ČástPrahy], povrch AS [Povrch], obtiznost AS [ObtížnostSkoků], velikost as [Velikost], typ_treninku AS [TypTréninku], CAST(COALESCE(AVG(h.hodnoceni), 0) as numeric(10,2)) as [Hodnocení] FROM spoty s LEFT OUTER JOIN hodnoceni h ON s.id = h.id_spotu LEFT OUTER JOIN oblibene o ON s.id = o.id_spotu WHERE 1=1 "
                + where +
                " GROUP BY s.id, nazev, praha, povrch, obtiznost, velikost, typ_treninku " +
                "ORDER BY Název ASC";

            return vyhledavani;
        }

        /// <summary>
        /// Doubles single quotes so a value stays inside its SQL string literal; null comes back as
        /// null.
        /// </summary>
        static string OsetreniHodnoty(string hodnota)
        {
            return hodnota?.Replace("'", "''");
        }
        #endregion

        #region Načtení do DataSetu
        /// <summary>
        /// Runs any SELECT text, such as the one VybraniVysledku returns, and fills it into a table
        /// named "spoty". The DataSet is returned after the using block disposes the connection,
        /// and its filled rows remain usable.
        /// </summary>
        public DataSet NacteniZaznamu(string select)
        {
            _pripojeni = new SqlCeConnection(_pripojeniString);

            using (_pripojeni)
            {
                _pripojeni.Open();

                DataSet vyhledanySpot = new DataSet();

                _dataAdapter = new SqlCeDataAdapter(select, _pripojeni);
                _dataAdapter.Fill(vyhledanySpot, "spoty");

                return vyhledanySpot;
            }
        }

        /// <summary>
        /// Same as NacteniZaznamu, but it names the filled table "soukrome_spoty".
        /// </summary>
        public DataSet NacteniSoukromychSpotuVyhledavani(string select, int idUzivatele)
        {
            _pripojeni = new SqlCeConnection(_pripojeniString);

            using (_pripojeni)
            {
                _pripojeni.Open();

                DataSet vyhledanySpot = new DataSet();

                _dataAdapter = new SqlCeDataAdapter(select, _pripojeni);
                _dataAdapter.Fill(vyhledanySpot, "soukrome_spoty");

                return vyhledanySpot;
            }
        }
        #endregion
        #region Ostatní pomocné metody

        /// <summary>
        /// Needs _pripojeni to be open already; ZiskaniId makes sure it is. It returns the highest
        /// id in the table, or 0 for an empty table.
        /// </summary>
        int VyberId(string tabulka)
        {
            int id = 0;

            using (_prikaz = new SqlCeCommand("SELECT TOP 1 id FROM " + tabulka + " ORDER BY id DESC", _pripojeni))
            using (_dataReader = _prikaz.ExecuteReader())
            {
                while (_dataReader.Read())
                {
                    id = Convert.ToInt32(_dataReader["id"]);
                }
            }

            return id;
        }

        /// <summary>
        /// Gives the next id for a table as the highest existing id plus one. Ids 3 and 7 give 8,
        /// and an empty table gives 1. When _pripojeni is already open, as inside VytvoreniSpotu,
        /// the read uses that connection; otherwise a short-lived one is opened.
        /// </summary>
        public int ZiskaniId(string tabulka)
        {
            int id = 0;

            if (_pripojeni.State == ConnectionState.Open)
            {
                id = VyberId(tabulka);
            }
            else
            {
                _pripojeni = new SqlCeConnection(_pripojeniString);

                using (_pripojeni)
                {
                    _pripojeni.Open();
                    id = VyberId(tabulka);
                }
            }

            return id + 1;
        }

        #endregion
    }
}

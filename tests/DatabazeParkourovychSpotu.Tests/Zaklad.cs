/*
 * Gives every test a clean pair of stores. On construction it empties the five online tables and
 * points the local database at a new temporary folder; on disposal it deletes that folder. Static
 * helpers open a MySqlDatabaze on the configured server, run both synchronisations in order, and
 * run raw SQL with positional parameters. Other helpers insert online spots and users, count rows,
 * list result names and create local private spots.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using MySql.Data.MySqlClient;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DatabazeParkourovychSpotu.Tests
{
    /// <summary>
    /// Each test starts with empty online tables (MariaDB from tests/run.sh) and a new local database file.
    /// </summary>
    public abstract class Zaklad : IDisposable
    {
        /// <summary>
        /// The MySQL server, port, user and password come from environment variables, while the
        /// database name is always dpsc.
        /// </summary>
        static readonly string Server = Environment.GetEnvironmentVariable("DPSC_SERVER");
        static readonly string Port = Environment.GetEnvironmentVariable("DPSC_PORT");
        static readonly string Uzivatel = Environment.GetEnvironmentVariable("DPSC_USER");
        static readonly string Heslo = Environment.GetEnvironmentVariable("DPSC_PASSWORD");

        /// <summary>
        /// The folder name comes from a GUID, so each test instance gets its own folder under the
        /// temp path.
        /// </summary>
        readonly string _slozka = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

        protected Zaklad()
        {
            // TRUNCATE resets each table's auto-increment counter, so the first row in every table
            // gets id 1, which the tests with hard-coded ids rely on. All tests share these
            // tables, which is why parallel runs are switched off for the assembly.
            foreach (string tabulka in new[] { "spoty", "obrazky", "hodnoceni", "oblibene", "uzivatele" })
                Sql("TRUNCATE TABLE " + tabulka);

            Directory.CreateDirectory(_slozka);
            File.Copy(Path.Combine(AppContext.BaseDirectory, "DpscdbOffline.sql"), Path.Combine(_slozka, "DpscdbOffline.sql"));
            // DataDirectory fills the |DataDirectory| part of the local connection string, so this
            // test's local store lives in its own folder. The setting applies to the whole
            // process.
            AppDomain.CurrentDomain.SetData("DataDirectory", _slozka);
        }

        /// <summary>
        /// Deletes the folder recursively, with everything the test wrote there.
        /// </summary>
        public void Dispose() => Directory.Delete(_slozka, true);

        protected static MySqlDatabaze Online() => new MySqlDatabaze(Server, Port, "dpsc", Uzivatel, Heslo);

        // Both synchronisations, in the order of MainWindow.PripojeniKDatabazi.
        protected static void Synchronizace(MySqlDatabaze mySql, SqlCeDatabaze sqlCe)
        {
            mySql.SynchronizaceDat(sqlCe);
            sqlCe.SynchronizaceDat(mySql);
        }

        protected static object Sql(string prikaz, params object[] hodnoty)
        {
            using (var spojeni = new MySqlConnection($"Server={Server};Port={Port};Database=dpsc;Uid={Uzivatel};Pwd={Heslo};charset=utf8"))
            using (var sql = new MySqlCommand(prikaz, spojeni))
            {
                spojeni.Open();
                for (int i = 0; i < hodnoty.Length; i++)
                    sql.Parameters.AddWithValue("@p" + i, hodnoty[i]);
                // Each call opens its own connection and binds values to @p0, @p1 and so on by
                // position. It returns the first column of the first result set, which for an
                // INSERT followed by SELECT LAST_INSERT_ID() is the new id.
                return sql.ExecuteScalar();
            }
        }

        /// <summary>
        /// Inserts a public spot with a fixed description and address, using the slug of its name
        /// as url, and returns the new id.
        /// </summary>
        protected static int SpotOnline(string nazev, string praha, string povrch, string obtiznost, string velikost, string typ)
        {
            return Convert.ToInt32(Sql("INSERT INTO spoty(url, nazev, popis, praha, adresa, metro, bus, tramvaj, mapa, streetview, panorama, velikost, povrch, obtiznost, typ_treninku, zverejneni) " +
                "VALUES(@p0, @p1, 'Popis spotu pro parkour.', @p2, 'Adresa 1', 'Metro A', '', '', '', '', '', @p3, @p4, @p5, @p6, '2026-01-02 03:04:05'); SELECT LAST_INSERT_ID()",
                Extensions.CreateUrl(nazev), nazev, praha, velikost, povrch, obtiznost, typ));
        }

        protected static int UzivatelOnline(string jmeno, string heslo)
        {
            return Convert.ToInt32(Sql("INSERT INTO uzivatele(url, uzivatel, email, heslo, obrazek, datum, aktivace, stav) " +
                "VALUES('', @p0, @p1, @p2, 'default.png', '2026-01-02 03:04:05', '123456789', 1); SELECT LAST_INSERT_ID()",
                jmeno, jmeno + "@example.cz", heslo.HashPassword()));
        }

        protected static long Pocet(string tabulkaPodminka, params object[] hodnoty) => Convert.ToInt64(Sql("SELECT COUNT(*) FROM " + tabulkaPodminka, hodnoty));

        /// <summary>
        /// The names are sorted so that comparisons do not depend on the order of the rows.
        /// </summary>
        protected static string[] Nazvy(DataSet data, string tabulka = "spoty") =>
            data.Tables[tabulka].Rows.Cast<DataRow>().Select(r => r["Název"].ToString()).OrderBy(n => n).ToArray();

        // A private spot created as NovySpot does offline.
        protected static int SoukromySpot(SqlCeDatabaze sqlCe, string nazev, int idUzivatele)
        {
            // Returns the id the local store gives the spot; the address and the transport fields
            // stay empty.
            return sqlCe.VytvoreniSpotu("", nazev, "Popis vlastního spotu na trénink.", "Praha 3", "", "", "", "", "", "", "",
                "Malý spot", "Beton", "Expert", "Skoky", DateTime.Now, "soukromý", idUzivatele);
        }
    }
}

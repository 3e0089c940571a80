// Stand-in for SQL Server Compact 4.0 (System.Data.SqlServerCe), which is Windows-only native code:
// the local database is an SQLite file, handled by Microsoft.Data.Sqlite.
using System.IO;
using Microsoft.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    /// <summary>
    /// Připojení k místní databázi. "Data Source" smí obsahovat |DataDirectory| (data "DataDirectory" domény
    /// aplikace, jinak složka programu) a cestu s obrácenými lomítky. Neexistující soubor se při otevření vytvoří
    /// ze skriptu schématu stejného jména s příponou .sql.
    /// </summary>
    public sealed class SqlCeConnection : IDisposable
    {
        private readonly string _soubor;

        internal SqliteConnection Spojeni { get; }

        public SqlCeConnection(string connectionString)
        {
            var retezec = new Common.DbConnectionStringBuilder { ConnectionString = connectionString };
            string slozka = AppDomain.CurrentDomain.GetData("DataDirectory") as string ?? AppDomain.CurrentDomain.BaseDirectory;

            _soubor = Path.GetFullPath(((string)retezec["Data Source"]).Replace("|DataDirectory|", slozka).Replace('\\', Path.DirectorySeparatorChar));
            Spojeni = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = _soubor }.ToString());
        }

        public ConnectionState State => Spojeni.State;

        public void Open()
        {
            bool novaDatabaze = !File.Exists(_soubor);

            Spojeni.Open();

            if (novaDatabaze)
                using (SqliteCommand schema = Spojeni.CreateCommand())
                {
                    schema.CommandText = File.ReadAllText(Path.ChangeExtension(_soubor, ".sql"));
                    schema.ExecuteNonQuery();
                }
        }

        public void Dispose() => Spojeni.Dispose();
    }
}

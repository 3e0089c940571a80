// Stand-in for SQL Server Compact 4.0 (System.Data.SqlServerCe), which is Windows-only native code:
// the local database is an SQLite file, handled by Microsoft.Data.Sqlite.
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    /// <summary>
    /// Příkaz SQL Server Compact. Co SQLite nezná, se převede: "SELECT TOP n ..." na "... LIMIT n" a
    /// "CAST(x AS numeric(p,s)) AS [sloupec]" na ROUND(x, s), jehož hodnotu čtečka vrací jako decimal.
    /// </summary>
    public sealed class SqlCeCommand : IDisposable
    {
        private readonly SqliteCommand _prikaz;

        // Sloupce s CAST na numeric a jejich počet desetinných míst.
        private readonly Dictionary<string, int> _desetinneSloupce = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);

        public SqlCeCommand(string commandText, SqlCeConnection connection)
        {
            string prikaz = Regex.Replace(commandText, @"^\s*SELECT\s+TOP\s+(\d+)\s+(.*)$", "SELECT $2 LIMIT $1",
                RegexOptions.IgnoreCase | RegexOptions.Singleline);

            prikaz = Regex.Replace(prikaz, @"CAST\((?<vyraz>.+?)\s+AS\s+numeric\(\d+\s*,\s*(?<mista>\d+)\)\)\s+AS\s+\[(?<sloupec>[^\]]+)\]", shoda =>
            {
                _desetinneSloupce[shoda.Groups["sloupec"].Value] = int.Parse(shoda.Groups["mista"].Value);

                return "ROUND(" + shoda.Groups["vyraz"].Value + ", " + shoda.Groups["mista"].Value + ") AS [" + shoda.Groups["sloupec"].Value + "]";
            }, RegexOptions.IgnoreCase | RegexOptions.Singleline);

            _prikaz = connection.Spojeni.CreateCommand();
            _prikaz.CommandText = prikaz;
        }

        public SqliteParameterCollection Parameters => _prikaz.Parameters;

        public int ExecuteNonQuery() => _prikaz.ExecuteNonQuery();

        public SqlCeDataReader ExecuteReader() => new SqlCeDataReader(_prikaz.ExecuteReader(), _desetinneSloupce);

        public void Dispose() => _prikaz.Dispose();
    }
}

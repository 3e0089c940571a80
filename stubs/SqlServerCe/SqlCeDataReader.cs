// Stand-in for SQL Server Compact 4.0 (System.Data.SqlServerCe), which is Windows-only native code:
// the local database is an SQLite file, handled by Microsoft.Data.Sqlite.
using System.Collections.Generic;
using System.Globalization;
using Microsoft.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    /// <summary>
    /// Čtení výsledků. Hodnoty mají typ podle deklarace sloupce jako v SQL Server Compact: INT jako Int32,
    /// DATETIME jako DateTime, FLOAT jako double, NVARCHAR jako string, CAST na numeric jako zaokrouhlený decimal
    /// a NULL jako DBNull.
    /// </summary>
    public sealed class SqlCeDataReader : IDisposable
    {
        private readonly SqliteDataReader _ctenar;
        private readonly Dictionary<string, int> _desetinneSloupce;

        internal SqlCeDataReader(SqliteDataReader ctenar, Dictionary<string, int> desetinneSloupce)
        {
            _ctenar = ctenar;
            _desetinneSloupce = desetinneSloupce;
        }

        internal int FieldCount => _ctenar.FieldCount;

        public bool Read() => _ctenar.Read();

        public object this[string name] => Hodnota(_ctenar.GetOrdinal(name));

        internal string Nazev(int sloupec) => _ctenar.GetName(sloupec);

        internal Type Typ(int sloupec)
        {
            if (_desetinneSloupce.ContainsKey(Nazev(sloupec)))
                return typeof(decimal);

            switch (_ctenar.GetDataTypeName(sloupec).Split('(')[0].Trim().ToUpperInvariant())
            {
                case "INT": return typeof(int);
                case "DATETIME": return typeof(DateTime);
                case "FLOAT": return typeof(double);
                case "NVARCHAR": return typeof(string);
                default: return _ctenar.GetFieldType(sloupec);
            }
        }

        internal object Hodnota(int sloupec)
        {
            if (_ctenar.IsDBNull(sloupec))
                return DBNull.Value;

            Type typ = Typ(sloupec);

            if (typ == typeof(decimal))
                return Math.Round(_ctenar.GetDecimal(sloupec), _desetinneSloupce[Nazev(sloupec)], MidpointRounding.AwayFromZero);
            if (typ == typeof(DateTime))
                return _ctenar.GetDateTime(sloupec);

            return Convert.ChangeType(_ctenar.GetValue(sloupec), typ, CultureInfo.InvariantCulture);
        }

        public void Dispose() => _ctenar.Dispose();
    }
}

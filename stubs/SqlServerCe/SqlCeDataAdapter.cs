// Stand-in for SQL Server Compact 4.0 (System.Data.SqlServerCe), which is Windows-only native code:
// the local database is an SQLite file, handled by Microsoft.Data.Sqlite.
namespace System.Data.SqlServerCe
{
    /// <summary>
    /// Naplnění DataSetu výsledkem dotazu: nová tabulka daného jména se sloupci typů podle SqlCeDataReader.
    /// </summary>
    public sealed class SqlCeDataAdapter
    {
        private readonly string _select;
        private readonly SqlCeConnection _pripojeni;

        public SqlCeDataAdapter(string selectCommandText, SqlCeConnection selectConnection)
        {
            _select = selectCommandText;
            _pripojeni = selectConnection;
        }

        public int Fill(DataSet dataSet, string srcTable)
        {
            DataTable tabulka = dataSet.Tables.Add(srcTable);

            using (var prikaz = new SqlCeCommand(_select, _pripojeni))
            using (SqlCeDataReader ctenar = prikaz.ExecuteReader())
            {
                for (int i = 0; i < ctenar.FieldCount; i++)
                    tabulka.Columns.Add(ctenar.Nazev(i), ctenar.Typ(i));

                while (ctenar.Read())
                {
                    object[] radek = new object[ctenar.FieldCount];

                    for (int i = 0; i < radek.Length; i++)
                        radek[i] = ctenar.Hodnota(i);

                    tabulka.Rows.Add(radek);
                }

                return tabulka.Rows.Count;
            }
        }
    }
}

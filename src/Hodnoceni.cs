/*
 * Holds one user's star rating of a spot as a plain data object. The constructor copies each
 * argument into the matching property. The tests expect SqlCe and MySql both to be 1 once a
 * synchronisation has put the rating in both stores.
 */
namespace DatabazeParkourovychSpotu
{
    /// <summary>
    /// Hodnocení spotu uživatelem (1 - 5 hvězdiček).
    /// </summary>
    public class Hodnoceni
    {
        public int ID { get; set; }
        public int IdSpotu { get; set; }
        public int HodnoceniSpotu { get; set; }
        public int IdUzivatele { get; set; }
        public string Zverejneni { get; set; }
        public int SqlCe { get; set; } //pomocný parametr, zda je hodnocení v SQL Server Compact
        public int MySql { get; set; } //pomocný parametr, zda je hodnocení v MySQL

        public Hodnoceni(int id, int idSpotu, int hodnoceni, int idUzivatele, string zverejneni, int sqlCe, int mySql)
        {
            ID = id;
            IdSpotu = idSpotu;
            HodnoceniSpotu = hodnoceni;
            IdUzivatele = idUzivatele;
            Zverejneni = zverejneni;
            SqlCe = sqlCe;
            MySql = mySql;
        }
    }
}

/*
 * Holds one user record: 11 read/write properties set by a single constructor, with no validation.
 * The login window reads UzivatelskeJmeno and Email for case-insensitive duplicate checks.
 */
namespace DatabazeParkourovychSpotu
{
    public class Uzivatel
    {
        #region Vlastnosti
        public int ID { get; set; }
        public string Url { get; set; }
        /// <summary>
        /// The registration checks call ToLower on this and on Email, so neither should be null in
        /// the loaded user lists.
        /// </summary>
        public string UzivatelskeJmeno { get; set; }
        public string Email { get; set; }
        public string Heslo { get; set; }
        public string Obrazek { get; set; }
        public string Datum { get; set; }
        public string Aktivace { get; set; }
        public int Stav { get; set; }
        /// <summary>
        /// SqlCe and MySql are plain ints copied as given; this class gives them no meaning.
        /// </summary>
        public int SqlCe { get; set; }
        public int MySql { get; set; }
        #endregion

        /// <summary>
        /// Kontruktor pro uživatele.
        /// </summary>
        public Uzivatel(int id, string url, string uzivatelskeJmeno, string email, string heslo, string obrazek, string datum, string aktivace, int stav, int sqlCe, int mySql)
        {
            // Every argument maps to the property of the same name in the same order.
            ID = id;
            Url = url;
            UzivatelskeJmeno = uzivatelskeJmeno;
            Email = email;
            Heslo = heslo;
            Obrazek = obrazek;
            Datum = datum;
            Aktivace = aktivace;
            Stav = stav;
            SqlCe = sqlCe;
            MySql = mySql;
        }
    }
}

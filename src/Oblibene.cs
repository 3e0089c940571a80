namespace DatabazeParkourovychSpotu
{
    /// <summary>
    /// A user's favourite spot. The constructor takes id, spot id and user id as adjacent ints, so
    /// swapped arguments still compile.
    /// </summary>
    public class Oblibene
    {
        public int ID { get; set; }
        public int IdSpotu { get; set; }
        public int IdUzivatele { get; set; }
        public string Zverejneni { get; set; }
        public int SqlCe { get; set; } //pomocný parametr, aby se nenačítaly oblíbené spoty u spotů, které jsou odstraněny MySQL (kvůli odlišnosti generovaného ID spotu)
        public int MySql { get; set; } //pomocný parametr, aby se nenačítaly oblíbené spoty u spotů, které jsou odstraněny MySQL (kvůli odlišnosti generovaného ID spotu)

        public Oblibene(int id, int idSpotu, int idUzivatele, string zverejneni, int sqlCe, int mySql)
        {
            ID = id;
            IdSpotu = idSpotu;
            IdUzivatele = idUzivatele;
            Zverejneni = zverejneni;
            SqlCe = sqlCe;
            MySql = mySql;
        }
    }
}

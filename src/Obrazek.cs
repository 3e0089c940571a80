namespace DatabazeParkourovychSpotu
{
    /// <summary>
    /// Jedná se o třídu Obrázek (pro ukádání obrázků a jejich následné načítání z bezměného umístění na disku.
    /// Obrázek obsahuje unikátní ID obrázku a ID spotu, návaznost na Spot, adresu složek s uloženým náhledem a fotografii a typ spotu, pro který informaci ukládáme.
    /// </summary>
    public class Obrazek
    {
        public int ID { get; set; }
        public int IdSpotu { get; set; }
        public string Nahled { get; set; }
        public string Fotka { get; set; }
        public string TypObrazku { get; set; }
        public int IdUzivatele { get; set; }

        /// <summary>
        /// Arguments follow the property order. Id, spot id and user id are ints, while nahled,
        /// fotka and typObrazku are strings, so a swapped pair still compiles.
        /// </summary>
        public Obrazek(int id, int idSpotu, string nahled, string fotka, string typObrazku, int idUzivatele)
        {
            ID = id;
            IdSpotu = idSpotu;
            Nahled = nahled;
            Fotka = fotka;
            TypObrazku = typObrazku;
            IdUzivatele = idUzivatele;
        }
    }
}

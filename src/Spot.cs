/*
 * Holds one spot record: a plain data class with 21 read/write properties, set all at once by the
 * constructor. There is no validation or logic.
 */
namespace DatabazeParkourovychSpotu
{
    public class Spot
    {
        #region Vlastnosti
        /// <summary>
        /// ID is the spot's own key, while IdUzivatele at the end holds the id of a user.
        /// </summary>
        public int ID { get; set; }
        public string Url { get; set; }
        public string Nazev { get; set; }
        public string Popis { get; set; }
        public string Praha { get; set; }
        public string Adresa { get; set; }
        public string Metro { get; set; }
        public string Bus { get; set; }
        public string Tramvaj { get; set; }
        public string Mapa { get; set; }
        public string Streetview { get; set; }
        public string Panorama { get; set; }
        public string Velikost { get; set; }
        public string Povrch { get; set; }
        public string Typ { get; set; }
        public string Obtiznost { get; set; }
        /// <summary>
        /// Hodnoceni is the only floating-point field; the other properties except the two ids are
        /// strings.
        /// </summary>
        public float Hodnoceni { get; set; }
        public string Obrazek { get; set; }
        public string Zverejneni { get; set; }
        public string TypSpotu { get; set; }
        public int IdUzivatele { get; set; }
        #endregion

        /// <summary>
        /// Kontruktor pro nový spot s id.
        /// </summary>
        public Spot(int id, string url, string nazev, string popis, string praha, string adresa, string metro, string bus, string tramvaj, string mapa, string streetview, string panorama, string velikost, string povrch, string typ, string obtiznost, float hodnoceni, string obrazek, string zverejneni, string typSpotu, int idUzivatele)
        {
            // Each parameter is copied to the property of the same name in declaration order;
            // nulls and empty strings are stored as given.
            ID = id;
            Url = url;
            Nazev = nazev;
            Popis = popis;
            Praha = praha;
            Adresa = adresa;
            Metro = metro;
            Bus = bus;
            Tramvaj = tramvaj;
            Mapa = mapa;
            Streetview = streetview;
            Panorama = panorama;
            Velikost = velikost;
            Povrch = povrch;
            Typ = typ;
            Obtiznost = obtiznost;
            Hodnoceni = hodnoceni;
            Obrazek = obrazek;
            Zverejneni = zverejneni;
            TypSpotu = typSpotu;
            IdUzivatele = idUzivatele;
        }
    }
}

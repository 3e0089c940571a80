/*
 * Checks how a synchronisation settles clashes between the online MySQL tables and the local
 * store. Edits and deletions made online overwrite or remove the local copies. Private spots and
 * pictures whose ids were taken online move to a free id. Pairs of spot and user deleted online
 * are not uploaded again, and online user names and passwords win. Each case syncs once, changes
 * the online tables directly through Sql, then builds a new SqlCeDatabaze and syncs again.
 */
using System.Linq;
using Xunit;

namespace DatabazeParkourovychSpotu.Tests
{
    /// <summary>
    /// The rules of the synchronisation that the start and the reconnect rest on.
    /// </summary>
    public class SynchronizaceTests : Zaklad
    {
        /// <summary>
        /// After the tables are truncated, the spots get ids 1 and 2 and the pictures ids 1 and 2.
        /// The first sync copies these ids, so the private spot created afterwards takes local id
        /// 3.
        /// </summary>
        [Fact]
        public void SpotyAObrazky_ZmenaASmazaniOnlinePrevladajiSoukromeDostanouNoveId()
        {
            int ladronka = SpotOnline("Park Ladronka", "Praha 6", "Tráva", "Začátečník", "Velký spot", "Flow");
            int zidky = SpotOnline("Stodůlky zídky", "Praha 5", "Beton", "Pokročilý", "Malý spot", "Skoky");
            Sql("INSERT INTO obrazky(id_spotu, nahled, obrazek) VALUES(@p0, 'park-ladronka/a_thumb.jpg', 'park-ladronka/a.jpg'), " +
                "(@p0, 'park-ladronka/b_thumb.jpg', 'park-ladronka/b.jpg')", ladronka);
            var sqlCe = new SqlCeDatabaze();
            Synchronizace(Online(), sqlCe);
            int vlastni = SoukromySpot(sqlCe, "Moje zídka", 1);
            sqlCe.VytvoreniObrazku(sqlCe, vlastni, "moje-zidka/zed_thumb.jpg", "", "soukromý", 1);

            // Edited and deleted on the website, where a new spot and picture take the ids of the private ones.
            Sql("UPDATE spoty SET nazev = 'Ladronka', obtiznost = 'Expert' WHERE id = @p0", ladronka);
            Sql("DELETE FROM spoty WHERE id = @p0", zidky);
            Sql("UPDATE obrazky SET nahled = 'ladronka/a_thumb.jpg', obrazek = 'ladronka/a.jpg' WHERE id = 1");
            Sql("DELETE FROM obrazky WHERE id = 2");
            int kampa = SpotOnline("Kampa", "Praha 1", "Kámen", "Pokročilý", "Velký spot", "Flow");
            // The second picture reuses the private picture's preview path, to show that a
            // matching preview alone does not merge the two.
            Sql("INSERT INTO obrazky(id_spotu, nahled, obrazek) VALUES(@p0, 'kampa/a_thumb.jpg', 'kampa/a.jpg'), (@p0, 'moje-zidka/zed_thumb.jpg', 'kampa/b.jpg')", kampa);
            // Deleting row 2 does not lower MySQL's counter, so kampa gets 3, the private spot's
            // local id. This equality makes sure the clash really happens.
            Assert.Equal(vlastni, kampa);
            // A public spot like the private one in name, description, address and map; the picture above has its spot and preview.
            int kopie = SpotOnline("Moje zídka", "Praha 8", "Beton", "Expert", "Malý spot", "Skoky");
            // With this description and an empty address, kopie matches the fields SoukromySpot
            // gives the private spot, yet it must stay a separate public row.
            Sql("UPDATE spoty SET popis = 'Popis vlastního spotu na trénink.', adresa = '' WHERE id = @p0", kopie);
            // As on reconnect, a new SqlCeDatabaze is made before the second synchronisation.
            sqlCe = new SqlCeDatabaze();
            Synchronizace(Online(), sqlCe);

            // The private spot and picture are kept under the next ids MySQL gives.
            Assert.Equal(new[] { (ladronka, "Ladronka", "Expert", "veřejný"), (kampa, "Kampa", "Pokročilý", "veřejný"), (kopie, "Moje zídka", "Expert", "veřejný"), (kopie + 1, "Moje zídka", "Expert", "soukromý") },
                SqlCeDatabaze.Spoty.OrderBy(s => s.ID).Select(s => (s.ID, s.Nazev, s.Obtiznost, s.TypSpotu)));
            // Picture 2 is gone and picture 1 carries the new online paths. The private picture
            // moved from 3 to 5, MySQL's next id after 4, and keeps its empty full-size path.
            Assert.Equal(new[] { (1, "ladronka/a_thumb.jpg", "ladronka/a.jpg"), (3, "kampa/a_thumb.jpg", "kampa/a.jpg"), (4, "moje-zidka/zed_thumb.jpg", "kampa/b.jpg"), (5, "moje-zidka/zed_thumb.jpg", "") },
                SqlCeDatabaze.Obrazky.OrderBy(o => o.ID).Select(o => (o.ID, o.Nahled, o.Fotka)));
            // The private spot and picture are not uploaded, so each online table holds only its
            // three public rows.
            Assert.Equal(3, Pocet("spoty"));
            Assert.Equal(3, Pocet("obrazky"));
        }

        /// <summary>
        /// The first sync brings nothing, so the two private spots and their pictures get local ids
        /// 1 and 2.
        /// </summary>
        [Fact]
        public void SoukromeSpotyAObrazky_NoveIdZMySqlNepatriJinemuMistnimu()
        {
            var sqlCe = new SqlCeDatabaze();
            Synchronizace(Online(), sqlCe);
            int prvni = SoukromySpot(sqlCe, "Moje zídka", 1);
            int druhy = SoukromySpot(sqlCe, "Druhá zídka", 1);
            sqlCe.VytvoreniObrazku(sqlCe, prvni, "moje-zidka/zed_thumb.jpg", "", "soukromý", 1);
            sqlCe.VytvoreniObrazku(sqlCe, druhy, "druha-zidka/zed_thumb.jpg", "", "soukromý", 1);

            // The website's next spot and picture take the first private ids; MySQL's next ones are the second's.
            int kampa = SpotOnline("Kampa", "Praha 1", "Kámen", "Pokročilý", "Velký spot", "Flow");
            Sql("INSERT INTO obrazky(id_spotu, nahled, obrazek) VALUES(@p0, 'kampa/a_thumb.jpg', 'kampa/a.jpg')", kampa);
            sqlCe = new SqlCeDatabaze();
            Synchronizace(Online(), sqlCe);

            // Kampa took id 1. MySQL's next id, 2, is still held locally by druhy, so the first
            // private spot moves on to 3 rather than overwrite it.
            Assert.Equal(new[] { (kampa, "Kampa"), (druhy, "Druhá zídka"), (druhy + 1, "Moje zídka") }, SqlCeDatabaze.Spoty.OrderBy(s => s.ID).Select(s => (s.ID, s.Nazev)));
            // Pictures follow the same rule, in id order: the online one at 1, druhy's at 2, and
            // the moved one at 3.
            Assert.Equal(new[] { "kampa/a_thumb.jpg", "druha-zidka/zed_thumb.jpg", "moje-zidka/zed_thumb.jpg" }, SqlCeDatabaze.Obrazky.OrderBy(o => o.ID).Select(o => o.Nahled));
        }

        /// <summary>
        /// One user, id 1, rates ladronka 3 and zidky 4 and favours both; the first sync copies all
        /// four rows locally.
        /// </summary>
        [Fact]
        public void HodnoceniAOblibene_SmazaneOnlineSeOdeberouDvojiceSpotUzivatelSeNenahrajeZnovu()
        {
            int ladronka = SpotOnline("Park Ladronka", "Praha 6", "Tráva", "Začátečník", "Velký spot", "Flow");
            int zidky = SpotOnline("Stodůlky zídky", "Praha 5", "Beton", "Pokročilý", "Malý spot", "Skoky");
            int petr = UzivatelOnline("petr", "heslo");
            Sql("INSERT INTO hodnoceni(id_spotu, hodnoceni, id_uzivatele, zverejneni) VALUES(@p0, 3, @p2, '2026-01-02 03:04:05'), (@p1, 4, @p2, '2026-01-02 03:04:05')", ladronka, zidky, petr);
            Sql("INSERT INTO oblibene(id_spotu, id_uzivatele, zverejneni) VALUES(@p0, @p2, '2026-01-02 03:04:05'), (@p1, @p2, '2026-01-02 03:04:05')", ladronka, zidky, petr);
            var sqlCe = new SqlCeDatabaze();
            Synchronizace(Online(), sqlCe);

            // Removed on the website, and given again offline for a spot that already has them online.
            Sql("DELETE FROM hodnoceni WHERE id_spotu = @p0", zidky);
            Sql("DELETE FROM oblibene WHERE id_spotu = @p0", zidky);
            // The offline rating 5 and the offline favourite repeat a pair of spot and user that
            // already exists online.
            sqlCe.OhodnotitSpot(ladronka, 5, petr);
            sqlCe.PridaniSpotuDoOblibenych(ladronka, petr);
            sqlCe = new SqlCeDatabaze();
            Synchronizace(Online(), sqlCe);

            // Both online deletions hold, and the offline duplicates are not added, so one rating
            // and one favourite remain online.
            Assert.Equal(1, Pocet("hodnoceni"));
            Assert.Equal(1, Pocet("oblibene"));
            // The online value 3 beats the offline 5, zidky's rows are gone locally, and the kept
            // rating is flagged as present in both stores.
            Assert.Equal(new[] { (ladronka, 3, 1, 1) }, SqlCeDatabaze.Hodnoceni.Select(h => (h.IdSpotu, h.HodnoceniSpotu, h.SqlCe, h.MySql)));
            Assert.Equal(new[] { (ladronka, 1, 1) }, SqlCeDatabaze.Oblibene.Select(o => (o.IdSpotu, o.SqlCe, o.MySql)));
        }

        /// <summary>
        /// Two users are online with ids 1 and 2. Before any sync, a user with the second user's
        /// name but a different e-mail and password registers only locally.
        /// </summary>
        [Fact]
        public void Uzivatele_JmenoObsazeneAHesloZmeneneOnlineVyhravaji()
        {
            UzivatelOnline("karel", "heslo");
            int petr = UzivatelOnline("petr", "heslo");
            var sqlCe = new SqlCeDatabaze();
            sqlCe.RegistrovatSe("petr", "jiny@example.cz", "jine");

            sqlCe = new SqlCeDatabaze();
            Synchronizace(Online(), sqlCe);

            // Because the name is taken online, the local registration is not uploaded, and the
            // local row takes the online id and e-mail.
            Assert.Equal(2, Pocet("uzivatele"));
            Assert.Equal(new[] { ("karel", 1), ("petr", petr) }, SqlCeDatabaze.Uzivatele.OrderBy(u => u.ID).Select(u => (u.UzivatelskeJmeno, u.ID)));
            Assert.Equal("petr@example.cz", SqlCeDatabaze.Uzivatele.Single(u => u.ID == petr).Email);

            // A password changed on the website.
            Sql("UPDATE uzivatele SET heslo = @p0 WHERE id = @p1", "nove".HashPassword(), petr);
            sqlCe = new SqlCeDatabaze();
            Synchronizace(Online(), sqlCe);

            // The hash must be the same for the same input, or comparing stored hashes could not
            // show the online password replaced the local one.
            Assert.Equal("nove".HashPassword(), SqlCeDatabaze.Uzivatele.Single(u => u.ID == petr).Heslo);
        }
    }
}

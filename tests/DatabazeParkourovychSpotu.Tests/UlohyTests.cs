/*
 * Runs each job of the program against the real online MySQL tables and a per-test local store,
 * calling the database methods in the order the windows call them. A job done online writes to
 * MySQL first and passes the returned id to the matching local call, so both stores share that id.
 * A job done offline calls only the local method, and its result reaches MySQL only through the
 * next pair of synchronisations. The assertions read the static lists on SqlCeDatabaze and
 * MySqlDatabaze, count online rows through Pocet, or compare the sorted names Nazvy takes from a
 * result set.
 */
using System;
using System.Data;
using System.Linq;
using Xunit;

namespace DatabazeParkourovychSpotu.Tests
{
    /// <summary>
    /// One test a job, through the database calls that the windows make, in their order.
    /// </summary>
    public class UlohyTests : Zaklad
    {
        /// <summary>
        /// Three users rate ladronka 4, 5 and 5, so its average is 14 / 3 = 4.6667; zidky gets no
        /// rating.
        /// </summary>
        [Fact]
        public void Start_SynchronizujeOnlineDoMistniDatabazeAVypiseSpoty()
        {
            int ladronka = SpotOnline("Park Ladronka", "Praha 6", "Tráva", "Začátečník", "Velký spot", "Flow");
            SpotOnline("Stodůlky zídky", "Praha 5", "Beton", "Pokročilý", "Malý spot", "Skoky");
            Sql("INSERT INTO obrazky(id_spotu, nahled, obrazek) VALUES(@p0, 'park-ladronka/a_thumb.jpg', 'park-ladronka/a.jpg')", ladronka);
            foreach (var (jmeno, hodnoceni) in new[] { ("petr", 4), ("jana", 5), ("karel", 5) })
            {
                int uzivatel = UzivatelOnline(jmeno, "heslo");
                Sql("INSERT INTO hodnoceni(id_spotu, hodnoceni, id_uzivatele, zverejneni) VALUES(@p0, @p1, @p2, NOW())", ladronka, hodnoceni, uzivatel);
            }
            // The favourite hard-codes user id 1, which is the first user the loop created after
            // the tables were truncated.
            Sql("INSERT INTO oblibene(id_spotu, id_uzivatele, zverejneni) VALUES(@p0, 1, NOW())", ladronka);

            var mySql = Online();
            var sqlCe = new SqlCeDatabaze();
            Synchronizace(mySql, sqlCe);

            Assert.Equal(2, SqlCeDatabaze.Spoty.Count);
            Assert.Single(SqlCeDatabaze.Obrazky);
            Assert.Equal(3, SqlCeDatabaze.Hodnoceni.Count);
            Assert.Single(SqlCeDatabaze.Oblibene);
            Assert.Equal(3, SqlCeDatabaze.Uzivatele.Count);
            sqlCe.NacteniSpotu(); // as the detail page does (NacteniHodnoceniOblibene)
            // The MySQL and local lists must fill the same fields from their rows. Obrazek carries
            // the preview path of the spot's picture, not the full-size path.
            foreach (Spot spot in new[] { MySqlDatabaze.Spoty.Single(s => s.ID == ladronka), SqlCeDatabaze.Spoty.Single(s => s.ID == ladronka) })
            {
                Assert.Equal(("Park Ladronka", "Praha 6", "Tráva", "Velký spot"), (spot.Nazev, spot.Praha, spot.Povrch, spot.Velikost));
                Assert.Equal(("Začátečník", "Flow"), (spot.Obtiznost, spot.Typ));
                Assert.Equal("park-ladronka/a_thumb.jpg", spot.Obrazek);
            }

            // VybraniVysledku only builds the query text, and NacteniZaznamu runs it, filling a
            // table named spoty with columns such as Název and Hodnocení.
            DataTable online = mySql.NacteniZaznamu(mySql.VybraniVysledku()).Tables["spoty"];
            // The local query takes a user id that decides whose private spots are added; no
            // private spots exist here.
            DataTable offline = sqlCe.NacteniZaznamu(sqlCe.VybraniVysledku(0)).Tables["spoty"];

            Assert.Equal(new[] { "Park Ladronka", "Stodůlky zídky" }, online.Rows.Cast<DataRow>().Select(r => r["Název"]));
            Assert.Equal(new[] { "Park Ladronka", "Stodůlky zídky" }, offline.Rows.Cast<DataRow>().Select(r => r["Název"]));
            // Online the average is truncated, offline rounded; both are decimals (the grid merges them).
            Assert.Equal(4.66m, online.Rows[0]["Hodnocení"]);
            // Truncating 4.6667 to two places gives 4.66, and rounding it gives 4.67.
            Assert.Equal(4.67m, offline.Rows[0]["Hodnocení"]);
            // A spot without ratings yields 0 rather than DBNull, so the column keeps a single
            // decimal type.
            Assert.Equal(0m, offline.Rows[1]["Hodnocení"]);
        }

        /// <summary>
        /// The private spot of user 7 is created after the sync, so it exists only in the local
        /// store.
        /// </summary>
        [Fact]
        public void Vyhledavani_PodleNazvuAKriterii()
        {
            SpotOnline("Park Ladronka", "Praha 6", "Tráva", "Začátečník", "Velký spot", "Flow");
            SpotOnline("Skatepark O'Neill", "Praha 5", "Beton", "Pokročilý", "Malý spot", "Skoky");
            var mySql = Online();
            var sqlCe = new SqlCeDatabaze();
            Synchronizace(mySql, sqlCe);
            SoukromySpot(sqlCe, "Parkoviště", 7);

            // The name filter matches anywhere in the name, ignoring case, so park finds both
            // spots. Vyberte in a criterion means that criterion is not applied.
            Assert.Equal(new[] { "Park Ladronka", "Skatepark O'Neill" }, Nazvy(mySql.NacteniZaznamu(mySql.VybraniVysledku("park", "Vyberte", "Vyberte", "Vyberte", "Vyberte", "Vyberte"))));
            Assert.Equal(new[] { "Park Ladronka" }, Nazvy(mySql.NacteniZaznamu(mySql.VybraniVysledku("park", "Praha 6", "Tráva", "Začátečník", "Velký spot", "Flow"))));
            // The search box's hint text counts as no name at all, so every spot comes back.
            Assert.Equal(2, Nazvy(mySql.NacteniZaznamu(mySql.VybraniVysledku("Zadejte název spotu", "Vyberte", "Vyberte", "Vyberte", "Vyberte", "Vyberte"))).Length);
            // A name with an apostrophe must still reach the query intact and match.
            Assert.Equal(new[] { "Skatepark O'Neill" }, Nazvy(mySql.NacteniZaznamu(mySql.VybraniVysledku("O'Neill", "Vyberte", "Vyberte", "Vyberte", "Vyberte", "Vyberte"))));

            Assert.Equal(new[] { "Park Ladronka" }, Nazvy(sqlCe.NacteniZaznamu(sqlCe.VybraniVysledku("park", "Vyberte", "Vyberte", "Začátečník", "Vyberte", "Flow", 0))));
            Assert.Equal(new[] { "Skatepark O'Neill" }, Nazvy(sqlCe.NacteniZaznamu(sqlCe.VybraniVysledku("O'Neill", "Vyberte", "Vyberte", "Vyberte", "Vyberte", "Vyberte", 0))));
            // With user 7, the owner's private spot joins the public ones.
            Assert.Equal(new[] { "Park Ladronka", "Parkoviště", "Skatepark O'Neill" }, Nazvy(sqlCe.NacteniZaznamu(sqlCe.VybraniVysledku("Zadejte název spotu", "Vyberte", "Vyberte", "Vyberte", "Vyberte", "Vyberte", 7))));
            // User 8 does not get user 7's private spot, even though its name contains park.
            Assert.Equal(new[] { "Park Ladronka", "Skatepark O'Neill" }, Nazvy(sqlCe.NacteniZaznamu(sqlCe.VybraniVysledku("park", "Vyberte", "Vyberte", "Vyberte", "Vyberte", "Vyberte", 8))));
        }

        [Fact]
        public void Registrace_APrihlaseni_OnlineAOffline()
        {
            var mySql = Online();
            var sqlCe = new SqlCeDatabaze();

            // Online, as PrihlaseniRegistrace does: the online id goes to the local copy too.
            int id = mySql.RegistrovatSe("petr", "petr@example.cz", "heslo1");
            sqlCe.RegistrovatSe("petr", "petr@example.cz", "heslo1", id);
            // Both lists are reloaded from their stores before the ids are compared.
            mySql.NacteniUzivatelu();
            sqlCe.NacteniUzivatelu();
            Assert.Equal(id, MySqlDatabaze.Uzivatele.Single(u => u.UzivatelskeJmeno == "petr").ID);
            Assert.Equal(id, SqlCeDatabaze.Uzivatele.Single(u => u.UzivatelskeJmeno == "petr").ID);

            // Offline: only the local store.
            sqlCe.RegistrovatSe("jana", "jana@example.cz", "tajne");
            sqlCe.NacteniUzivatelu();
            Assert.Contains(SqlCeDatabaze.Uzivatele, u => u.UzivatelskeJmeno == "jana");
            // The user registered offline is not in the online table.
            Assert.Equal(0, Pocet("uzivatele WHERE uzivatel = 'jana'"));

            // Login accepts either the user name or the e-mail, and returns the stored name and id
            // in both cases.
            foreach (var (prihlaseni, heslo, jmeno, idUzivatele) in new[] { ("petr", "heslo1", "petr", id), ("petr@example.cz", "heslo1", "petr", id) })
                Assert.Equal((true, jmeno, idUzivatele), PrihlasitOnline(prihlaseni, heslo));
            Assert.False(PrihlasitOnline("petr", "heslo2").Item1);
            // A user who exists only locally cannot log in online.
            Assert.False(PrihlasitOnline("jana", "tajne").Item1);

            int idJany = SqlCeDatabaze.Uzivatele.Single(u => u.UzivatelskeJmeno == "jana").ID;
            Assert.Equal((true, "jana", idJany), PrihlasitOffline("jana", "tajne"));
            // Offline login also works, by e-mail, for a user whose local row came from online.
            Assert.Equal((true, "petr", id), PrihlasitOffline("petr@example.cz", "heslo1"));
            // The password check is case-sensitive.
            Assert.False(PrihlasitOffline("jana", "Tajne").Item1);
        }

        /// <summary>
        /// ok starts true, so a false result proves PrihlasitSe cleared it. The name and id come
        /// back through the ref arguments.
        /// </summary>
        static (bool, string, int) PrihlasitOnline(string jmenoEmail, string heslo)
        {
            bool ok = true;
            string uzivatel = "";
            int id = 0;
            Online().PrihlasitSe(jmenoEmail, heslo, ref ok, ref uzivatel, ref id);
            return (ok, uzivatel, id);
        }

        /// <summary>
        /// Does the same as PrihlasitOnline, but against the local store through a new
        /// SqlCeDatabaze.
        /// </summary>
        static (bool, string, int) PrihlasitOffline(string jmenoEmail, string heslo)
        {
            bool ok = true;
            string uzivatel = "";
            int id = 0;
            new SqlCeDatabaze().PrihlasitSe(jmenoEmail, heslo, ref ok, ref uzivatel, ref id);
            return (ok, uzivatel, id);
        }

        [Fact]
        public void Hodnoceni_OnlineDoObouDatabaziOfflineAzPoSynchronizaci()
        {
            int ladronka = SpotOnline("Park Ladronka", "Praha 6", "Tráva", "Začátečník", "Velký spot", "Flow");
            int zidky = SpotOnline("Stodůlky zídky", "Praha 5", "Beton", "Pokročilý", "Malý spot", "Skoky");
            int petr = UzivatelOnline("petr", "heslo");
            var mySql = Online();
            var sqlCe = new SqlCeDatabaze();
            Synchronizace(mySql, sqlCe);

            // Online and public, as MainWindow.Hodnoceni does.
            int idHodnoceni = mySql.OhodnotitSpot(ladronka, 4, petr);
            sqlCe.OhodnotitSpot(ladronka, 4, petr, idHodnoceni);
            // ZiskatHodnoceni returns the stars as text, and an empty string when the user has not
            // rated the spot, as the offline block shows.
            Assert.Equal("4", mySql.ZiskatHodnoceni(petr, ladronka));
            Assert.Equal("4", sqlCe.ZiskatHodnoceni(petr, ladronka));

            // Offline: stored locally, uploaded by the next synchronisation.
            sqlCe.OhodnotitSpot(zidky, 5, petr);
            Assert.Equal("5", sqlCe.ZiskatHodnoceni(petr, zidky));
            Assert.Equal("", mySql.ZiskatHodnoceni(petr, zidky));

            mySql = Online();
            sqlCe = new SqlCeDatabaze();
            // The reconnect uploads the offline rating, and afterwards both local rows are flagged
            // as present in both stores.
            Synchronizace(mySql, sqlCe);
            Assert.Equal("5", mySql.ZiskatHodnoceni(petr, zidky));
            Assert.Equal(2, Pocet("hodnoceni"));
            Assert.Equal(new[] { (1, 1), (1, 1) }, SqlCeDatabaze.Hodnoceni.Select(h => (h.SqlCe, h.MySql)));
        }

        /// <summary>
        /// The user already favours zidky online before the first sync, so that favourite exists in
        /// both stores.
        /// </summary>
        [Fact]
        public void Oblibene_PridaniAOdebraniOnlineIOffline()
        {
            int ladronka = SpotOnline("Park Ladronka", "Praha 6", "Tráva", "Začátečník", "Velký spot", "Flow");
            int zidky = SpotOnline("Stodůlky zídky", "Praha 5", "Beton", "Pokročilý", "Malý spot", "Skoky");
            int petr = UzivatelOnline("petr", "heslo");
            Sql("INSERT INTO oblibene(id_spotu, id_uzivatele, zverejneni) VALUES(@p0, @p1, '2026-01-02 03:04:05')", zidky, petr);
            var mySql = Online();
            var sqlCe = new SqlCeDatabaze();
            Synchronizace(mySql, sqlCe);

            // Online, as OblibenyButton_Click does.
            int idOblibene = mySql.PridaniSpotuDoOblibenych(ladronka, petr);
            sqlCe.PridaniSpotuDoOblibenych(ladronka, petr, idOblibene);
            // The oblíbené list holds the given user's favourites from the store that runs the
            // query.
            Assert.Equal(new[] { "Park Ladronka", "Stodůlky zídky" }, Nazvy(mySql.NacteniZaznamu(mySql.VybraniVysledku(petr, "oblíbené"))));
            mySql.OdebraniSpotuZOblibenych(ladronka, petr);
            sqlCe.OdebraniSpotuZOblibenych(ladronka, petr);
            Assert.Equal(new[] { "Stodůlky zídky" }, Nazvy(mySql.NacteniZaznamu(mySql.VybraniVysledku(petr, "oblíbené"))));

            // Offline removal of an online favourite: hidden locally, removed online by the next synchronisation.
            sqlCe.PripravaOdebraniOblibene(zidky, petr);
            Assert.Empty(Nazvy(sqlCe.NacteniZaznamu(sqlCe.VybraniVysledku(petr, "oblíbené"))));
            Assert.Equal(1, Pocet("oblibene"));

            mySql = Online();
            sqlCe = new SqlCeDatabaze();
            Synchronizace(mySql, sqlCe);
            Assert.Equal(0, Pocet("oblibene"));
            Assert.Empty(SqlCeDatabaze.Oblibene);
        }

        /// <summary>
        /// The data covers a public spot rated online, an unrated public spot, a private spot of
        /// the user rated offline, and a private spot owned by the next user id.
        /// </summary>
        [Fact]
        public void Seznamy_HodnoceneAVlastniSpotyASoukromeSpotyOnline()
        {
            int ladronka = SpotOnline("Park Ladronka", "Praha 6", "Tráva", "Začátečník", "Velký spot", "Flow");
            SpotOnline("Stodůlky zídky", "Praha 5", "Beton", "Pokročilý", "Malý spot", "Skoky");
            int petr = UzivatelOnline("petr", "heslo");
            var mySql = Online();
            var sqlCe = new SqlCeDatabaze();
            Synchronizace(mySql, sqlCe);
            // The inner call rates the spot online and returns the id that the outer local call
            // reuses.
            sqlCe.OhodnotitSpot(ladronka, 3, petr, mySql.OhodnotitSpot(ladronka, 3, petr));
            int vlastni = SoukromySpot(sqlCe, "Moje zídka", petr);
            sqlCe.OhodnotitSpot(vlastni, 5, petr);
            SoukromySpot(sqlCe, "Cizí zídka", petr + 1);

            // The online hodnocení list contains only public spots; the local list also includes
            // the user's rated private spot.
            Assert.Equal(new[] { "Park Ladronka" }, Nazvy(mySql.NacteniZaznamu(mySql.VybraniVysledku(petr, "hodnocení"))));
            Assert.Equal(new[] { "Moje zídka", "Park Ladronka" }, Nazvy(sqlCe.NacteniZaznamu(sqlCe.VybraniVysledku(petr, "hodnocení"))));
            // vlastní lists only the private spots the user created, so the other user's spot is
            // left out.
            Assert.Equal(new[] { "Moje zídka" }, Nazvy(sqlCe.NacteniZaznamu(sqlCe.VybraniVysledku(petr, "vlastní"))));

            // Online and signed in: the private spots are merged in as NaplneniDataGridu / NacteniSoukromychZaznamu do.
            DataSet online = mySql.NacteniZaznamu(mySql.VybraniVysledku());
            // Swapping the condition turns the local query from public or own spots into only the
            // user's private ones. This way the merge adds no second copy of the public rows
            // already in the online set.
            string dotaz = sqlCe.VybraniVysledku(petr).Replace("typ_spotu = 'veřejný' OR s.id_uzivatele", "typ_spotu = 'soukromý' AND s.id_uzivatele");
            online.Tables["spoty"].Merge(sqlCe.NacteniSoukromychSpotuVyhledavani(dotaz, petr).Tables["soukrome_spoty"], true);
            Assert.Equal(new[] { "Moje zídka", "Park Ladronka", "Stodůlky zídky" }, Nazvy(online));
            // The merged private row carries its own average, which is the single offline rating
            // of 5.
            Assert.Equal(5m, online.Tables["spoty"].Rows.Cast<DataRow>().Single(r => (int)r["ID"] == vlastni)["Hodnocení"]);
        }

        /// <summary>
        /// The public spot with one picture and the user are synced first; private spots are then
        /// created while online through the MySQL methods.
        /// </summary>
        [Fact]
        public void NovySpot_OnlineSIdZMySqlOfflineSIdZMistniDatabaze()
        {
            int ladronka = SpotOnline("Park Ladronka", "Praha 6", "Tráva", "Začátečník", "Velký spot", "Flow");
            Sql("INSERT INTO obrazky(id_spotu, nahled, obrazek) VALUES(@p0, 'park-ladronka/a_thumb.jpg', 'park-ladronka/a.jpg')", ladronka);
            int petr = UzivatelOnline("petr", "heslo");
            var mySql = Online();
            var sqlCe = new SqlCeDatabaze();
            Synchronizace(mySql, sqlCe);

            // Online, as NovySpot does: the id comes from MySQL, the spot and its photo stay local only. A spot like the
            // public one in name, description, address and map, and a picture with its picture's spot and preview, leave those.
            mySql.VytvoreniSpotu(sqlCe, "", "Park Ladronka", "Popis spotu pro parkour.", "Praha 6", "Adresa 1", "", "", "", "", "", "",
                "Malý spot", "Beton", "Expert", "Skoky", DateTime.Now, "soukromý", petr);
            mySql.VytvoreniObrazku(sqlCe, ladronka, "park-ladronka/a_thumb.jpg", "", "soukromý", petr);
            int online = mySql.VytvoreniSpotu(sqlCe, "", "Moje zídka", "Popis vlastního spotu na trénink.", "Praha 3", "Adresa 2", "", "", "", "", "", "",
                "Malý spot", "Beton", "Expert", "Skoky", DateTime.Now, "soukromý", petr);
            // CreateUrl turns the name Moje zídka into the slug moje-zidka, which starts the
            // preview path, as a later assertion expects.
            mySql.VytvoreniObrazku(sqlCe, online, Extensions.CreateUrl("Moje zídka") + "/zed_thumb.jpg", "", "soukromý", petr);
            // The returned id comes from MySQL yet exceeds all of its spot ids, while the counts
            // show nothing private was written online.
            Assert.True(online > MySqlDatabaze.Spoty.Max(s => s.ID));
            Assert.Equal(1, Pocet("spoty"));
            Assert.Equal(1, Pocet("obrazky"));

            // Offline: the local store gives the ids.
            int offline = SoukromySpot(sqlCe, "Offline zídka", petr);
            sqlCe.VytvoreniObrazku(sqlCe, offline, Extensions.CreateUrl("Offline zídka") + "/zed_thumb.jpg", "", "soukromý", petr);
            // The local store continues right after the id MySQL gave, so the offline spot gets
            // online + 1.
            Assert.Equal(online + 1, offline);

            sqlCe.NacteniSpotu();
            sqlCe.NacteniObrazku();
            Assert.Equal(new[] { "Moje zídka", "Offline zídka", "Park Ladronka" }, Nazvy(sqlCe.NacteniZaznamu(sqlCe.VybraniVysledku(petr, "vlastní"))));
            // The private spot that shares the public spot's name, description and address does
            // not make the public spot private.
            Assert.Equal("veřejný", SqlCeDatabaze.Spoty.Single(s => s.ID == ladronka).TypSpotu);
            Assert.Equal("moje-zidka/zed_thumb.jpg", SqlCeDatabaze.Spoty.Single(s => s.ID == online).Obrazek);
            Assert.Equal("offline-zidka/zed_thumb.jpg", SqlCeDatabaze.Spoty.Single(s => s.ID == offline).Obrazek);
            // There are four distinct picture ids: the public picture, the private picture on
            // ladronka, and one for each of the two new private spots.
            Assert.Equal(4, SqlCeDatabaze.Obrazky.Select(o => o.ID).Distinct().Count());

            // Reconnect, then online again: MySQL's next ids are those of the offline spot and photo, which keep them.
            Synchronizace(mySql, sqlCe);
            int znovu = mySql.VytvoreniSpotu(sqlCe, "", "Nová zídka", "Popis vlastního spotu na trénink.", "Praha 3", "Adresa 3", "", "", "", "", "", "",
                "Malý spot", "Beton", "Expert", "Skoky", DateTime.Now, "soukromý", petr);
            mySql.VytvoreniObrazku(sqlCe, znovu, Extensions.CreateUrl("Nová zídka") + "/zed_thumb.jpg", "", "soukromý", petr);
            sqlCe.NacteniSpotu();
            Synchronizace(mySql, sqlCe);
            // All four private spots remain. The offline spot keeps its id and picture, and the
            // spot created after reconnecting gets a different id with its own picture.
            Assert.Equal(new[] { "Moje zídka", "Nová zídka", "Offline zídka", "Park Ladronka" }, Nazvy(sqlCe.NacteniZaznamu(sqlCe.VybraniVysledku(petr, "vlastní"))));
            Assert.Equal("offline-zidka/zed_thumb.jpg", SqlCeDatabaze.Spoty.Single(s => s.ID == offline).Obrazek);
            Assert.Equal("nova-zidka/zed_thumb.jpg", SqlCeDatabaze.Spoty.Single(s => s.ID == znovu).Obrazek);
            // There is one more picture than before, and no two share an id.
            Assert.Equal(5, SqlCeDatabaze.Obrazky.Select(o => o.ID).Distinct().Count());
        }

        /// <summary>
        /// One public spot is synced. Locally the code adds a private spot with a picture, a rating
        /// and a favourite, plus a rating on the public spot that must survive the deletion.
        /// </summary>
        [Fact]
        public void SmazaniSpotu_SmazeIObrazkyHodnoceniAOblibene()
        {
            int ladronka = SpotOnline("Park Ladronka", "Praha 6", "Tráva", "Začátečník", "Velký spot", "Flow");
            var sqlCe = new SqlCeDatabaze();
            Synchronizace(Online(), sqlCe);
            int vlastni = SoukromySpot(sqlCe, "Moje zídka", 1);
            sqlCe.VytvoreniObrazku(sqlCe, vlastni, "moje-zidka/zed_thumb.jpg", "", "soukromý", 1);
            sqlCe.OhodnotitSpot(vlastni, 4, 1);
            sqlCe.PridaniSpotuDoOblibenych(vlastni, 1);
            sqlCe.OhodnotitSpot(ladronka, 2, 1);

            // As smazatSpotButton_Click does.
            sqlCe.DeleteZaznam(vlastni, "spoty");
            // This call takes the spot id and the slug of the spot's name, and the assertions rely
            // on it to clear the picture, rating and favourite.
            sqlCe.SmazaniPridruzenychZaznamuKeSpotu(vlastni, Extensions.CreateUrl("Moje zídka"));

            // The assertions read the static lists only after a new instance is made, so they rely
            // on it filling them from the local file.
            sqlCe = new SqlCeDatabaze();
            Assert.Equal(new[] { ladronka }, SqlCeDatabaze.Spoty.Select(s => s.ID));
            Assert.Empty(SqlCeDatabaze.Obrazky);
            Assert.Empty(SqlCeDatabaze.Oblibene);
            // Only the public spot's rating remains.
            Assert.Equal(new[] { ladronka }, SqlCeDatabaze.Hodnoceni.Select(h => h.IdSpotu));
        }

        [Fact]
        public void Pripojeni_NahrajePraciZOfflineDoOnline()
        {
            int ladronka = SpotOnline("Park Ladronka", "Praha 6", "Tráva", "Začátečník", "Velký spot", "Flow");
            int petr = UzivatelOnline("petr", "heslo");
            var sqlCe = new SqlCeDatabaze();
            Synchronizace(Online(), sqlCe);

            // Offline work.
            sqlCe.RegistrovatSe("jana", "jana@example.cz", "tajne");
            sqlCe.OhodnotitSpot(ladronka, 5, petr);
            sqlCe.PridaniSpotuDoOblibenych(ladronka, petr);
            int vlastni = SoukromySpot(sqlCe, "Moje zídka", petr);

            // Reconnect, as ZmenaPripojeniInternetu does.
            sqlCe = new SqlCeDatabaze();
            Synchronizace(Online(), sqlCe);

            // The offline registration, rating and favourite each arrive online exactly once.
            Assert.Equal(1, Pocet("uzivatele WHERE uzivatel = 'jana'"));
            Assert.Equal(1, Pocet("hodnoceni WHERE id_spotu = @p0 AND id_uzivatele = @p1 AND hodnoceni = 5", ladronka, petr));
            Assert.Equal(1, Pocet("oblibene WHERE id_spotu = @p0 AND id_uzivatele = @p1", ladronka, petr));
            // The private spot stays local: MySQL still holds one spot, and the local row is still
            // soukromý.
            Assert.Equal(1, Pocet("spoty"));
            Assert.Equal("soukromý", SqlCeDatabaze.Spoty.Single(s => s.ID == vlastni).TypSpotu);
        }
    }
}

/*
 * Tests of the pupil's jobs: names, list colour, day grouping, absence statistics, certificate
 * duty, afternoon-care bookings and lateness, and the rules and error paths they rest on.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using SABS2.Entities;
using Xunit;
using static SABS2.Tests.Testdaten;

namespace SABS2.Tests
{
    /// <summary>
    /// Each test builds its own pupil through Testdaten, so the tests share no state.
    /// </summary>
    public class SchuelerTests
    {
        [Fact]
        public void Namen_Alter_und_Aenderungsmeldungen()
        {
            Schueler s = NeuerSchueler();
            DateTime gestern = DateTime.Now.Date.AddDays(-1);
            s.Austrittsdatum = gestern;
            s.Geburtstag = DateTime.Now.Date.AddYears(-14);
            List<string> gemeldet = new List<string>();
            // The handler is attached only after the setup above, so the builder's values and the
            // changes to Austrittsdatum and Geburtstag are not recorded.
            s.PropertyChanged += (o, e) => gemeldet.Add(e.PropertyName);

            // Vorname already holds "Anna" from the builder; the expected list at the end shows
            // that this assignment and the reassignment of Geburtstag report nothing.
            s.Vorname = "Anna";
            s.Nachname = "Meier";
            s.Geburtstag = s.Geburtstag;

            Assert.Equal("Meier Anna", s.VollerName);
            Assert.Equal("7a Meier Anna", s.VollerName_mit_Klasse);
            Assert.Equal("7a (Berg K.)", s.Klasse_Anzeige);
            // Because the leaving date lies in the past, it is added to the name as "(A:date)".
            Assert.Equal($"Meier Anna (A:{gestern.ToShortDateString()})", s.ToString());
            Assert.Equal(14, s.Alter);
            // Only the changed Nachname is reported, followed by VollerName, which is built from
            // it.
            Assert.Equal(new[] { "Nachname", "VollerName" }, gemeldet);
        }

        [Fact]
        public void Alter_zaehlt_das_Jahr_erst_ab_dem_Geburtstag()
        {
            Schueler s = NeuerSchueler();
            // With the 14th birthday still one day away, the age is expected to be 13 and not 14.
            s.Geburtstag = DateTime.Now.Date.AddYears(-14).AddDays(1);

            Assert.Equal(13, s.Alter);
        }

        [Fact]
        public void Textfarbe_blau_orange_schwarz()
        {
            Schueler s = NeuerSchueler();
            // A leaving date in the past gives blue; the next steps show a remark giving dark
            // orange, while an empty remark counts as having no remark and gives black.
            s.Austrittsdatum = DateTime.Now.Date.AddDays(-3);
            Assert.Equal(Color.Blue, s.Textfarbe);

            s.Austrittsdatum = null;
            s.Bemerkung = "Allergie";
            Assert.True(s.Bemerkung_Vorhanden);
            Assert.Equal(Color.DarkOrange, s.Textfarbe);

            s.Bemerkung = "";
            Assert.False(s.Bemerkung_Vorhanden);
            Assert.Equal(Color.Black, s.Textfarbe);
        }

        [Fact]
        public void Austritt_heute_oder_im_Jahr_eins_gilt_nicht_als_ausgetreten()
        {
            Schueler s = NeuerSchueler();
            // A leaving date of today, even with a time of day, or of DateTime.MinValue counts as
            // not having left: the text stays black and the name ends in a space without the
            // "(A:...)" part.
            foreach (DateTime austritt in new[] { DateTime.Now, DateTime.MinValue })
            {
                s.Austrittsdatum = austritt;
                Assert.Equal(Color.Black, s.Textfarbe);
                Assert.Equal("Muster Anna ", s.ToString());
            }
        }

        [Fact]
        public void Klasse_Anzeige_wirft_bei_leerem_Vornamen_des_Klassenleiters()
        {
            Schueler s = NeuerSchueler();
            s.Klasse.Klassenleiter.Vorname = "";

            // An empty first name of the class teacher leaves no initial for the "(Berg K.)" form,
            // and the test expects an ArgumentOutOfRangeException here.
            Assert.Throws<ArgumentOutOfRangeException>(() => s.Klasse_Anzeige);
        }

        [Fact]
        public void Absenzen_werden_nach_Tagen_gruppiert()
        {
            Schueler s = NeuerSchueler();
            DateTime tag1 = new DateTime(2026, 3, 2), tag2 = new DateTime(2026, 3, 3);
            // The entries are added out of date order to show that the list comes back sorted,
            // with the two entries of tag1 in one record.
            Eintrag(s, tag2, Absenzenart.entschuldigt, 1);
            Eintrag(s, tag1, Absenzenart.entschuldigt, 1);
            Eintrag(s, tag1, Absenzenart.Attest, 2);
            s.InterneAbwesenheiten.Add(new InternAbwesend { Tag = tag2 });

            List<Tagesabsenz> tage = s.GetListTagesabsenzen();
            Assert.Equal(new[] { tag1, tag2 }, tage.Select(t => t.Datum));
            Assert.Equal(new[] { 2, 1 }, tage.Select(t => t.Absenzen.Count));
            Assert.Equal(new[] { false, true }, tage.Select(t => t.InternAbwesend));

            // Passing 10 o'clock on tag1 still finds that day, so days are matched by date alone.
            Tagesabsenz tag = s.GetTagesabsenz(tag1.AddHours(10));
            Assert.Same(s, tag.Schueler);
            Assert.Equal(2, tag.Absenzen.Count);
            Assert.True(s.GetTagesabsenz(tag2).InternAbwesend);
            Assert.Single(s.GetAbsenzenEinesTages(tag2));
        }

        [Fact]
        public void Statistik_laesst_intern_abwesende_Tage_aus()
        {
            Schueler s = NeuerSchueler();
            Eintrag(s, new DateTime(2026, 3, 2), Absenzenart.entschuldigt, 1);
            Eintrag(s, new DateTime(2026, 3, 3), Absenzenart.unentschuldigt, 1);
            // The 10th of March 2025 is a Monday one year earlier, and the 6th of April 2026 is a
            // Monday that is marked as internally absent.
            Eintrag(s, new DateTime(2025, 3, 10), Absenzenart.entschuldigt, 1);
            Eintrag(s, new DateTime(2026, 4, 6), Absenzenart.befreit, 1);
            s.InterneAbwesenheiten.Add(new InternAbwesend { Tag = new DateTime(2026, 4, 6) });

            // March counts 3 because both the 2026 and the 2025 March entries fall in that month;
            // April counts 0 because its only day is internally absent.
            Assert.Equal(new[] { 0, 0, 3, 0, 0, 0, 0, 0, 0, 0, 0, 0 }, s.Fehltage());
            Assert.Equal(3, s.FehltageMonat3);
            Assert.Equal(0, s.FehltageMonat4);
            Assert.Equal(3, s.Fehltagesumme);

            // Each row of the weekday table holds a Wochentag name and an Anzahl; Monday counts 2
            // (2 March 2026 and 10 March 2025), and the excluded 6 April adds nothing.
            var statistik = s.Wochentagsstatistik.Rows.Cast<System.Data.DataRow>()
                .Select(r => $"{r["Wochentag"]}={r["Anzahl"]}");
            Assert.Equal(new[] { "Montag=2", "Dienstag=1", "Mittwoch=0", "Donnerstag=0", "Freitag=0", "Samstag=0", "Sonntag=0" }, statistik);
        }

        [Fact]
        public void Attestpflicht_gilt_im_Zeitraum()
        {
            Schueler s = NeuerSchueler();
            s.Attestpflicht.Add(new Attestpflicht { Schueler = s, ValidFrom = new DateTime(2026, 1, 1), ValidUntil = new DateTime(2026, 1, 31) });
            // The first entry falls on the last day of the duty and the second falls after it.
            Eintrag(s, new DateTime(2026, 1, 31), Absenzenart.SE, 1);
            Eintrag(s, new DateTime(2026, 2, 2), Absenzenart.SE, 1);

            Assert.True(s.hat_Attestpflicht());
            Assert.True(s.hat_attestpflicht2);
            // Noon on the end date still counts, so the end date is included for the whole day,
            // while 1 February is outside.
            Assert.True(s.hat_Attestpflicht(new DateTime(2026, 1, 31, 12, 0, 0)));
            Assert.False(s.hat_Attestpflicht(new DateTime(2026, 2, 1)));

            List<Tagesabsenz> tage = s.GetListTagesabsenzen();
            // Attestpflicht_Tag depends on the day of the record, whereas Attestpflicht_Gesamt
            // shows "Attestpflicht" for both days, including the one after the duty ended.
            Assert.Equal(new[] { "Attestpflicht", "" }, tage.Select(t => t.Attestpflicht_Tag));
            Assert.Equal(new[] { "Attestpflicht", "Attestpflicht" }, tage.Select(t => t.Attestpflicht_Gesamt));
        }

        [Fact]
        public void Attestpflicht_ohne_Ende_gilt_ab_Beginn()
        {
            Schueler s = NeuerSchueler();
            Assert.False(s.hat_Attestpflicht());

            s.Attestpflicht.Add(new Attestpflicht { Schueler = s, ValidFrom = new DateTime(2026, 1, 1) });

            // A duty without an end date is expected not to apply before its start and to apply on
            // any later date.
            Assert.False(s.hat_Attestpflicht(new DateTime(2025, 12, 31)));
            Assert.True(s.hat_Attestpflicht(new DateTime(2030, 6, 1)));
        }

        [Fact]
        public void Mittagsbetreuung_Buchungen()
        {
            Schueler s = NeuerSchueler();
            // The February booking has no booked weekday, and it is added before the January one.
            s.MIBE_Buchungen_des_Schuelers.Add(new MIBE_Buchung { ab = new DateTime(2026, 2, 1), bis = new DateTime(2026, 2, 28), Gruppe = "G2" });
            s.MIBE_Buchungen_des_Schuelers.Add(new MIBE_Buchung { ab = new DateTime(2026, 1, 5), bis = new DateTime(2026, 1, 30), Mo_Art = Buchungsart.gebucht, Gruppe = "G1" });

            // The 30th of January is a Friday with no booked weekday, yet it counts as booked at
            // 15:00, so this check looks only at the date range, with the end date included.
            Assert.True(s.Mibe_Gebucht(new DateTime(2026, 1, 30, 15, 0, 0)));
            Assert.False(s.Mibe_Gebucht(new DateTime(2026, 1, 31)));
            // The 12th of January 2026 is a Monday, which is booked; the next day is a Tuesday,
            // which is not.
            Assert.Equal(Buchungsart.gebucht, s.Mibe_Buchungsart(new DateTime(2026, 1, 12)));
            Assert.Equal(Buchungsart.keine, s.Mibe_Buchungsart(new DateTime(2026, 1, 13)));
            Assert.Equal("G1", s.Mibe_Gruppe(new DateTime(2026, 1, 12)));
            // The ranges 5 to 30 January and 1 to 28 February share no day, so there is no
            // overlap.
            Assert.True(s.MIBE_Buchungen_Ohne_Ueberschneidung());
        }

        [Fact]
        public void Buchungen_die_sich_beruehren_ueberschneiden_sich()
        {
            Schueler s = NeuerSchueler();
            s.MIBE_Buchungen_des_Schuelers.Add(new MIBE_Buchung { ab = new DateTime(2026, 1, 10), bis = new DateTime(2026, 1, 20) });
            s.MIBE_Buchungen_des_Schuelers.Add(new MIBE_Buchung { ab = new DateTime(2026, 1, 1), bis = new DateTime(2026, 1, 10) });

            // One booking ends on 10 January and the other starts on that same day, which counts
            // as an overlap.
            Assert.False(s.MIBE_Buchungen_Ohne_Ueberschneidung());
        }

        [Fact]
        public void Buchungsart_und_Gruppe_werfen_ohne_Buchung_fuer_den_Tag()
        {
            Schueler s = NeuerSchueler();
            s.MIBE_Buchungen_des_Schuelers.Add(new MIBE_Buchung { ab = new DateTime(2026, 1, 5), bis = new DateTime(2026, 1, 9), Gruppe = "G1" });

            // The 12th of January lies outside the only booking, and both the kind and the group
            // are expected to throw for that day.
            Assert.Throws<InvalidOperationException>(() => s.Mibe_Buchungsart(new DateTime(2026, 1, 12)));
            Assert.Throws<InvalidOperationException>(() => s.Mibe_Gruppe(new DateTime(2026, 1, 12)));
        }

        [Fact]
        public void Verspaetungen_und_Sanzimmer_Zusammenfassung()
        {
            Schueler s = NeuerSchueler();
            s.Verspaetungen_des_Schuelers.Add(new Verspaetung { Minuten = 5 });
            s.Verspaetungen_des_Schuelers.Add(new Verspaetung { Minuten = 10 });
            s.Sanzimmeraufenthalte_des_Schuelers.Add(new Sanzimmer());
            Eintrag(s, new DateTime(2026, 3, 2), Absenzenart.entschuldigt, 1);

            // The sum is 5 + 10 = 15 minutes.
            Assert.Equal("Verspätungen: 2 (Summe: 15 Minuten)", s.Info_Spaet);
            Assert.Equal(15, s.Summe_Spaet);
            Assert.Equal("Absenzen: 1, Verspätungen: 2 (Summe: 15 Minuten), Sanzimmer: 1", s.Info_Spaet_San);
        }

        [Fact]
        public void Verspaetungen_ohne_Sammlung_zaehlen_null()
        {
            Schueler s = NeuerSchueler();
            // The test expects collections set to null to count as zero instead of throwing.
            s.Verspaetungen_des_Schuelers = null;
            s.Sanzimmeraufenthalte_des_Schuelers = null;

            Assert.Equal("Verspätungen: 0 (Summe: 0 Minuten)", s.Info_Spaet);
            Assert.Equal(0, s.Summe_Spaet);
            Assert.Equal("Absenzen: 0, Verspätungen: 0 (Summe: 0 Minuten), Sanzimmer: 0", s.Info_Spaet_San);
        }
    }
}

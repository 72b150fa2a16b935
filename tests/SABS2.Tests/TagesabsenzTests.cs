/*
 * Tests of the day record's jobs: the twelve lesson cells, the row texts and the day status, and
 * the colour rules and error paths they rest on.
 */
using System;
using System.Drawing;
using System.Linq;
using SABS2.Entities;
using Xunit;
using static SABS2.Tests.Testdaten;

namespace SABS2.Tests
{
    public class TagesabsenzTests
    {
        private static readonly DateTime Tag = new DateTime(2026, 3, 2);

        /// <summary>
        /// Each cell becomes its text followed by its colour name, so "XRed" is a marked red lesson
        /// and "White" is an unmarked one.
        /// </summary>
        private static string[] Zellen(Tagesabsenz t)
        {
            Stundenanzeige[] st = { t.Stunde1, t.Stunde2, t.Stunde3, t.Stunde4, t.Stunde5, t.Stunde6, t.Stunde7, t.Stunde8, t.Stunde9, t.Stunde10, t.Stunde11, t.Stunde12 };
            return st.Select(z => z.Text + z.Farbe.Name).ToArray();
        }

        [Fact]
        public void Stunden_rot_gelb_gruen_weiss()
        {
            Schueler s = NeuerSchueler();
            // The duty only starts the next day, so the SE entries on Tag are not under duty and
            // show green.
            s.Attestpflicht.Add(new Attestpflicht { Schueler = s, ValidFrom = Tag.AddDays(1) });
            Eintrag(s, Tag, Absenzenart.unentschuldigt, 1, 2);
            Eintrag(s, Tag, Absenzenart.entschuldigt, 2, 3);
            Eintrag(s, Tag, Absenzenart.beurlaubt, 4);
            Eintrag(s, Tag, Absenzenart.befreit, 5);
            Eintrag(s, Tag, Absenzenart.Attest, 6);
            Eintrag(s, Tag, Absenzenart.SE, 7, 12);

            // Lesson 1 has only an unexcused entry and shows red. Lesson 2 has an unexcused and an
            // excused entry and shows yellow. Lessons 3 to 5, which are excused, on leave or
            // exempt, show yellow. Lessons 6, 7 and 12 (certificate or SE) show green, and lessons
            // 8 to 11 are unmarked and white.
            Assert.Equal(new[] { "XRed", "XYellow", "XYellow", "XYellow", "XYellow", "XGreen", "XGreen", "White", "White", "White", "White", "XGreen" },
                Zellen(s.GetTagesabsenz(Tag)));
        }

        [Fact]
        public void SE_unter_Attestpflicht_setzt_das_Attest_zurueck()
        {
            Schueler s = NeuerSchueler();
            // The duty applies from Tag itself, so an SE entry on its own shows yellow (lesson 1).
            s.Attestpflicht.Add(new Attestpflicht { Schueler = s, ValidFrom = Tag });
            Eintrag(s, Tag, Absenzenart.SE, 1);
            Eintrag(s, Tag, Absenzenart.Attest, 2);
            Eintrag(s, Tag, Absenzenart.SE, 2, 3);
            Eintrag(s, Tag, Absenzenart.Attest, 3);

            // The outcome depends on the order of the entries: in lesson 2 an SE after the
            // certificate gives yellow, while in lesson 3 a certificate after the SE gives green.
            Assert.Equal(new[] { "XYellow", "XYellow", "XGreen" }, Zellen(s.GetTagesabsenz(Tag)).Take(3));
        }

        [Fact]
        public void KS_von_heute_faerbt_jede_Stunde_cyan()
        {
            Schueler s = NeuerSchueler();
            DateTime heute = DateTime.Now.Date;
            Eintrag(s, heute, Absenzenart.KS);
            Eintrag(s, heute, Absenzenart.Attest, 1);
            Eintrag(s, Tag, Absenzenart.KS, 1);

            // The KS entry of today marks no lessons, yet it turns all twelve cells cyan, even
            // lesson 1, which has a certificate. The past KS entry on lesson 1 leaves every cell
            // white.
            Assert.All(Zellen(s.GetTagesabsenz(heute)), z => Assert.Equal("XCyan", z));
            Assert.All(Zellen(s.GetTagesabsenz(Tag)), z => Assert.Equal("White", z));
            Assert.False(s.GetTagesabsenz(heute).erledigt);
        }

        [Fact]
        public void Zeilentexte_des_Tages()
        {
            Schueler s = NeuerSchueler();
            Absenz spaet = Eintrag(s, Tag, Absenzenart.entschuldigt, 3);
            // At 10:15 this entry lies after the other entry's 8:00, which the builder sets, even
            // though it was added first.
            spaet.DatumInfo = Tag.AddHours(10.25);
            spaet.Bemerkung = "Arzt";
            spaet.Bearbeitet_durch_id = 7;
            spaet.datum_bis = Tag.AddDays(2);
            Absenz frueh = Eintrag(s, Tag, Absenzenart.unentschuldigt, 1);
            frueh.Bemerkung = "fehlt";
            frueh.Bearbeitet_durch_id = 4;
            frueh.datum_bis = Tag;
            s.InterneAbwesenheiten.Add(new InternAbwesend { Tag = Tag });

            Tagesabsenz t = s.GetTagesabsenz(Tag);

            // The lines are ordered by DatumInfo, so frueh comes before spaet; each line reads
            // "date time kind: remark", and the internal absence adds a last line.
            Assert.Equal($"{Tag.ToShortDateString()} {frueh.DatumInfo.ToShortTimeString()} unentschuldigt: fehlt" + Environment.NewLine
                + $"{Tag.ToShortDateString()} {spaet.DatumInfo.ToShortTimeString()} entschuldigt: Arzt" + Environment.NewLine
                + "Intern Abwesend", t.Infos);
            Assert.Equal(Tag, t.Datum);
            // The date comes from spaet's datum_bis; spaet is the entry with both the later
            // DatumInfo and the later datum_bis.
            Assert.Equal(Tag.AddDays(2).ToShortDateString(), t.krank_bis);
            Assert.Equal("7a", t.Klasse);
            Assert.Equal("7", t.JGS);
            Assert.Equal("Muster Anna", t.VollerName);
            Assert.Equal("7a Muster Anna", t.VollerName_mitKlasse);
            // 7 is the id on spaet, the entry with the latest DatumInfo, not the entry added last.
            Assert.Equal(7, t.LetzterBearbeiter);
        }

        [Fact]
        public void Krank_bis_bleibt_leer_am_selben_Tag_oder_ohne_Datum()
        {
            Schueler s = NeuerSchueler();
            // A sick-until date on the same day, even at 15:00, leaves krank_bis empty, as does
            // the second entry's unset datum_bis.
            Eintrag(s, Tag, Absenzenart.entschuldigt, 1).datum_bis = Tag.AddHours(15);
            Eintrag(s, Tag, Absenzenart.entschuldigt, 2);

            Assert.Equal("", s.GetTagesabsenz(Tag).krank_bis);
            Assert.Equal("", s.GetTagesabsenz(Tag.AddDays(5)).krank_bis);
        }

        [Fact]
        public void Leerer_Tag_ist_erledigt_hat_aber_keinen_Bearbeiter()
        {
            Schueler s = NeuerSchueler();
            s.InterneAbwesenheiten.Add(new InternAbwesend { Tag = Tag });

            Tagesabsenz t = s.GetTagesabsenz(Tag);

            // With no entries, the day record has no date to take, so Datum is DateTime.MinValue
            // even though Tag was asked for.
            Assert.Equal(DateTime.MinValue, t.Datum);
            Assert.Equal("X", t.OK);
            // With no entry lines, Infos starts with the line break before "Intern Abwesend".
            Assert.Equal(Environment.NewLine + "Intern Abwesend", t.Infos);
            Assert.Throws<InvalidOperationException>(() => t.LetzterBearbeiter);
        }

        [Fact]
        public void Tagesstatus_erledigt_und_Mittagsbetreuung()
        {
            Schueler s = NeuerSchueler();
            DateTime tag2 = Tag.AddDays(1), tag3 = Tag.AddDays(2);
            // Tag has all twelve lessons covered by a certificate, tag3 has only lesson 1, and
            // tag2 mixes a certificate, an unexcused lesson and two exempt lessons.
            Eintrag(s, Tag, Absenzenart.Attest, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12);
            Eintrag(s, tag3, Absenzenart.Attest, 1);
            Eintrag(s, tag2, Absenzenart.Attest, 1);
            Eintrag(s, tag2, Absenzenart.unentschuldigt, 2);
            Eintrag(s, tag2, Absenzenart.befreit, 3, 4);

            Tagesabsenz erledigt = s.GetTagesabsenz(Tag), offen = s.GetTagesabsenz(tag2);

            Assert.True(erledigt.erledigt);
            Assert.Equal("X", erledigt.OK);
            Assert.False(erledigt.MIBE_unentschuldigt);
            // Lesson 4 on the fully certified day is not an exemption, so it counts as not
            // exempted in time.
            Assert.True(erledigt.MIBE_nicht_rechtzeitig_befreit(4));

            Assert.False(offen.erledigt);
            Assert.Equal("", offen.OK);
            Assert.True(offen.MIBE_unentschuldigt);
            // On tag2, lesson 4 is exempt and so gives false, while lesson 2 (unexcused) and
            // lesson 13, which lies beyond the twelve lessons, both give true.
            Assert.False(offen.MIBE_nicht_rechtzeitig_befreit(4));
            Assert.True(offen.MIBE_nicht_rechtzeitig_befreit(2));
            Assert.True(offen.MIBE_nicht_rechtzeitig_befreit(13));
            // tag3 has only lesson 1 covered and, unlike the fully covered day, is expected to
            // count as unexcused.
            Assert.True(s.GetTagesabsenz(tag3).MIBE_unentschuldigt);
        }
    }
}

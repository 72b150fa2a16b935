/*
 * Short example of a caller: fills one class, two pupils and their absences, lateness and
 * bookings with made-up data, then prints what the library computes for each pupil and day.
 */
using System;
using System.Collections.Generic;
using SABS2.Entities;

// Every pupil made by Neu below points at this one class, so the class label and the teacher's
// name that Klasse_Anzeige shows are the same for both pupils.
Klasse klasse = new Klasse
{
    Klassenbezeichnung = "7a",
    Jahrgangsstufe = "7",
    Klassenleiter = new Lehrer { Nachname = "Berg", Vorname = "Karl" }
};

// Each collection starts as an empty list so that the Add calls below have a list to add to; both
// pupils get the same fixed birthday.
Schueler Neu(string nachname, string vorname) => new Schueler
{
    Nachname = nachname,
    Vorname = vorname,
    Geburtstag = new DateTime(2013, 5, 17),
    Klasse = klasse,
    Attestpflicht = new List<Attestpflicht>(),
    InterneAbwesenheiten = new List<InternAbwesend>(),
    Absenzen_des_Schuelers = new List<Absenz>(),
    Verspaetungen_des_Schuelers = new List<Verspaetung>(),
    Sanzimmeraufenthalte_des_Schuelers = new List<Sanzimmer>(),
    MIBE_Buchungen_des_Schuelers = new List<MIBE_Buchung>()
};

Schueler anna = Neu("Muster", "Anna");
Schueler ben = Neu("Beispiel", "Ben");

// The 2nd of November 2026 is a Monday, so the three dates are Monday, Tuesday and Thursday of one
// week.
DateTime montag = new DateTime(2026, 11, 2), dienstag = montag.AddDays(1), donnerstag = montag.AddDays(3);
// This and the next entry share the same datum_krank, so they form one day record for Monday; this
// one also carries a sick-until date on the following day.
anna.Absenzen_des_Schuelers.Add(new Absenz { Schueler = anna, datum_krank = montag, datum_bis = dienstag, DatumInfo = montag.AddHours(7.5), Art = Absenzenart.entschuldigt, Bemerkung = "Anruf der Mutter", s1 = true, s2 = true, s3 = true, Bearbeitet_durch_id = 3 });
anna.Absenzen_des_Schuelers.Add(new Absenz { Schueler = anna, datum_krank = montag, DatumInfo = montag.AddHours(11), Art = Absenzenart.Attest, Bemerkung = "Attest liegt vor", s1 = true, s2 = true, s3 = true, Bearbeitet_durch_id = 5 });
// The only Tuesday entry marks lessons 4 and 5 as unexcused, so Tuesday becomes a day record of
// its own.
anna.Absenzen_des_Schuelers.Add(new Absenz { Schueler = anna, datum_krank = dienstag, DatumInfo = dienstag.AddHours(9), Art = Absenzenart.unentschuldigt, Bemerkung = "fehlt ohne Nachricht", s4 = true, s5 = true, Bearbeitet_durch_id = 3 });
// The certificate duty has no end date, so it applies from Tuesday onward and not on Monday.
anna.Attestpflicht.Add(new Attestpflicht { Schueler = anna, ValidFrom = dienstag });
// The two late arrivals add up to 5 + 12 = 17 minutes in the lateness summary.
anna.Verspaetungen_des_Schuelers.Add(new Verspaetung { Minuten = 5 });
anna.Verspaetungen_des_Schuelers.Add(new Verspaetung { Minuten = 12 });
// Only the Monday weekday is booked, for a range of one month starting on Monday.
anna.MIBE_Buchungen_des_Schuelers.Add(new MIBE_Buchung { ab = montag, bis = montag.AddMonths(1), Mo_Art = Buchungsart.gebucht, Gruppe = "Gruppe 1" });

ben.Absenzen_des_Schuelers.Add(new Absenz { Schueler = ben, datum_krank = donnerstag, DatumInfo = donnerstag.AddHours(8), Art = Absenzenart.beurlaubt, Bemerkung = "Wettkampf", s1 = true, s2 = true, s3 = true, s4 = true, Bearbeitet_durch_id = 4 });
// The internal absence falls on the same Thursday as Ben's leave entry, so that day is marked as
// internally absent and is left out of the absence counts.
ben.InterneAbwesenheiten.Add(new InternAbwesend { Tag = donnerstag });
ben.Verspaetungen_des_Schuelers.Add(new Verspaetung { Minuten = 8 });

foreach (Schueler s in new[] { anna, ben })
{
    // Klasse_Anzeige puts the class label together with the teacher's surname and first initial,
    // as in "7a (Berg K.)".
    Console.WriteLine($"{s} | {s.Klasse_Anzeige} | {s.Info_Spaet_San}");
    // The day records come back one per date and ordered by date, whatever order the entries were
    // added in.
    foreach (Tagesabsenz t in s.GetListTagesabsenzen())
    {
        // Tagesabsenz exposes its twelve lesson cells as separate properties, so they are gathered
        // into an array here to print them in one loop.
        Stundenanzeige[] stunden = { t.Stunde1, t.Stunde2, t.Stunde3, t.Stunde4, t.Stunde5, t.Stunde6, t.Stunde7, t.Stunde8, t.Stunde9, t.Stunde10, t.Stunde11, t.Stunde12 };
        Console.Write($"  {t.Datum.ToShortDateString()}");
        foreach (Stundenanzeige st in stunden)
        {
            // A marked lesson prints "X" followed by its colour name, for example "XRed"; an
            // unmarked lesson has empty text and prints only "White".
            Console.Write($" {st.Text}{st.Farbe.Name}");
        }
        // OK is "X" when the day counts as settled and empty otherwise.
        Console.WriteLine($" | OK: {t.OK}");
        // Infos holds one line per entry, so the Replace indents every line after the first to the
        // same depth as the first.
        Console.WriteLine("    " + t.Infos.Replace(Environment.NewLine, Environment.NewLine + "    "));
    }
}

/*
 * Builds pupils and absence entries for the tests the way a caller fills them: a pupil with its
 * class and teacher and every collection set, entries that point back at their pupil.
 */
using System;
using System.Collections.Generic;
using SABS2.Entities;

namespace SABS2.Tests
{
    internal static class Testdaten
    {
        public static Schueler NeuerSchueler()
        {
            return new Schueler
            {
                Nachname = "Muster",
                Vorname = "Anna",
                Klasse = new Klasse
                {
                    Klassenbezeichnung = "7a",
                    Jahrgangsstufe = "7",
                    Klassenleiter = new Lehrer { Nachname = "Berg", Vorname = "Karl" }
                },
                Attestpflicht = new List<Attestpflicht>(),
                InterneAbwesenheiten = new List<InternAbwesend>(),
                Absenzen_des_Schuelers = new List<Absenz>(),
                Verspaetungen_des_Schuelers = new List<Verspaetung>(),
                Sanzimmeraufenthalte_des_Schuelers = new List<Sanzimmer>(),
                MIBE_Buchungen_des_Schuelers = new List<MIBE_Buchung>()
            };
        }

        /// <summary>
        /// Adds an entry of the given kind for the given lessons (1 to 12) to the pupil.
        /// </summary>
        public static Absenz Eintrag(Schueler s, DateTime tag, Absenzenart art, params int[] stunden)
        {
            Absenz a = new Absenz { Schueler = s, datum_krank = tag, DatumInfo = tag.AddHours(8), Art = art };
            foreach (int n in stunden)
            {
                typeof(Absenz).GetProperty("s" + n).SetValue(a, true);
            }
            s.Absenzen_des_Schuelers.Add(a);
            return a;
        }
    }
}

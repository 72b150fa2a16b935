/*
 * Turns one student's absence entries for a day into twelve per-lesson display cells and a set of
 * derived values for a list view. Each of the twelve lesson getters walks the whole Absenzen list
 * and sets flags from the entries whose Art matches and whose lesson flag for that slot is set. It
 * then maps those flags to an X or blank text and a colour. erledigt, OK and MIBE_unentschuldigt
 * read those cells back instead of looking at the entries themselves. Nothing derived is cached:
 * every read recomputes from Absenzen and Schueler, so both must be set before most members are
 * read. Student-level lookups such as certificate duty, name and class are delegated to Schueler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;

namespace SABS2.Entities
{
    /// <summary>
    /// Stores only Schueler, Absenzen and InternAbwesend; every other property is recomputed on
    /// each read. A change to the entry list therefore shows up on the next read, and reading many
    /// cells repeats the walk over the entries many times.
    /// </summary>
    public class Tagesabsenz
    {

        /// <summary>
        /// Class label and year group both go through Schueler.Klasse, so Schueler and its Klasse
        /// must be set before these columns are read.
        /// </summary>
        public string Klasse { get { return Schueler.Klasse.Klassenbezeichnung; } }
        public string JGS { get { return Schueler.Klasse.Jahrgangsstufe; } }
        /// <summary>
        /// Taken straight from the student, with no formatting here.
        /// </summary>
        public string VollerName { get { return Schueler.VollerName; } }

        /// <summary>
        /// Summary text for the day with one line per absence entry, oldest DatumInfo first. Each
        /// line holds the short date, short time, Art, a colon and Bemerkung, using the current
        /// culture's date and time formats.
        /// </summary>
        public string Infos
        {
            get
            {
                // Starting from an empty string lets the loop tell the first line from later ones,
                // and only later lines get a line break in front.
                string s = string.Empty;

                // OrderBy returns a new sequence and leaves Absenzen in its own order, which
                // matters because Datum and the lesson getters rely on the list order as stored.
                foreach (Absenz a in Absenzen.OrderBy(p => p.DatumInfo).ToList())
                {
                    // Example: entries at 08:00 and 10:15 give two lines joined by
                    // Environment.NewLine, with no trailing break after the second line.
                    if (s == String.Empty)
                    {
                        s = s + a.DatumInfo.ToShortDateString() + " " + a.DatumInfo.ToShortTimeString() + " " + a.Art + ": " + a.Bemerkung;
                    }
                    else
                    {
                        s = s + Environment.NewLine + a.DatumInfo.ToShortDateString() + " " + a.DatumInfo.ToShortTimeString() + " " + a.Art + ": " + a.Bemerkung;
                    }
                }

                // The internal absence note is appended behind a line break whether or not entries
                // exist, so with no entries the text starts with that break.
                if (InternAbwesend == true)
                {
                    s += Environment.NewLine + "Intern Abwesend";
                }

                return s;
            }
        }

        /// <summary>
        /// Delegates to the student's own combined name-and-class text and needs Schueler to be
        /// set.
        /// </summary>
        public string VollerName_mitKlasse
        {
            get
            {
                return Schueler.VollerName_mit_Klasse;
            }
        }

        /// <summary>
        /// Day of the record, taken from datum_krank of the first entry in list order, not of the
        /// earliest entry. The list is not sorted here, so whoever fills Absenzen decides which
        /// entry sets the day.
        /// </summary>
        public DateTime Datum
        {
            get
            {
                // A null list and an empty list give the same fallback value, so callers cannot
                // tell them apart from the returned date.
                if (Absenzen != null)
                {
                    if (Absenzen.Count > 0)
                    {
                        return Absenzen.First().datum_krank;
                    }
                    else
                    {
                        // krank_bis compares against DateTime.MinValue too,
                        // and Attestpflicht_Tag passes it on to Schueler.hat_Attestpflicht.
                        return DateTime.MinValue;
                    }
                }
                else
                {
                    return DateTime.MinValue;
                }
            }
        }

        /// <summary>
        /// True when no lesson still needs work. A lesson counts as open when its cell has text and
        /// is not green, so blank white cells are skipped, while red, yellow and cyan cells
        /// carrying an X leave the day unfinished.
        /// </summary>
        public bool erledigt
        {
            get
            {
                // Starts as done and can only be cleared, so the order of the twelve checks has no
                // effect on the result. Example: lessons 1 and 2 green, lesson 3 yellow and the
                // rest blank gives false because of lesson 3.
                bool b = true;

                // Each Stunde getter walks all of Absenzen again, so this property alone makes
                // twelve full passes over the entries and twelve sets of hat_Attestpflicht calls
                // for SE entries.
                if(Stunde1.Farbe != Color.Green && Stunde1.Text != "")
                {
                    b = false;
                }
                if (Stunde2.Farbe != Color.Green && Stunde2.Text != "")
                {
                    b = false;
                }
                if (Stunde3.Farbe != Color.Green && Stunde3.Text != "")
                {
                    b = false;
                }
                if (Stunde4.Farbe != Color.Green && Stunde4.Text != "")
                {
                    b = false;
                }
                if (Stunde5.Farbe != Color.Green && Stunde5.Text != "")
                {
                    b = false;
                }
                if (Stunde6.Farbe != Color.Green && Stunde6.Text != "")
                {
                    b = false;
                }
                if (Stunde7.Farbe != Color.Green && Stunde7.Text != "")
                {
                    b = false;
                }
                if (Stunde8.Farbe != Color.Green && Stunde8.Text != "")
                {
                    b = false;
                }
                if (Stunde9.Farbe != Color.Green && Stunde9.Text != "")
                {
                    b = false;
                }
                if (Stunde10.Farbe != Color.Green && Stunde10.Text != "")
                {
                    b = false;
                }
                if (Stunde11.Farbe != Color.Green && Stunde11.Text != "")
                {
                    b = false;
                }
                if (Stunde12.Farbe != Color.Green && Stunde12.Text != "")
                {
                    b = false;
                }


                // With no entries every cell is a blank white one and none is skipped as open, so
                // an empty day counts as done unless a KS entry dated today turns the cells cyan.
                return b;
            }
        }

        /// <summary>
        /// The getter returns true as soon as any one of the twelve checks below matches. The flag
        /// starts true and each matching check clears it, and the final negation turns a cleared
        /// flag into true. Every check reads lesson cells again, so each check repeats full walks
        /// over Absenzen.
        /// </summary>
        public bool MIBE_unentschuldigt
        {
            get
            {

                //We want to find if there are any unentschuldigte Stunden.

                //Meaning, that the stundenanzeige isnt green
                bool NoUnentschuldigt = true;
                //1 NOT(Stunde1.Farbe == Red OR Stunde1.Farbe == White)
                if (Stunde1.Farbe == Color.Red | Stunde1.Farbe == Color.White)
                {
                    // The single | is the non-short-circuit OR, so both cell getters run even when
                    // the first comparison already holds.
                    NoUnentschuldigt = false;
                }

                //2 NOT(Stunde2.Farbe == Red OR Stunde2.Farbe == White)
                if (Stunde2.Farbe == Color.Red | Stunde2.Farbe == Color.White)
                {
                    // A cleared flag is never set back to true, so the result does not depend on
                    // which check matched or how many did.
                    NoUnentschuldigt = false;
                }

                //3 NOT(Stunde3.Farbe == Red OR Stunde3.Farbe == White)
                if (Stunde3.Farbe == Color.Red | Stunde3.Farbe == Color.White)
                {
                    NoUnentschuldigt = false;
                }

                //4 NOT(Stunde4.Farbe == Red OR Stunde4.Farbe == White)
                if (Stunde4.Farbe == Color.Red | Stunde4.Farbe == Color.White)
                {
                    NoUnentschuldigt = false;
                }

                //5 NOT(Stunde5.Farbe == Red OR Stunde5.Farbe == White)
                if (Stunde5.Farbe == Color.Red | Stunde5.Farbe == Color.White)
                {
                    // Example: when only lesson 5 comes out red from the comparisons above, the
                    // flag stays false from here on and the getter returns true.
                    NoUnentschuldigt = false;
                }

                //6 NOT(Stunde6.Farbe == Red OR Stunde6.Farbe == White)
                if (Stunde6.Farbe == Color.Red | Stunde6.Farbe == Color.White)
                {
                    NoUnentschuldigt = false;
                }

                //7 NOT(Stunde7.Farbe == Red OR Stunde7.Farbe == White)
                if (Stunde7.Farbe == Color.Red | Stunde7.Farbe == Color.White)
                {
                    NoUnentschuldigt = false;
                }

                //8 NOT(Stunde8.Farbe == Red OR Stunde8.Farbe == White)
                if (Stunde8.Farbe == Color.Red | Stunde8.Farbe == Color.White)
                {
                    NoUnentschuldigt = false;
                }

                //9 NOT(Stunde9.Farbe == Red OR Stunde9.Farbe == White)
                if (Stunde9.Farbe == Color.Red | Stunde9.Farbe == Color.White)
                {
                    NoUnentschuldigt = false;
                }

                //10 NOT(Stunde10.Farbe == Red OR Stunde10.Farbe == White)
                if (Stunde10.Farbe == Color.Red | Stunde10.Farbe == Color.White)
                {
                    NoUnentschuldigt = false;
                }

                //11 NOT(Stunde11.Farbe == Red OR Stunde11.Farbe == White)
                if (Stunde11.Farbe == Color.Red | Stunde11.Farbe == Color.White)
                {
                    NoUnentschuldigt = false;
                }

                //12 NOT(Stunde12.Farbe == Red OR Stunde12.Farbe == White)
                if (Stunde12.Farbe == Color.Red | Stunde12.Farbe == Color.White)
                {
                    // The last check runs no matter what earlier checks found, so all twelve are
                    // always evaluated.
                    NoUnentschuldigt = false;
                }

                //if True than there are unentschuldigte Stunden
                //so return the opposite
                return !NoUnentschuldigt;

            }
        }


        /// <summary>
        /// True when the day has no befreit entry at all, or when no befreit entry marks lesson
        /// vor_Stunde. False only when some befreit entry has that lesson's flag set.
        /// </summary>
        public bool MIBE_nicht_rechtzeitig_befreit(int vor_Stunde)
        {
            // Any befreit entry for any lesson is enough to go on to the per-lesson check below.
            if (Absenzen.Any(a => a.Art == Absenzenart.befreit) == false)
            {
                //Keine Befreiung und deshalb keine Stunden zu melden
                return true;
            }
            else
            {
                // Stays false unless the switch finds a befreit entry for exactly the requested
                // lesson.
                bool BefreitMinus1StundeAlle = false;
                //schauen ob für die Minus 1 Stunde keine Befreiung vorliegt
                switch (vor_Stunde)
                {
                    // Example: one befreit entry with s3 and s4 set. vor_Stunde 4 finds s4, so the
                    // method returns false, while vor_Stunde 2 finds no match and the method
                    // returns true.
                    case 1:
                        BefreitMinus1StundeAlle = Absenzen.Any(a => a.Art == Absenzenart.befreit && a.s1 == true);
                        break;
                    case 2:
                        BefreitMinus1StundeAlle = Absenzen.Any(a => a.Art == Absenzenart.befreit && a.s2 == true);
                        break;
                    case 3:
                        BefreitMinus1StundeAlle = Absenzen.Any(a => a.Art == Absenzenart.befreit && a.s3 == true);
                        break;
                    case 4:
                        BefreitMinus1StundeAlle = Absenzen.Any(a => a.Art == Absenzenart.befreit && a.s4 == true);
                        break;
                    case 5:
                        BefreitMinus1StundeAlle = Absenzen.Any(a => a.Art == Absenzenart.befreit && a.s5 == true);
                        break;
                    case 6:
                        BefreitMinus1StundeAlle = Absenzen.Any(a => a.Art == Absenzenart.befreit && a.s6 == true);
                        break;
                    case 7:
                        BefreitMinus1StundeAlle = Absenzen.Any(a => a.Art == Absenzenart.befreit && a.s7 == true);
                        break;
                    case 8:
                        BefreitMinus1StundeAlle = Absenzen.Any(a => a.Art == Absenzenart.befreit && a.s8 == true);
                        break;
                    case 9:
                        BefreitMinus1StundeAlle = Absenzen.Any(a => a.Art == Absenzenart.befreit && a.s9 == true);
                        break;
                    case 10:
                        BefreitMinus1StundeAlle = Absenzen.Any(a => a.Art == Absenzenart.befreit && a.s10 == true);
                        break;
                    case 11:
                        BefreitMinus1StundeAlle = Absenzen.Any(a => a.Art == Absenzenart.befreit && a.s11 == true);
                        break;
                    case 12:
                        BefreitMinus1StundeAlle = Absenzen.Any(a => a.Art == Absenzenart.befreit && a.s12 == true);
                        break;
                    // Values outside 1 to 12, such as 0 or 13, match no lesson, so the method
                    // returns true whenever at least one befreit entry exists.
                    default:
                        BefreitMinus1StundeAlle = false;
                        break;
                }

                // Negated so that a covered lesson gives false and an uncovered one gives true.
                return !BefreitMinus1StundeAlle;
            }
           
        }

        /// <summary>
        /// List marker: "X" when erledigt is true and an empty string otherwise. Each read
        /// recomputes all twelve cells.
        /// </summary>
        public string OK
        {
            get
            {
                if(erledigt == true)
                {
                    return "X";
                }
                else
                {
                    return "";
                }
            }
      
            
        }

        /// <summary>
        /// Certificate duty for this record's day. It passes Datum, which is DateTime.MinValue when
        /// there are no entries, to Schueler.hat_Attestpflicht and shows a fixed label when that
        /// returns true.
        /// </summary>
        public string Attestpflicht_Tag
        {
            get
            {
                if(Schueler.hat_Attestpflicht(Datum) == true)
                {
                    return "Attestpflicht";
                }
                else
                {
                    return "";
                }

            }
        }

        /// <summary>
        /// Same label, but taken from the student's overload without a date, so it does not depend
        /// on which entries this day holds.
        /// </summary>
        public string Attestpflicht_Gesamt
        {
            get
            {
                if (Schueler.hat_Attestpflicht() == true)
                {
                    return "Attestpflicht";
                }
                else
                {
                    return "";
                }
            }
        }

        /// <summary>
        /// Latest sick-until date among the entries, shown only when it falls on a different
        /// calendar day than Datum. Entries whose datum_bis equals DateTime.MinValue are left out
        /// before the maximum is taken.
        /// </summary>
        public string krank_bis
        {
            get
            {
                List<Absenz> list = Absenzen.Where(a => a.datum_bis != null && a.datum_bis != DateTime.MinValue).ToList();

                if(list.Count > 0)
                {
                    // Example: Datum on a Monday and datum_bis values of Monday and Wednesday give
                    // Wednesday's short date. If the latest were the Monday itself, the result
                    // would be empty.
                    DateTime t = list.Max(a => a.datum_bis);

                    // Comparing .Date drops the time of day, so a sick-until time later on the
                    // same day as Datum still gives an empty string.
                    if(t.Date != Datum.Date)
                    {
                        return t.ToShortDateString();                       
                    }
                    else
                    {
                        return "";
                    }
                }
                else
                {
                    // Without any sick-until date the column stays empty.
                    return "";
                }

            }
        }

        /// <summary>
        /// The student this record belongs to. Klasse, JGS, the name getters and both Attestpflicht
        /// getters dereference it directly.
        /// </summary>
        public virtual Schueler Schueler { get; set; }

        /// <summary>
        /// Set from outside and not derived from the entries; when true, Infos gets an extra line.
        /// </summary>
        public bool InternAbwesend { get; set; }


        /// <summary>
        /// Cell for lesson 1, built from every entry whose s1 flag is set. Absent marks any absence
        /// in the lesson, and Occupied marks one that has a reason: befreit, beurlaubt,
        /// entschuldigt, SE or Attest. Attest marks an Attest entry, or an SE entry outside
        /// certificate duty. Every branch that sets Occupied also sets Absent, so Occupied without
        /// Absent never occurs.
        /// </summary>
        public Stundenanzeige Stunde1
        {
            get
            {
                bool Absent = false;
                bool Occupied = false;
                bool Attest = false;
                bool KS = false;

                foreach(Absenz abs in Absenzen)
                {
                    // This check ignores the lesson flag. A KS entry whose datum_krank falls on
                    // today's date by the system clock turns this cell and every other lesson's
                    // cell cyan, even in lessons with no absence. The same record read on another
                    // day loses the cyan.
                    if(abs.Art == Absenzenart.KS && abs.datum_krank.Date == DateTime.Now.Date)
                    {
                        KS = true;
                    }

                    // Only an unentschuldigt entry sets Absent without Occupied, and that is the
                    // single way the cell can end up red.
                    if(abs.Art == Absenzenart.unentschuldigt && abs.s1 == true)
                    {
                        Absent = true;
                    }

                    if(abs.Art == Absenzenart.befreit && abs.s1 == true)
                    {
                        Absent = true;
                        Occupied = true;
                    }

                    if (abs.Art == Absenzenart.beurlaubt && abs.s1 == true)
                    {
                        Absent = true;
                        Occupied = true;                       
                    }

                    if (abs.Art == Absenzenart.entschuldigt && abs.s1 == true)
                    {
                        Occupied = true;
                        Absent = true;
                    }

                    // hat_Attestpflicht is asked of the entry's own Schueler for the day of its
                    // datum_krank, not of this record's Schueler or Datum.
                    if (abs.Art == Absenzenart.SE && abs.s1 == true && abs.Schueler.hat_Attestpflicht(abs.datum_krank.Date) == false)
                    {
                        Attest = true;
                        Occupied = true;
                        Absent = true;
                    }

                    // Under certificate duty an SE entry resets Attest to false, so entry order
                    // counts. An Attest entry for this lesson listed after it still gives green,
                    // while one listed before it is overwritten and the cell turns yellow.
                    if (abs.Art == Absenzenart.SE && abs.s1 == true && abs.Schueler.hat_Attestpflicht(abs.datum_krank.Date) == true)
                    {
                        Attest = false;
                        Occupied = true;
                        Absent = true;
                    }

                    if (abs.Art == Absenzenart.Attest && abs.s1 == true)
                    {
                        Attest = true;
                        Occupied = true;
                        Absent = true;
                    }
                }

                // Starts blank white. The checks below run in order and a later match overwrites
                // an earlier one.
                Stundenanzeige st = new Stundenanzeige("", Color.White);

                if(Absent == false)
                {
                    st = new Stundenanzeige("", Color.White);
                }

                // Red: absent only through unentschuldigt entries. A reasoned entry for the same
                // lesson sets Occupied and moves the cell to yellow or green.
                if (Absent == true && Occupied == false && Attest == false)
                {
                    //Rot
                    st = new Stundenanzeige("X", Color.Red);
                }

                // Yellow: a reason exists but no certificate, for example a single entschuldigt or
                // beurlaubt entry.
                if ((Absent == true && Occupied != false) && Attest == false)
                {
                    //Gelb
                    st = new Stundenanzeige("X", Color.Yellow);
                }

                // Green: a reason plus a certificate, for example an Attest entry, or an SE entry
                // when hat_Attestpflicht returns false for that day.
                if ((Absent == true && Occupied != false) && Attest != false)
                {
                    //Grün
                    st = new Stundenanzeige("X", Color.Green);
                }

                // Applied last, so cyan overrides every colour set above.
                if(KS)
                {
                    st = new Stundenanzeige("X", Color.Cyan);
                }

                return st;


            }
        }

        /// <summary>
        /// Same flag and colour rules as Stunde1, read from s2. Example: an entschuldigt entry and
        /// an Attest entry both with s2 set give Absent, Occupied and Attest, so the cell is a
        /// green X.
        /// </summary>
        public Stundenanzeige Stunde2
        {
            get
            {
                bool Absent = false;
                bool Occupied = false;
                bool Attest = false;
                bool KS = false;

                foreach (Absenz abs in Absenzen)
                {
                    // Same date-only KS test as in Stunde1, independent of s2, so all twelve cells
                    // turn cyan together.
                    if (abs.Art == Absenzenart.KS && abs.datum_krank.Date == DateTime.Now.Date)
                    {
                        KS = true;
                    }

                    if (abs.Art == Absenzenart.unentschuldigt && abs.s2 == true)
                    {
                        Absent = true;
                    }

                    if (abs.Art == Absenzenart.befreit && abs.s2 == true)
                    {
                        Absent = true;
                        Occupied = true;
                    }

                    if (abs.Art == Absenzenart.beurlaubt && abs.s2 == true)
                    {
                        Absent = true;
                        Occupied = true;
                    }

                    if (abs.Art == Absenzenart.entschuldigt && abs.s2 == true)
                    {
                        Occupied = true;
                        Absent = true;
                    }

                    if (abs.Art == Absenzenart.SE && abs.s2 == true && abs.Schueler.hat_Attestpflicht(abs.datum_krank.Date) == false)
                    {
                        Attest = true;
                        Occupied = true;
                        Absent = true;
                    }

                    // Same order dependence as in Stunde1: this reset to false only holds if no
                    // Attest entry for lesson 2 comes later in the list.
                    if (abs.Art == Absenzenart.SE && abs.s2 == true && abs.Schueler.hat_Attestpflicht(abs.datum_krank.Date) == true)
                    {
                        Attest = false;
                        Occupied = true;
                        Absent = true;
                    }

                    if (abs.Art == Absenzenart.Attest && abs.s2 == true)
                    {
                        Attest = true;
                        Occupied = true;
                        Absent = true;
                    }
                }

                Stundenanzeige st = new Stundenanzeige("", Color.White);

                if (Absent == false)
                {
                    st = new Stundenanzeige("", Color.White);
                }

                if (Absent == true && Occupied == false && Attest == false)
                {
                    //Rot
                    st = new Stundenanzeige("X", Color.Red);
                }

                if ((Absent == true && Occupied != false) && Attest == false)
                {
                    //Gelb
                    st = new Stundenanzeige("X", Color.Yellow);
                }

                if ((Absent == true && Occupied != false) && Attest != false)
                {
                    //Grün
                    st = new Stundenanzeige("X", Color.Green);
                }

                // Overrides red, yellow and green alike.
                if (KS)
                {
                    st = new Stundenanzeige("X", Color.Cyan);
                }

                return st;


            }
        }

        /// <summary>
        /// Lesson 3 cell with the Stunde1 rules, read from s3. Example: a lone unentschuldigt entry
        /// with s3 set leaves Occupied false, so the cell is a red X.
        /// </summary>
        public Stundenanzeige Stunde3
        {
            get
            {
                bool Absent = false;
                bool Occupied = false;
                bool Attest = false;
                bool KS = false;

                foreach (Absenz abs in Absenzen)
                {
                    if (abs.Art == Absenzenart.KS && abs.datum_krank.Date == DateTime.Now.Date)
                    {
                        KS = true;
                    }

                    if (abs.Art == Absenzenart.unentschuldigt && abs.s3 == true)
                    {
                        Absent = true;
                    }

                    if (abs.Art == Absenzenart.befreit && abs.s3 == true)
                    {
                        Absent = true;
                        Occupied = true;
                    }

                    if (abs.Art == Absenzenart.beurlaubt && abs.s3 == true)
                    {
                        Absent = true;
                        Occupied = true;
                    }

                    if (abs.Art == Absenzenart.entschuldigt && abs.s3 == true)
                    {
                        Occupied = true;
                        Absent = true;
                    }

                    // An SE entry outside certificate duty counts as certified and gives green on
                    // its own.
                    if (abs.Art == Absenzenart.SE && abs.s3 == true && abs.Schueler.hat_Attestpflicht(abs.datum_krank.Date) == false)
                    {
                        Attest = true;
                        Occupied = true;
                        Absent = true;
                    }

                    if (abs.Art == Absenzenart.SE && abs.s3 == true && abs.Schueler.hat_Attestpflicht(abs.datum_krank.Date) == true)
                    {
                        Attest = false;
                        Occupied = true;
                        Absent = true;
                    }

                    if (abs.Art == Absenzenart.Attest && abs.s3 == true)
                    {
                        Attest = true;
                        Occupied = true;
                        Absent = true;
                    }
                }

                Stundenanzeige st = new Stundenanzeige("", Color.White);

                if (Absent == false)
                {
                    st = new Stundenanzeige("", Color.White);
                }

                if (Absent == true && Occupied == false && Attest == false)
                {
                    //Rot
                    st = new Stundenanzeige("X", Color.Red);
                }

                if ((Absent == true && Occupied != false) && Attest == false)
                {
                    //Gelb
                    st = new Stundenanzeige("X", Color.Yellow);
                }

                if ((Absent == true && Occupied != false) && Attest != false)
                {
                    //Grün
                    st = new Stundenanzeige("X", Color.Green);
                }

                if (KS)
                {
                    st = new Stundenanzeige("X", Color.Cyan);
                }

                return st;


            }
        }

        /// <summary>
        /// Lesson 4 cell with the Stunde1 rules, read from s4. Example: unentschuldigt and befreit
        /// entries for lesson 4 give Absent and Occupied without Attest, so the reason wins over
        /// the unexcused entry and the cell is a yellow X.
        /// </summary>
        public Stundenanzeige Stunde4
        {
            get
            {
                bool Absent = false;
                bool Occupied = false;
                bool Attest = false;
                bool KS = false;

                foreach (Absenz abs in Absenzen)
                {
                    if (abs.Art == Absenzenart.KS && abs.datum_krank.Date == DateTime.Now.Date)
                    {
                        KS = true;
                    }

                    if (abs.Art == Absenzenart.unentschuldigt && abs.s4 == true)
                    {
                        Absent = true;
                    }

                    // befreit counts as a reason here, the same entry type that
                    // MIBE_nicht_rechtzeitig_befreit looks for.
                    if (abs.Art == Absenzenart.befreit && abs.s4 == true)
                    {
                        Absent = true;
                        Occupied = true;
                    }

                    if (abs.Art == Absenzenart.beurlaubt && abs.s4 == true)
                    {
                        Absent = true;
                        Occupied = true;
                    }

                    if (abs.Art == Absenzenart.entschuldigt && abs.s4 == true)
                    {
                        Occupied = true;
                        Absent = true;
                    }

                    if (abs.Art == Absenzenart.SE && abs.s4 == true && abs.Schueler.hat_Attestpflicht(abs.datum_krank.Date) == false)
                    {
                        Attest = true;
                        Occupied = true;
                        Absent = true;
                    }

                    if (abs.Art == Absenzenart.SE && abs.s4 == true && abs.Schueler.hat_Attestpflicht(abs.datum_krank.Date) == true)
                    {
                        Attest = false;
                        Occupied = true;
                        Absent = true;
                    }

                    if (abs.Art == Absenzenart.Attest && abs.s4 == true)
                    {
                        Attest = true;
                        Occupied = true;
                        Absent = true;
                    }
                }

                Stundenanzeige st = new Stundenanzeige("", Color.White);

                if (Absent == false)
                {
                    st = new Stundenanzeige("", Color.White);
                }

                if (Absent == true && Occupied == false && Attest == false)
                {
                    //Rot
                    st = new Stundenanzeige("X", Color.Red);
                }

                if ((Absent == true && Occupied != false) && Attest == false)
                {
                    //Gelb
                    st = new Stundenanzeige("X", Color.Yellow);
                }

                if ((Absent == true && Occupied != false) && Attest != false)
                {
                    //Grün
                    st = new Stundenanzeige("X", Color.Green);
                }

                if (KS)
                {
                    st = new Stundenanzeige("X", Color.Cyan);
                }

                return st;


            }
        }

        /// <summary>
        /// Lesson 5 cell with the Stunde1 rules, read from s5. Example: an SE entry on a day with
        /// certificate duty sets Occupied but leaves Attest false, so the cell is a yellow X until
        /// an Attest entry for lesson 5 follows it.
        /// </summary>
        public Stundenanzeige Stunde5
        {
            get
            {
                bool Absent = false;
                bool Occupied = false;
                bool Attest = false;
                bool KS = false;

                foreach (Absenz abs in Absenzen)
                {
                    if (abs.Art == Absenzenart.KS && abs.datum_krank.Date == DateTime.Now.Date)
                    {
                        KS = true;
                    }

                    if (abs.Art == Absenzenart.unentschuldigt && abs.s5 == true)
                    {
                        Absent = true;
                    }

                    if (abs.Art == Absenzenart.befreit && abs.s5 == true)
                    {
                        Absent = true;
                        Occupied = true;
                    }

                    if (abs.Art == Absenzenart.beurlaubt && abs.s5 == true)
                    {
                        Absent = true;
                        Occupied = true;
                    }

                    if (abs.Art == Absenzenart.entschuldigt && abs.s5 == true)
                    {
                        Occupied = true;
                        Absent = true;
                    }

                    if (abs.Art == Absenzenart.SE && abs.s5 == true && abs.Schueler.hat_Attestpflicht(abs.datum_krank.Date) == false)
                    {
                        Attest = true;
                        Occupied = true;
                        Absent = true;
                    }

                    // Resets Attest even if an earlier entry in the list had set it for lesson 5.
                    if (abs.Art == Absenzenart.SE && abs.s5 == true && abs.Schueler.hat_Attestpflicht(abs.datum_krank.Date) == true)
                    {
                        Attest = false;
                        Occupied = true;
                        Absent = true;
                    }

                    if (abs.Art == Absenzenart.Attest && abs.s5 == true)
                    {
                        Attest = true;
                        Occupied = true;
                        Absent = true;
                    }
                }

                Stundenanzeige st = new Stundenanzeige("", Color.White);

                if (Absent == false)
                {
                    st = new Stundenanzeige("", Color.White);
                }

                if (Absent == true && Occupied == false && Attest == false)
                {
                    //Rot
                    st = new Stundenanzeige("X", Color.Red);
                }

                if ((Absent == true && Occupied != false) && Attest == false)
                {
                    //Gelb
                    st = new Stundenanzeige("X", Color.Yellow);
                }

                if ((Absent == true && Occupied != false) && Attest != false)
                {
                    //Grün
                    st = new Stundenanzeige("X", Color.Green);
                }

                if (KS)
                {
                    st = new Stundenanzeige("X", Color.Cyan);
                }

                return st;


            }
        }

        /// <summary>
        /// Lesson 6 cell with the Stunde1 rules, read from s6. With no entry for lesson 6 and no KS
        /// entry dated today, every flag stays false and the cell is blank white, which erledigt
        /// skips.
        /// </summary>
        public Stundenanzeige Stunde6
        {
            get
            {
                bool Absent = false;
                bool Occupied = false;
                bool Attest = false;
                bool KS = false;

                foreach (Absenz abs in Absenzen)
                {
                    if (abs.Art == Absenzenart.KS && abs.datum_krank.Date == DateTime.Now.Date)
                    {
                        KS = true;
                    }

                    if (abs.Art == Absenzenart.unentschuldigt && abs.s6 == true)
                    {
                        Absent = true;
                    }

                    if (abs.Art == Absenzenart.befreit && abs.s6 == true)
                    {
                        Absent = true;
                        Occupied = true;
                    }

                    if (abs.Art == Absenzenart.beurlaubt && abs.s6 == true)
                    {
                        Absent = true;
                        Occupied = true;
                    }

                    if (abs.Art == Absenzenart.entschuldigt && abs.s6 == true)
                    {
                        Occupied = true;
                        Absent = true;
                    }

                    if (abs.Art == Absenzenart.SE && abs.s6 == true && abs.Schueler.hat_Attestpflicht(abs.datum_krank.Date) == false)
                    {
                        Attest = true;
                        Occupied = true;
                        Absent = true;
                    }

                    if (abs.Art == Absenzenart.SE && abs.s6 == true && abs.Schueler.hat_Attestpflicht(abs.datum_krank.Date) == true)
                    {
                        Attest = false;
                        Occupied = true;
                        Absent = true;
                    }

                    if (abs.Art == Absenzenart.Attest && abs.s6 == true)
                    {
                        Attest = true;
                        Occupied = true;
                        Absent = true;
                    }
                }

                Stundenanzeige st = new Stundenanzeige("", Color.White);

                // Redundant with the initial value, but it keeps the blank case explicit.
                if (Absent == false)
                {
                    st = new Stundenanzeige("", Color.White);
                }

                if (Absent == true && Occupied == false && Attest == false)
                {
                    //Rot
                    st = new Stundenanzeige("X", Color.Red);
                }

                if ((Absent == true && Occupied != false) && Attest == false)
                {
                    //Gelb
                    st = new Stundenanzeige("X", Color.Yellow);
                }

                if ((Absent == true && Occupied != false) && Attest != false)
                {
                    //Grün
                    st = new Stundenanzeige("X", Color.Green);
                }

                if (KS)
                {
                    st = new Stundenanzeige("X", Color.Cyan);
                }

                return st;


            }
        }

        /// <summary>
        /// Lesson 7 cell with the Stunde1 rules, read from s7. Example: a beurlaubt entry alone
        /// gives Absent and Occupied, so the cell is a yellow X and erledigt stays false.
        /// </summary>
        public Stundenanzeige Stunde7
        {
            get
            {
                bool Absent = false;
                bool Occupied = false;
                bool Attest = false;
                bool KS = false;

                foreach (Absenz abs in Absenzen)
                {
                    if (abs.Art == Absenzenart.KS && abs.datum_krank.Date == DateTime.Now.Date)
                    {
                        KS = true;
                    }

                    if (abs.Art == Absenzenart.unentschuldigt && abs.s7 == true)
                    {
                        Absent = true;
                    }

                    if (abs.Art == Absenzenart.befreit && abs.s7 == true)
                    {
                        Absent = true;
                        Occupied = true;
                    }

                    if (abs.Art == Absenzenart.beurlaubt && abs.s7 == true)
                    {
                        Absent = true;
                        Occupied = true;
                    }

                    if (abs.Art == Absenzenart.entschuldigt && abs.s7 == true)
                    {
                        Occupied = true;
                        Absent = true;
                    }

                    // Each of these checks evaluates the whole condition for every entry, so
                    // hat_Attestpflicht may be called for each SE entry, twice per lesson.
                    if (abs.Art == Absenzenart.SE && abs.s7 == true && abs.Schueler.hat_Attestpflicht(abs.datum_krank.Date) == false)
                    {
                        Attest = true;
                        Occupied = true;
                        Absent = true;
                    }

                    if (abs.Art == Absenzenart.SE && abs.s7 == true && abs.Schueler.hat_Attestpflicht(abs.datum_krank.Date) == true)
                    {
                        Attest = false;
                        Occupied = true;
                        Absent = true;
                    }

                    if (abs.Art == Absenzenart.Attest && abs.s7 == true)
                    {
                        Attest = true;
                        Occupied = true;
                        Absent = true;
                    }
                }

                Stundenanzeige st = new Stundenanzeige("", Color.White);

                if (Absent == false)
                {
                    st = new Stundenanzeige("", Color.White);
                }

                if (Absent == true && Occupied == false && Attest == false)
                {
                    //Rot
                    st = new Stundenanzeige("X", Color.Red);
                }

                if ((Absent == true && Occupied != false) && Attest == false)
                {
                    //Gelb
                    st = new Stundenanzeige("X", Color.Yellow);
                }

                if ((Absent == true && Occupied != false) && Attest != false)
                {
                    //Grün
                    st = new Stundenanzeige("X", Color.Green);
                }

                if (KS)
                {
                    st = new Stundenanzeige("X", Color.Cyan);
                }

                return st;


            }
        }

        /// <summary>
        /// Lesson 8 cell with the Stunde1 rules, read from s8. Example: one Attest entry with s8
        /// set gives all three flags, so the cell is a green X.
        /// </summary>
        public Stundenanzeige Stunde8
        {
            get
            {
                bool Absent = false;
                bool Occupied = false;
                bool Attest = false;
                bool KS = false;

                foreach (Absenz abs in Absenzen)
                {
                    if (abs.Art == Absenzenart.KS && abs.datum_krank.Date == DateTime.Now.Date)
                    {
                        KS = true;
                    }

                    if (abs.Art == Absenzenart.unentschuldigt && abs.s8 == true)
                    {
                        Absent = true;
                    }

                    if (abs.Art == Absenzenart.befreit && abs.s8 == true)
                    {
                        Absent = true;
                        Occupied = true;
                    }

                    if (abs.Art == Absenzenart.beurlaubt && abs.s8 == true)
                    {
                        Absent = true;
                        Occupied = true;
                    }

                    if (abs.Art == Absenzenart.entschuldigt && abs.s8 == true)
                    {
                        Occupied = true;
                        Absent = true;
                    }

                    if (abs.Art == Absenzenart.SE && abs.s8 == true && abs.Schueler.hat_Attestpflicht(abs.datum_krank.Date) == false)
                    {
                        Attest = true;
                        Occupied = true;
                        Absent = true;
                    }

                    if (abs.Art == Absenzenart.SE && abs.s8 == true && abs.Schueler.hat_Attestpflicht(abs.datum_krank.Date) == true)
                    {
                        Attest = false;
                        Occupied = true;
                        Absent = true;
                    }

                    // An Attest entry sets Attest regardless of certificate duty.
                    if (abs.Art == Absenzenart.Attest && abs.s8 == true)
                    {
                        Attest = true;
                        Occupied = true;
                        Absent = true;
                    }
                }

                Stundenanzeige st = new Stundenanzeige("", Color.White);

                if (Absent == false)
                {
                    st = new Stundenanzeige("", Color.White);
                }

                if (Absent == true && Occupied == false && Attest == false)
                {
                    //Rot
                    st = new Stundenanzeige("X", Color.Red);
                }

                if ((Absent == true && Occupied != false) && Attest == false)
                {
                    //Gelb
                    st = new Stundenanzeige("X", Color.Yellow);
                }

                if ((Absent == true && Occupied != false) && Attest != false)
                {
                    //Grün
                    st = new Stundenanzeige("X", Color.Green);
                }

                if (KS)
                {
                    st = new Stundenanzeige("X", Color.Cyan);
                }

                return st;


            }
        }

        /// <summary>
        /// Lesson 9 cell with the Stunde1 rules, read from s9. A KS entry dated today still makes
        /// it cyan even when no entry has s9 set.
        /// </summary>
        public Stundenanzeige Stunde9
        {
            get
            {
                bool Absent = false;
                bool Occupied = false;
                bool Attest = false;
                bool KS = false;

                foreach (Absenz abs in Absenzen)
                {
                    if (abs.Art == Absenzenart.KS && abs.datum_krank.Date == DateTime.Now.Date)
                    {
                        KS = true;
                    }

                    if (abs.Art == Absenzenart.unentschuldigt && abs.s9 == true)
                    {
                        Absent = true;
                    }

                    if (abs.Art == Absenzenart.befreit && abs.s9 == true)
                    {
                        Absent = true;
                        Occupied = true;
                    }

                    if (abs.Art == Absenzenart.beurlaubt && abs.s9 == true)
                    {
                        Absent = true;
                        Occupied = true;
                    }

                    if (abs.Art == Absenzenart.entschuldigt && abs.s9 == true)
                    {
                        Occupied = true;
                        Absent = true;
                    }

                    if (abs.Art == Absenzenart.SE && abs.s9 == true && abs.Schueler.hat_Attestpflicht(abs.datum_krank.Date) == false)
                    {
                        Attest = true;
                        Occupied = true;
                        Absent = true;
                    }

                    if (abs.Art == Absenzenart.SE && abs.s9 == true && abs.Schueler.hat_Attestpflicht(abs.datum_krank.Date) == true)
                    {
                        Attest = false;
                        Occupied = true;
                        Absent = true;
                    }

                    if (abs.Art == Absenzenart.Attest && abs.s9 == true)
                    {
                        Attest = true;
                        Occupied = true;
                        Absent = true;
                    }
                }

                Stundenanzeige st = new Stundenanzeige("", Color.White);

                if (Absent == false)
                {
                    st = new Stundenanzeige("", Color.White);
                }

                if (Absent == true && Occupied == false && Attest == false)
                {
                    //Rot
                    st = new Stundenanzeige("X", Color.Red);
                }

                if ((Absent == true && Occupied != false) && Attest == false)
                {
                    //Gelb
                    st = new Stundenanzeige("X", Color.Yellow);
                }

                if ((Absent == true && Occupied != false) && Attest != false)
                {
                    //Grün
                    st = new Stundenanzeige("X", Color.Green);
                }

                // Because KS does not look at s9, a cyan X here does not mean any entry covers
                // lesson 9.
                if (KS)
                {
                    st = new Stundenanzeige("X", Color.Cyan);
                }

                return st;


            }
        }

        /// <summary>
        /// Lesson 10 cell with the Stunde1 rules, read from s10. Example: SE without certificate
        /// duty followed by SE with duty ends with Attest false, so the cell is a yellow X.
        /// </summary>
        public Stundenanzeige Stunde10
        {
            get
            {
                bool Absent = false;
                bool Occupied = false;
                bool Attest = false;
                bool KS = false;

                foreach (Absenz abs in Absenzen)
                {
                    if (abs.Art == Absenzenart.KS && abs.datum_krank.Date == DateTime.Now.Date)
                    {
                        KS = true;
                    }

                    if (abs.Art == Absenzenart.unentschuldigt && abs.s10 == true)
                    {
                        Absent = true;
                    }

                    if (abs.Art == Absenzenart.befreit && abs.s10 == true)
                    {
                        Absent = true;
                        Occupied = true;
                    }

                    if (abs.Art == Absenzenart.beurlaubt && abs.s10 == true)
                    {
                        Absent = true;
                        Occupied = true;
                    }

                    if (abs.Art == Absenzenart.entschuldigt && abs.s10 == true)
                    {
                        Occupied = true;
                        Absent = true;
                    }

                    if (abs.Art == Absenzenart.SE && abs.s10 == true && abs.Schueler.hat_Attestpflicht(abs.datum_krank.Date) == false)
                    {
                        Attest = true;
                        Occupied = true;
                        Absent = true;
                    }

                    // Later entries in list order decide Attest, as described in Stunde1.
                    if (abs.Art == Absenzenart.SE && abs.s10 == true && abs.Schueler.hat_Attestpflicht(abs.datum_krank.Date) == true)
                    {
                        Attest = false;
                        Occupied = true;
                        Absent = true;
                    }

                    if (abs.Art == Absenzenart.Attest && abs.s10 == true)
                    {
                        Attest = true;
                        Occupied = true;
                        Absent = true;
                    }
                }

                Stundenanzeige st = new Stundenanzeige("", Color.White);

                if (Absent == false)
                {
                    st = new Stundenanzeige("", Color.White);
                }

                if (Absent == true && Occupied == false && Attest == false)
                {
                    //Rot
                    st = new Stundenanzeige("X", Color.Red);
                }

                if ((Absent == true && Occupied != false) && Attest == false)
                {
                    //Gelb
                    st = new Stundenanzeige("X", Color.Yellow);
                }

                if ((Absent == true && Occupied != false) && Attest != false)
                {
                    //Grün
                    st = new Stundenanzeige("X", Color.Green);
                }

                if (KS)
                {
                    st = new Stundenanzeige("X", Color.Cyan);
                }

                return st;


            }
        }

        /// <summary>
        /// Lesson 11 cell with the Stunde1 rules, read from s11. Example: an entschuldigt entry
        /// gives a yellow X, and adding an Attest entry after it makes it green.
        /// </summary>
        public Stundenanzeige Stunde11
        {
            get
            {
                bool Absent = false;
                bool Occupied = false;
                bool Attest = false;
                bool KS = false;

                foreach (Absenz abs in Absenzen)
                {
                    if (abs.Art == Absenzenart.KS && abs.datum_krank.Date == DateTime.Now.Date)
                    {
                        KS = true;
                    }

                    if (abs.Art == Absenzenart.unentschuldigt && abs.s11 == true)
                    {
                        Absent = true;
                    }

                    if (abs.Art == Absenzenart.befreit && abs.s11 == true)
                    {
                        Absent = true;
                        Occupied = true;
                    }

                    if (abs.Art == Absenzenart.beurlaubt && abs.s11 == true)
                    {
                        Absent = true;
                        Occupied = true;
                    }

                    if (abs.Art == Absenzenart.entschuldigt && abs.s11 == true)
                    {
                        Occupied = true;
                        Absent = true;
                    }

                    if (abs.Art == Absenzenart.SE && abs.s11 == true && abs.Schueler.hat_Attestpflicht(abs.datum_krank.Date) == false)
                    {
                        Attest = true;
                        Occupied = true;
                        Absent = true;
                    }

                    if (abs.Art == Absenzenart.SE && abs.s11 == true && abs.Schueler.hat_Attestpflicht(abs.datum_krank.Date) == true)
                    {
                        Attest = false;
                        Occupied = true;
                        Absent = true;
                    }

                    if (abs.Art == Absenzenart.Attest && abs.s11 == true)
                    {
                        Attest = true;
                        Occupied = true;
                        Absent = true;
                    }
                }

                Stundenanzeige st = new Stundenanzeige("", Color.White);

                if (Absent == false)
                {
                    st = new Stundenanzeige("", Color.White);
                }

                if (Absent == true && Occupied == false && Attest == false)
                {
                    //Rot
                    st = new Stundenanzeige("X", Color.Red);
                }

                if ((Absent == true && Occupied != false) && Attest == false)
                {
                    //Gelb
                    st = new Stundenanzeige("X", Color.Yellow);
                }

                if ((Absent == true && Occupied != false) && Attest != false)
                {
                    //Grün
                    st = new Stundenanzeige("X", Color.Green);
                }

                // Cyan overrides the result of the three colour checks above.
                if (KS)
                {
                    st = new Stundenanzeige("X", Color.Cyan);
                }

                return st;


            }
        }

        /// <summary>
        /// Lesson 12 cell with the Stunde1 rules, read from s12. Example: two unentschuldigt
        /// entries for lesson 12 still give only Absent, so the cell is a single red X; duplicates
        /// add nothing.
        /// </summary>
        public Stundenanzeige Stunde12
        {
            get
            {
                bool Absent = false;
                bool Occupied = false;
                bool Attest = false;
                bool KS = false;

                foreach (Absenz abs in Absenzen)
                {
                    if (abs.Art == Absenzenart.KS && abs.datum_krank.Date == DateTime.Now.Date)
                    {
                        KS = true;
                    }

                    if (abs.Art == Absenzenart.unentschuldigt && abs.s12 == true)
                    {
                        Absent = true;
                    }

                    if (abs.Art == Absenzenart.befreit && abs.s12 == true)
                    {
                        Absent = true;
                        Occupied = true;
                    }

                    if (abs.Art == Absenzenart.beurlaubt && abs.s12 == true)
                    {
                        Absent = true;
                        Occupied = true;
                    }

                    if (abs.Art == Absenzenart.entschuldigt && abs.s12 == true)
                    {
                        Occupied = true;
                        Absent = true;
                    }

                    if (abs.Art == Absenzenart.SE && abs.s12 == true && abs.Schueler.hat_Attestpflicht(abs.datum_krank.Date) == false)
                    {
                        Attest = true;
                        Occupied = true;
                        Absent = true;
                    }

                    if (abs.Art == Absenzenart.SE && abs.s12 == true && abs.Schueler.hat_Attestpflicht(abs.datum_krank.Date) == true)
                    {
                        Attest = false;
                        Occupied = true;
                        Absent = true;
                    }

                    if (abs.Art == Absenzenart.Attest && abs.s12 == true)
                    {
                        Attest = true;
                        Occupied = true;
                        Absent = true;
                    }
                }

                // Same blank white default as the other lessons.
                Stundenanzeige st = new Stundenanzeige("", Color.White);

                if (Absent == false)
                {
                    st = new Stundenanzeige("", Color.White);
                }

                if (Absent == true && Occupied == false && Attest == false)
                {
                    //Rot
                    st = new Stundenanzeige("X", Color.Red);
                }

                if ((Absent == true && Occupied != false) && Attest == false)
                {
                    //Gelb
                    st = new Stundenanzeige("X", Color.Yellow);
                }

                if ((Absent == true && Occupied != false) && Attest != false)
                {
                    //Grün
                    st = new Stundenanzeige("X", Color.Green);
                }

                // Last override, identical to the other eleven cells.
                if (KS)
                {
                    st = new Stundenanzeige("X", Color.Cyan);
                }

                return st;


            }
        }

        /// <summary>
        /// Entries of the day for this student. Datum accepts null here, but Infos, the lesson
        /// getters, krank_bis, MIBE_nicht_rechtzeitig_befreit and LetzterBearbeiter enumerate it
        /// directly, so it must be set before they are read.
        /// </summary>
        public List<Absenz> Absenzen { get; set; }

        /// <summary>
        /// Id of whoever edited the entry with the newest DatumInfo. OrderByDescending is a stable
        /// sort, so with equal DatumInfo values the entry earlier in the list wins.
        /// </summary>
        public int LetzterBearbeiter
        {
            get
            {
                // First throws InvalidOperationException on an empty sequence, so this needs at
                // least one entry.
                return Absenzen.OrderByDescending(x => x.DatumInfo).First().Bearbeitet_durch_id;
            }
        }

    }
}

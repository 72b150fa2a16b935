/*
 * Represents one pupil as a data entity that raises change notifications for its id, names and
 * birthday, and that holds collections for courses, absences, lateness, sick-room visits, care
 * bookings, certificate duties and internal absences. Most derived values are computed from those
 * collections on every read rather than stored. GetListTagesabsenzen groups absences into one
 * Tagesabsenz per date, and the monthly, weekday and total counts all filter that list to days not
 * marked as internal absence. Display members combine Austrittsdatum, Bemerkung and Klasse into a
 * colour, labels and summary texts. The collections these members read, above all
 * Absenzen_des_Schuelers and InterneAbwesenheiten, must be loaded before the derived members are
 * used, since most of them access the collections directly.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Data;

namespace SABS2.Entities
{
    #region Schueler
    /// <summary>
    /// PropertyChanged is raised only by the setters of ASV_id, Nachname, Vorname and Geburtstag.
    /// Every computed member is recalculated on each read and sends no notification of its own.
    /// </summary>
    public class Schueler : INotifyPropertyChanged
    {
        /// <summary>
        /// Backing fields for the properties whose setters raise PropertyChanged.
        /// </summary>
        private DateTime _Geburtstag;
        private String _Vorname;
        private String _Nachname;
        private String _ASV_id;
        private Int32 _Schueler_id;

        public virtual ICollection<Kurs> BelegteKurse { get; set; }

        public String Bemerkung { get; set; }

        /// <summary>
        /// True only when Bemerkung is non-null and has at least one character, so a remark made
        /// only of spaces still counts as present.
        /// </summary>
        public bool Bemerkung_Vorhanden => Bemerkung != null ? Bemerkung.Length > 0 ? true : false : false;

        public int Alter
        {
            get
            {
                // Subtracts one when this year's birthday has not yet come. Example: born in month
                // 9 and read in month 3 of a year 14 later, 14 becomes 13. On the birthday itself
                // the day test fails, so the full year counts.
                int age = DateTime.Now.Year - Geburtstag.Year;
                if (Geburtstag.Month > DateTime.Now.Month || (DateTime.Now.Month == Geburtstag.Month && DateTime.Now.Day < Geburtstag.Day))
                    age--;

                return age;
            }
        }

        public bool Mibe_Gebucht(DateTime Datum)
        {
            // Both bounds are inclusive and are compared with Datum.Date, so the time of day in
            // Datum is ignored.
            return MIBE_Buchungen_des_Schuelers.Any(b => b.ab <= Datum.Date && b.bis >= Datum.Date);
        }

        public Buchungsart Mibe_Buchungsart(DateTime Datum)
        {
            Buchungsart result = Buchungsart.keine;


            // Takes the first booking whose range covers the date, then reads the field for that
            // weekday. First throws InvalidOperationException when no booking covers the date, so
            // callers should check Mibe_Gebucht beforehand. The default branch only matters for
            // values outside the seven named days.
            switch (Datum.DayOfWeek)
            {
                case DayOfWeek.Monday:
                    result = MIBE_Buchungen_des_Schuelers.First(b => b.ab <= Datum.Date && b.bis >= Datum.Date).Mo_Art;
                    break;
                case DayOfWeek.Tuesday:
                    result = MIBE_Buchungen_des_Schuelers.First(b => b.ab <= Datum.Date && b.bis >= Datum.Date).Di_Art;
                    break;
                case DayOfWeek.Wednesday:
                    result = MIBE_Buchungen_des_Schuelers.First(b => b.ab <= Datum.Date && b.bis >= Datum.Date).Mi_Art;
                    break;
                case DayOfWeek.Thursday:
                    result = MIBE_Buchungen_des_Schuelers.First(b => b.ab <= Datum.Date && b.bis >= Datum.Date).Do_Art;
                    break;
                case DayOfWeek.Friday:
                    result = MIBE_Buchungen_des_Schuelers.First(b => b.ab <= Datum.Date && b.bis >= Datum.Date).Fr_Art;
                    break;
                case DayOfWeek.Saturday:
                    result = MIBE_Buchungen_des_Schuelers.First(b => b.ab <= Datum.Date && b.bis >= Datum.Date).Sa_Art;
                    break;
                case DayOfWeek.Sunday:
                    result = MIBE_Buchungen_des_Schuelers.First(b => b.ab <= Datum.Date && b.bis >= Datum.Date).So_Art;
                    break;
                default:
                    result = Buchungsart.keine;
                    break;
            }

            return result;
        }

        public string Mibe_Gruppe(DateTime Datum)
        {
            // Uses the same lookup as Mibe_Buchungsart and has the same precondition: a booking
            // must cover the date, or First throws.
            return MIBE_Buchungen_des_Schuelers.First(b => b.ab <= Datum.Date && b.bis >= Datum.Date).Gruppe.ToString();
        }

        public bool MIBE_Buchungen_Ohne_Ueberschneidung()
        {
            bool result = true;
            int anzahl = MIBE_Buchungen_des_Schuelers.Count();
            // After sorting by start, comparing neighbours is enough. A booking that overlaps a
            // later one also overlaps the booking sorted right after it. Because the test uses >=,
            // touching ranges count as overlap: one ending on day 10 and the next starting on day
            // 10 gives false. With no bookings or with one booking the loop does not run and the
            // result is true.
            List<MIBE_Buchung> sortierteBuchungen = MIBE_Buchungen_des_Schuelers.OrderBy(o => o.ab).ToList();
            for (int i = 0; i < anzahl - 1; i++)
            {
                if (sortierteBuchungen[i].bis >= sortierteBuchungen[i + 1].ab)
                {
                    result = false;
                }
            }
            return result;
        }

        public Color Textfarbe
        {
            get
            {
                // Blue marks a pupil whose leaving date lies strictly before today. A leaving date
                // of today still gives orange or black. A value of year 1, January 1
                // (DateTime.MinValue) is treated as if no leaving date were set. Otherwise dark
                // orange means a remark is present, and black means none.
                if (Austrittsdatum != null)
                {
                    if (Austrittsdatum.Value.Date < DateTime.Now.Date && Austrittsdatum.Value.Date != DateTime.MinValue)
                    {
                        return Color.Blue;
                    }
                    else
                    {
                        if (Bemerkung_Vorhanden)
                        {
                            return Color.DarkOrange;
                        }
                        else
                        {
                            return Color.Black;
                        }
                    }
                }
                else
                {
                    if (Bemerkung_Vorhanden)
                    {
                        return Color.DarkOrange;
                    }
                    else
                    {
                        return Color.Black;
                    }

                }
            }
        }

        /// <summary>
        /// Index 0 is January, because Fehltage() counts months 1 to 12 in order. Months match by
        /// number only, so absences from different years in the same month add up. Each getter
        /// rebuilds the whole day list twelve times.
        /// </summary>
        public int FehltageMonat1
        {
            get { return Fehltage()[0]; }
        }

        public int FehltageMonat2
        {
            get { return Fehltage()[1]; }
        }

        public int FehltageMonat3
        {
            get { return Fehltage()[2]; }
        }

        public int FehltageMonat4
        {
            get { return Fehltage()[3]; }
        }

        public int FehltageMonat5
        {
            get { return Fehltage()[4]; }
        }

        public int FehltageMonat6
        {
            get { return Fehltage()[5]; }
        }

        public int FehltageMonat7
        {
            get { return Fehltage()[6]; }
        }

        public int FehltageMonat8
        {
            get { return Fehltage()[7]; }
        }

        public int FehltageMonat9
        {
            get { return Fehltage()[8]; }
        }

        public int FehltageMonat10
        {
            get { return Fehltage()[9]; }
        }

        public int FehltageMonat11
        {
            get { return Fehltage()[10]; }
        }

        public int FehltageMonat12
        {
            get { return Fehltage()[11]; }
        }

        public bool hat_Attestpflicht()
        {
            // True as soon as any entry exists, whatever its validity period. hat_attestpflicht2
            // gives the same result as a property, for use where only properties can be bound.
            return this.Attestpflicht.Any();
        }

        public bool hat_attestpflicht2 { get {
            return this.Attestpflicht.Any();
        } }

        public bool hat_Attestpflicht(DateTime anDatum)
        {
            // An entry applies when it has started by that day and either ends on or after it or
            // has no ValidUntil at all. && binds tighter than ||, so the two clauses are
            // alternatives. The second clause is needed because comparing a null ValidUntil with
            // >= yields false.
            return this.Attestpflicht.Any(a => a.ValidFrom <= anDatum.Date && a.ValidUntil >= anDatum.Date || (a.ValidFrom <= anDatum.Date && a.ValidUntil == null));
        }

        public DataTable Wochentagsstatistik
        {
            get
            {
                // Builds seven rows from Monday to Sunday, with the German day name in Wochentag
                // and the count in Anzahl. Each count comes from its Fe_ property, which rebuilds
                // the day list on every read.
                DataTable result = new DataTable();

                DataColumn c1 = new DataColumn("Wochentag", typeof(String));
                DataColumn c2 = new DataColumn("Anzahl", typeof(Int32));
                result.Columns.Add(c1);
                result.Columns.Add(c2);

                DataRow newRow = result.NewRow();
                newRow.ItemArray = new object[] { "Montag", Fe_Mo };
                result.Rows.Add(newRow);
                newRow = result.NewRow();
                newRow.ItemArray = new object[] { "Dienstag", Fe_Di };
                result.Rows.Add(newRow);
                newRow = result.NewRow();
                newRow.ItemArray = new object[] { "Mittwoch", Fe_Mi };
                result.Rows.Add(newRow);
                newRow = result.NewRow();
                newRow.ItemArray = new object[] { "Donnerstag", Fe_Do };
                result.Rows.Add(newRow);
                newRow = result.NewRow();
                newRow.ItemArray = new object[] { "Freitag", Fe_Fr };
                result.Rows.Add(newRow);
                newRow = result.NewRow();
                newRow.ItemArray = new object[] { "Samstag", Fe_Sa };
                result.Rows.Add(newRow);
                newRow = result.NewRow();
                newRow.ItemArray = new object[] { "Sonntag", Fe_So };
                result.Rows.Add(newRow);

                return result;
            }
        }

        /// <summary>
        /// Counts the days with absences falling on this weekday, leaving out days marked as
        /// internal absence. The other six Fe_ properties differ only in the weekday.
        /// </summary>
        private int Fe_Mo
        {
            get
            {
                return GetListTagesabsenzen().Where(t => t.Datum.DayOfWeek == DayOfWeek.Monday && t.InternAbwesend == false).Count();
            }
        }

        private int Fe_Di
        {
            get
            {
                return GetListTagesabsenzen().Where(t => t.Datum.DayOfWeek == DayOfWeek.Tuesday && t.InternAbwesend == false).Count();
            }
        }

        private int Fe_Mi
        {
            get
            {
                return GetListTagesabsenzen().Where(t => t.Datum.DayOfWeek == DayOfWeek.Wednesday && t.InternAbwesend == false).Count();
            }
        }

        private int Fe_Do
        {
            get
            {
                return GetListTagesabsenzen().Where(t => t.Datum.DayOfWeek == DayOfWeek.Thursday && t.InternAbwesend == false).Count();
            }
        }

        private int Fe_Fr
        {
            get
            {
                return GetListTagesabsenzen().Where(t => t.Datum.DayOfWeek == DayOfWeek.Friday && t.InternAbwesend == false).Count();
            }
        }

        private int Fe_Sa
        {
            get
            {
                return GetListTagesabsenzen().Where(t => t.Datum.DayOfWeek == DayOfWeek.Saturday && t.InternAbwesend == false).Count();
            }
        }

        private int Fe_So
        {
            get
            {
                return GetListTagesabsenzen().Where(t => t.Datum.DayOfWeek == DayOfWeek.Sunday && t.InternAbwesend == false).Count();
            }
        }


        /// <summary>
        /// ASV_id is the primary key, and its value is supplied by the application instead of being
        /// generated by the database.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.DatabaseGenerated(System.ComponentModel.DataAnnotations.Schema.DatabaseGeneratedOption.None)]
        [System.ComponentModel.DataAnnotations.Key]


        public string ASV_id
        {
            get { return _ASV_id; }
            set
            {
                // Notifies only on an actual change. The handler is copied into a local first, so
                // an unsubscribe between the null check and the call cannot leave a null delegate
                // to invoke.
                if (_ASV_id != value)
                {
                    _ASV_id = value;

                    var proc = PropertyChanged;
                    if (proc != null)
                    {
                        proc(this, new PropertyChangedEventArgs("ASV_id"));
                    }
                }
            }
        }

        public string Nachname
        {
            get { return _Nachname; }

            set
            {
                if (_Nachname != value)
                {
                    _Nachname = value;

                    var proc = PropertyChanged;
                    if (proc != null)
                    {
                        proc(this, new PropertyChangedEventArgs("Nachname"));
                        // VollerName is derived from both name parts, so bound views are told to
                        // refresh it as well.
                        proc(this, new PropertyChangedEventArgs("VollerName"));
                    }
                }
            }
        }

        public string Vorname
        {
            get { return _Vorname; }

            set
            {
                if (_Vorname != value)
                {
                    _Vorname = value;

                    var proc = PropertyChanged;
                    if (proc != null)
                    {
                        proc(this, new PropertyChangedEventArgs("Vorname"));
                        proc(this, new PropertyChangedEventArgs("VollerName"));
                    }
                }
            }
        }

        public DateTime Geburtstag
        {
            get { return _Geburtstag; }

            set
            {
                if (_Geburtstag != value)
                {
                    _Geburtstag = value;

                    var proc = PropertyChanged;
                    if (proc != null)
                    {
                        proc(this, new PropertyChangedEventArgs("Geburtstag"));
                    }
                }
            }
        }

        /// <summary>
        /// Surname comes first, separated by a single space.
        /// </summary>
        public string VollerName { get { return string.Format("{0} {1}", Nachname, Vorname); } }

        /// <summary>
        /// Needs Klasse to be set, because Klassenbezeichnung is read from it without a check.
        /// </summary>
        public string VollerName_mit_Klasse { get { return string.Format("{0} {1} {2}", Klasse.Klassenbezeichnung, Nachname, Vorname); } }

        public string Info_Spaet
        {
            get
            {
                string Anz = "0";
                string summe = "0";

                // When the collection is null, both the count and the minute sum stay at "0".
                if (Verspaetungen_des_Schuelers != null)
                {
                    Anz = Verspaetungen_des_Schuelers.Count.ToString();
                    summe = Verspaetungen_des_Schuelers.Sum(t => t.Minuten).ToString();
                }

                return $"Verspätungen: {Anz} (Summe: {summe} Minuten)";
            }

        }

        public int Summe_Spaet
        {
            get
            {
                int result = 0;

                if (Verspaetungen_des_Schuelers != null)
                {
                    result = Verspaetungen_des_Schuelers.Sum(t => t.Minuten);

                }

                return result;
            }

        }

        public string Info_Spaet_San
        {
            get
            {
                string Anzahl_Verspaetungen = "0";
                string summe = "0";
                string Anzahl_fehltage = "0";
                string Anzahl_San = "0";

                // The total is the sum of the twelve monthly counts, which gives the same number
                // as Fehltagesumme.
                if (Fehltage() != null)
                {
                    Anzahl_fehltage = Fehltage().Sum().ToString();
                }

                if (Verspaetungen_des_Schuelers != null)
                {
                    Anzahl_Verspaetungen = Verspaetungen_des_Schuelers.Count.ToString();
                    summe = Verspaetungen_des_Schuelers.Sum(t => t.Minuten).ToString();
                }

                if (Sanzimmeraufenthalte_des_Schuelers != null)
                {
                    Anzahl_San = Sanzimmeraufenthalte_des_Schuelers.Count.ToString();
                }

                return $"Absenzen: {Anzahl_fehltage}, Verspätungen: {Anzahl_Verspaetungen} (Summe: {summe} Minuten), Sanzimmer: {Anzahl_San}";
            }
        }

        /// <summary>
        /// Produces the class name followed by the teacher's surname and first initial in brackets.
        /// Klasse and Klassenleiter must be set, and Substring(0, 1) throws on an empty Vorname.
        /// </summary>
        public string Klasse_Anzeige { get { return string.Format("{0} ({1} {2}.)", Klasse.Klassenbezeichnung, Klasse.Klassenleiter.Nachname, Klasse.Klassenleiter.Vorname.Substring(0, 1)); } }

        public DateTime? Austrittsdatum { get; set; }

        [System.ComponentModel.DataAnnotations.Required]
        public virtual Klasse Klasse { get; set; }

        public virtual List<Attestpflicht> Attestpflicht { get; set; }

        public virtual List<InternAbwesend> InterneAbwesenheiten { get; set; }

        /// <summary>
        /// Matching uses Datum.Date, so stored datum_krank values only match when their time part
        /// is midnight.
        /// </summary>
        public Tagesabsenz GetTagesabsenz(DateTime Datum)
        {
            Tagesabsenz result = new Tagesabsenz();

            try
            {
                result.Schueler = this;
                result.Absenzen = Absenzen_des_Schuelers.Where(a => a.datum_krank == Datum.Date).ToList();
                result.InternAbwesend = InterneAbwesenheiten.Any(w => w.Tag == Datum.Date);
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return result;
        }

        public List<Tagesabsenz> GetListTagesabsenzen()
        {
            List<Tagesabsenz> result = new List<Tagesabsenz>();

            // Keeps one absence per distinct datum_krank and orders them ascending, giving one
            // entry per day. Example: three absences, two on the same day, produce two entries,
            // and the first of them holds two Absenz objects. A day is marked InternAbwesend when
            // InterneAbwesenheiten contains the same Tag.
            var ersteAbsenzJeTag = Absenzen_des_Schuelers.GroupBy(a => a.datum_krank).Select(grp => grp.First()).OrderBy(p => p.datum_krank).ToList();

            foreach (var item in ersteAbsenzJeTag)
            {
                Tagesabsenz tagesabsenz = new Tagesabsenz();
                tagesabsenz.Schueler = this;
                tagesabsenz.Absenzen = Absenzen_des_Schuelers.Where(a => a.datum_krank == item.datum_krank).ToList();
                tagesabsenz.InternAbwesend = tagesabsenz.Schueler.InterneAbwesenheiten.Any(w => w.Tag == item.datum_krank);
                result.Add(tagesabsenz);
            }

            return result;
        }

        /// <summary>
        /// Uses the same filter as GetTagesabsenz but returns the raw absences without wrapping
        /// them.
        /// </summary>
        public List<Absenz> GetAbsenzenEinesTages(DateTime Datum)
        {
            return Absenzen_des_Schuelers.Where(a => a.datum_krank == Datum.Date).ToList();
        }

        public virtual ICollection<Adresse> Adressen { get; set; }

        public virtual ICollection<Kommunikation> Kontakte { get; set; }

        public virtual ICollection<Absenz> Absenzen_des_Schuelers { get; set; }

        public virtual ICollection<Sanzimmer> Sanzimmeraufenthalte_des_Schuelers { get; set; }

        public virtual ICollection<Verspaetung> Verspaetungen_des_Schuelers { get; set; }

        public virtual ICollection<MIBE_Buchung> MIBE_Buchungen_des_Schuelers { get; set; }

        public override string ToString()
        {
            string Abgang = "";

            if (Austrittsdatum != null)
            {
                // The "(A:...)" suffix appears only for a leaving date in the past. If
                // Austrittsdatum is set but not past, the result keeps a trailing space after
                // Vorname.
                if (Austrittsdatum.Value.Date < DateTime.Now.Date && Austrittsdatum.Value.Date != DateTime.MinValue)
                {
                    Abgang = $"(A:{Austrittsdatum.Value.Date.ToShortDateString()})";
                }

                return $"{Nachname} {Vorname} {Abgang}";
            }
            else
            {
                return $"{Nachname} {Vorname}";
            }
        }

        public int Fehltagesumme
        {
            get
            {
                // Counts distinct absence dates that are not marked as internal absence.
                return GetListTagesabsenzen().Where(t => t.InternAbwesend == false).Count();
            }

        }

        /// <summary>
        /// Returns twelve counts, one per calendar month. The list is always created, so the result
        /// is never null.
        /// </summary>
        public List<int> Fehltage()
        {
            List<int> Ergebnis = new List<int>();

            for (int i = 1; i < 13; i++)
            {
                // Rebuilds the day list once per month, so one call groups all absences twelve
                // times.
                Ergebnis.Add(GetListTagesabsenzen().Where(t => t.Datum.Month == i && t.InternAbwesend == false).Count());
            }

            return Ergebnis;
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
    #endregion
}

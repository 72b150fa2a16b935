/*
 * Holds one absence entry of a pupil: the day it belongs to, the sick-until date, when and by whom
 * it was entered, its kind, a remark and one flag for each of the twelve lessons.
 */
using System;

namespace SABS2.Entities
{
    public class Absenz
    {
        public DateTime datum_krank { get; set; }
        public DateTime datum_bis { get; set; }
        public DateTime DatumInfo { get; set; }
        public Absenzenart Art { get; set; }
        public string Bemerkung { get; set; }
        public bool s1 { get; set; }
        public bool s2 { get; set; }
        public bool s3 { get; set; }
        public bool s4 { get; set; }
        public bool s5 { get; set; }
        public bool s6 { get; set; }
        public bool s7 { get; set; }
        public bool s8 { get; set; }
        public bool s9 { get; set; }
        public bool s10 { get; set; }
        public bool s11 { get; set; }
        public bool s12 { get; set; }
        public Schueler Schueler { get; set; }
        public int Bearbeitet_durch_id { get; set; }
    }
}

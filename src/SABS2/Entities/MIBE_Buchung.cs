/*
 * Holds one afternoon-care booking of a pupil: the date range it covers (both ends included), the
 * kind of booking for each weekday and the care group.
 */
using System;

namespace SABS2.Entities
{
    public class MIBE_Buchung
    {
        public DateTime ab { get; set; }
        public DateTime bis { get; set; }
        public Buchungsart Mo_Art { get; set; }
        public Buchungsart Di_Art { get; set; }
        public Buchungsart Mi_Art { get; set; }
        public Buchungsart Do_Art { get; set; }
        public Buchungsart Fr_Art { get; set; }
        public Buchungsart Sa_Art { get; set; }
        public Buchungsart So_Art { get; set; }
        public string Gruppe { get; set; }
    }
}

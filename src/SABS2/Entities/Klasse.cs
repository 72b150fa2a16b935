/*
 * Holds one school class with its label, year group and class teacher.
 */
namespace SABS2.Entities
{
    public class Klasse
    {
        public string Klassenbezeichnung { get; set; }
        public string Jahrgangsstufe { get; set; }
        public Lehrer Klassenleiter { get; set; }
    }
}

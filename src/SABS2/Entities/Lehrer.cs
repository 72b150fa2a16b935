/*
 * Holds one teacher by name; a Klasse names its class teacher with it.
 */
namespace SABS2.Entities
{
    public class Lehrer
    {
        public string Nachname { get; set; }
        public string Vorname { get; set; }
    }
}

/*
 * Holds one late arrival of a pupil with the minutes missed.
 */
namespace SABS2.Entities
{
    public class Verspaetung
    {
        public int Minuten { get; set; }
    }
}

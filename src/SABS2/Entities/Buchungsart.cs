/*
 * Whether a weekday of an afternoon-care booking is booked.
 */
namespace SABS2.Entities
{
    public enum Buchungsart
    {
        keine,
        gebucht
    }
}

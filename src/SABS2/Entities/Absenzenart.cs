/*
 * The kinds of absence entry that Tagesabsenz maps to the colours of its lesson cells.
 */
namespace SABS2.Entities
{
    public enum Absenzenart
    {
        KS,
        unentschuldigt,
        befreit,
        beurlaubt,
        entschuldigt,
        SE,
        Attest
    }
}

/*
 * Holds one stay of a pupil in the sick room; Schueler counts these for Info_Spaet_San.
 */
namespace SABS2.Entities
{
    public class Sanzimmer
    {
    }
}

/*
 * Holds one contact entry of a pupil; Schueler keeps these only as a collection.
 */
namespace SABS2.Entities
{
    public class Kommunikation
    {
    }
}

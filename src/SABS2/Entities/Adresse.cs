/*
 * Holds one postal address of a pupil; Schueler keeps these only as a collection.
 */
namespace SABS2.Entities
{
    public class Adresse
    {
    }
}

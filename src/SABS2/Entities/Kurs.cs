/*
 * Holds one course a pupil has chosen; Schueler keeps these only as a collection.
 */
namespace SABS2.Entities
{
    public class Kurs
    {
    }
}

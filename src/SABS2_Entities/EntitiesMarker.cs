/*
 * An empty public class with no members or behaviour, declared in the SABS2_Entities namespace.
 */
namespace SABS2_Entities
{
    public class EntitiesMarker
    {
    }
}

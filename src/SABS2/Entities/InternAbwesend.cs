/*
 * Marks one day on which a pupil was absent for an internal reason; such days are left out of the
 * absence counts.
 */
using System;

namespace SABS2.Entities
{
    public class InternAbwesend
    {
        public DateTime Tag { get; set; }
    }
}

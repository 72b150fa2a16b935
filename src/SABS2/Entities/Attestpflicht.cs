/*
 * Holds one certificate requirement, linking a student to a validity period.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace SABS2.Entities
{
    public class Attestpflicht
    {
        /// <summary>
        /// Key marks attest_id as the entity's primary key.
        /// </summary>
        [Key]
        public int attest_id { get; set; }
        public DateTime ValidFrom { get; set; }
        public DateTime? ValidUntil { get; set; }
        public Schueler Schueler { get; set; }
    }
}

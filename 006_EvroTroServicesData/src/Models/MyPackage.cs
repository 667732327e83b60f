/*
 * Pairs a Package with an id and a nullable last-play time.
 */
using System;

namespace EvroTro.Services.Data.Models
{
    public class MyPackage
    {
        public int Id { get; set; }
        public Package Package { get; set; }
        public DateTime? LastPlayDateTime { get; set; }
    }
}

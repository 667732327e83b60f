/*
 * Holds a level, a language and the last played and last learned package ids, with a LiteDB
 * ObjectId as its id.
 */
using LiteDB;

namespace EvroTro.Services.Data.Models
{
    public class MyLastPlayPackage
    {
        public ObjectId Id { get; set; }
        public int Level { get; set; }
        public EnumLanguage language { get; set; }
        public bool IsFromIpaPage { get; set; }
        public int LastPlayPackageId { get; set; }
        public int LastLearnPackageId { get; set; }
    }
}

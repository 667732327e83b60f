/*
 * LiteDB record of one word's star count and learning-completed flag, keyed by package, level and
 * word.
 */
using LiteDB;

namespace EvroTro.Services.Data.Models
{
    public class WordStarCount
    {
        /// <summary>
        /// Each new instance gets a fresh ObjectId as its key.
        /// </summary>
        public ObjectId Id { get; set; } = ObjectId.NewObjectId();
        public int PackageId { get; set; }
        public int Level { get; set; }
        public int WordsId { get; set; }

        public StarCount StarCount { get; set; }

        public bool IsWordLearnCompleted { get; set; }
    }
}

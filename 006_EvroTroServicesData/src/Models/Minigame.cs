/*
 * Minigame holds one game's catalogue entry as plain values, each private field exposed through a
 * get/set property that stores and returns it unchanged, with no validation or derived values. The
 * new object starts with default field values, and callers fill it in through the setters.
 */
namespace EvroTro.Services.Data.Models
{
    public class Minigame
    {
        string name;
        string log_name;
        MinigameCategory category;
        string game_URL;
        string game_icon;
        int sequence;
        bool vip;
        bool new_game;
        bool active;
        /// <summary>
        /// Starts as an empty string, so GameOrientation returns "" rather than null until set; the
        /// other string fields start as null.
        /// </summary>
        string game_orientation = string.Empty;

        public Minigame()
        {
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string Log_name
        {
            get { return log_name; }
            set { log_name = value; }
        }

        public MinigameCategory Category
        {
            get { return category; }
            set { category = value; }
        }

        public string MinigameURL
        {
            get { return game_URL; }
            set { game_URL = value; }
        }

        public string MinigameIcon
        {
            get { return game_icon; }
            set { game_icon = value; }
        }

        /// <summary>
        /// Any int is accepted here, zero and negatives included, because the setter does no range
        /// check.
        /// </summary>
        public int Sequence
        {
            get { return sequence; }
            set { sequence = value; }
        }

        /// <summary>
        /// The three flags start false, so a new Minigame is neither VIP, new nor active until set.
        /// </summary>
        public bool isVip
        {
            get { return vip; }
            set { vip = value; }
        }

        public bool isNew
        {
            get { return new_game; }
            set { new_game = value; }
        }

        public bool isActive
        {
            get { return active; }
            set { active = value; }
        }

        public string GameOrientation
        {
            get { return game_orientation; }
            set { game_orientation = value; }
        }

        /// <summary>
        /// Catalogue id of the game; 0 when the catalogue gives none.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// The language level the game belongs to; 0 when it belongs to none.
        /// </summary>
        public int LanguageLevelId { get; set; }
    }
}

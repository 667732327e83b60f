/*
 * Holds a token, a numeric player id, a user name, an avatar name and an email as a plain mutable
 * object; each property reads or writes its own backing field without checks.
 */
namespace EvroTro.Services.Auth.Models
{
    public class UserProfile
    {
        string _token;
        int _player_id;
        string _username;
        string _avatarname;
        string _email;
        
        public string Token { get => _token; set => _token = value; }
        public int Player_Id { get => _player_id; set => _player_id = value; }
        public string UserName { get => _username; set => _username = value; }
        public string AvatarName { get => _avatarname; set => _avatarname = value; }
        public string Email { get => _email; set => _email = value; }
    }
}

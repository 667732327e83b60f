/*
 * Holds a user's registration data: device id, mobile number and values for Google, Facebook and
 * WeChat. Each value is a backing field behind a plain get/set property with no validation.
 */
namespace EvroTro.Services.Auth.Models
{
    public class RegistrationUserModel
    {
        private string _device_Id;

        public string Device_Id
        {
            get { return _device_Id; }
            set { _device_Id = value; }
        }

        private string _mobile;

        public string Mobile
        {
            get { return _mobile; }
            set { _mobile = value; }
        }
        private string _google;

        public string Google
        {
            get { return _google; }
            set { _google = value; }
        }
        private string _facebook;

        public string Facebook
        {
            get { return _facebook; }
            set { _facebook = value; }
        }
        private long _facebook_User_Id;

        /// <summary>
        /// Unlike the WeChat user id, which is a string, this is a long and reads 0 until it is
        /// set.
        /// </summary>
        public long Facebook_User_Id
        {
            get { return _facebook_User_Id; }
            set { _facebook_User_Id = value; }
        }
        private string _weChat;

        public string WeChat
        {
            get { return _weChat; }
            set { _weChat = value; }
        }
        private string _weChat_User_Id;

        public string WeChat_User_Id
        {
            get { return _weChat_User_Id; }
            set { _weChat_User_Id = value; }
        }


    }
}

/*
 * Two response shapes holding an Id and Message, each deriving its status only from those fields.
 */
namespace EvroTro.Services.Auth
{
	public class VerificationCodeResponse
	{
		public string Id;
		public string Message;
		public bool HasErrors=>string.IsNullOrWhiteSpace(Id);
	}

	public class VerifyCodeResponse
	{
		public string Id;
		public string Message;
		public bool Success
		{
			get
			{
				// Success needs a non-empty Id and a Message equal to "ok" exactly, case included.
				if (!string.IsNullOrEmpty(Id))
					if (Message == "ok")
						return true;
				return false;
			}
        }
    }
}

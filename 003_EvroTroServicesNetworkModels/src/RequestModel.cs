/*
 * Base request payload: the get-only Token and Device_Id read AppConstants on each access, so
 * every subclass serializes them.
 */
using EvroTro.Core;

using Newtonsoft.Json;
namespace EvroTro.Services.Network.Models
{
	public class RequestModel
	{

		public string Token
		{
			get { return AppConstants.EvroTroApiToken; }
		}
		public string Device_Id
		{
			get { return AppConstants.DeviceId; }
		}
	}
}

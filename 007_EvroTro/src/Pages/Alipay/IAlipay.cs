/*
 * Declares a payment contract: start a payment request and check whether the payment app is
 * installed.
 */
namespace EvroTro.Pages.Alipay
{
	public interface IAlipay
	{
		void AlipayPay2(string alipayRequest, string pId);
		bool CheckAlipayInstalled();
	}
}

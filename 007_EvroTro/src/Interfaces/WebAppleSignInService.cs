/*
 * Runs Apple sign-in in the browser and turns the redirect back into an awaited result.
 * SignInAsync creates a pending task and opens the authorization URL; GenerateAuthorizationUrl
 * stores fresh state and nonce values in fields. Callback later reads the returned URL, compares
 * the returned state and nonce with those fields, and completes the pending task. Because of this,
 * GenerateAuthorizationUrl must run before Callback can match anything.
 */
using EvroTro.Core;
using EvroTro.Services.Network.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace EvroTro.Interfaces
{
	public class WebAppleSignInService : IAppleSignInService
	{
		string state;
		string nonce;
		/// <summary>
		/// Pending sign-in result: SignInAsync creates it and Callback completes it.
		/// </summary>
		TaskCompletionSource<AppleAccount> tcs;

		public bool Callback(string url)
		{
			string responseData = url;

			if (!url.StartsWith(AppConstants.AppleCallbackUriScheme))
			{
				// This completes the task, so the parsing block below is skipped and Callback
				// still returns true.
				tcs?.TrySetException(new InvalidOperationException("Wrong Back URL Schema"));
			}

			if (tcs != null && !tcs.Task.IsCompleted)
			{
				if (url.Contains("#"))
				{
					responseData = url.Substring(url.IndexOf('#') + 1);
				}

				responseData = WebUtility.UrlDecode(responseData);
				var account = JsonConvert.DeserializeObject<AppleAccount>(responseData);

				// The checks run in order; only the first failing one sets Error, and the account
				// is returned either way.
				if (!string.IsNullOrEmpty(account.Error))
				{
					account.Error = "Произошла ошибка при авторизации";
				}
				else if (!account.State.Equals(state))
				{
					account.Error = "Переданный параметр state не совпадает с сохраненным ранее значением.";
				}
				else if (!account.IdToken.Payload["nonce"].ToString().Equals(nonce))
				{
					account.Error = "Переданный параметр nonce не совпадает с сохраненным ранее значением.";
				}

				tcs?.TrySetResult(account);
			}

			return true;
		}

		public async Task<AppleAccount> SignInAsync()
		{
			// A new source replaces any earlier one, so only the latest sign-in can be completed.
			tcs = new TaskCompletionSource<AppleAccount>();
			Device.OpenUri(GenerateAuthorizationUrl());
			return await tcs.Task;
		}

		public virtual Uri GenerateAuthorizationUrl()
		{
			string query = "";

			this.state = JwtToken.GenerateState();
			this.nonce = JwtToken.GenerateNonce();

			Dictionary<string, string> attributes = new Dictionary<string, string>
			{
				{ "response_mode", "fragment" },
				{ "response_type", "id_token" },
				{ "client_id", AppConstants.AppleClientId },
				{ "redirect_uri", AppConstants.AppleRedirectUri },
				{ "state", state},
				{ "nonce", nonce },
				{ "scope", "name email" }
			};

			foreach (var attribute in attributes)
			{
				// Every pair gets a trailing '&', which TrimEnd removes below.
				query += $"{WebUtility.UrlEncode(attribute.Key)}={WebUtility.UrlEncode(attribute.Value)}&";
			}

			return new Uri($"{AppConstants.AppleAuthorizationUrl}?{query.TrimEnd('&')}");
		}
	}
}

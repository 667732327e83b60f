/*
 * Handles OK on a popup that removes a package from the user's own packages. OnOk checks
 * connectivity and asks the API to remove the package by id. It then updates two local stores,
 * raises TaskIsCompleted and defers to the base OK handling. DeletePackage must be set before OK
 * is pressed.
 */
using System;
using System.Threading.Tasks;
using Acr.UserDialogs;
using EvroTro.Enums;
using EvroTro.Helpers;
using EvroTro.Pages.Abstractions;
using EvroTro.Services.Data;
using EvroTro.Services.Data.Models;
using EvroTro.Services.Network;
using EvroTro.Services.Network.Models;

namespace EvroTro.Pages.PopUpPage
{
    public class DeleteMyPackagePageModel:OkCancelPopupPageModel
    {
        public event EventHandler TaskIsCompleted;

        readonly IEvroTroApi _evroTroApi;
        readonly IMyPackagesData _myPackageData;
        readonly IPackagesData _packageData;
        readonly IUserData _userData;

        Package deletePackage = new Package();
        public Package DeletePackage { get => deletePackage; set => deletePackage = value; }

        public DeleteMyPackagePageModel(IEvroTroApi evroTroApi, IMyPackagesData myPackageData, IPackagesData packageData, IUserData userData)
        {
            Title.Value = AppResources.option;
            this._myPackageData = myPackageData;
            this._evroTroApi = evroTroApi;
            this._packageData = packageData;
            this._userData = userData;
        }

        protected override async Task OnOk()
        {
            // Without a connection, no API call is made and the base OK handling is skipped.
            if ((await Common.ConnectivityHandler()).Equals(false))
            {
                return;
            }
            else
            {
                using (UserDialogs.Instance.Loading())
                {
                    // Cleared before the API call, so the in-memory package is already marked not
                    // downloaded even when an early return below skips saving it.
                    DeletePackage.Downloaded = false;

                    ApiErrorCode errorCode = await Common.ApiErrorHandler(await this._evroTroApi.RemoveMyPackage(new PackageIdModel { Id = DeletePackage.Id }));
                    // An invalid token logs the user out and stops here, leaving both local stores
                    // unchanged.
                    if(errorCode.Equals(ApiErrorCode.TokenInvalid))
                    {
                        await LogOut();
                        return;
                    }
                    if(errorCode.Equals(ApiErrorCode.ApiNull))
                        return;
                 
                    // The package is saved with Downloaded false to the package store before it
                    // leaves the user's package list. Listeners are then notified with a null
                    // sender and null args.
                    _packageData.SavePackage(DeletePackage);
                    _myPackageData.RemovePackage(DeletePackage.Id);
                    TaskIsCompleted?.Invoke(null, null);
                    await base.OnOk();
                }
            }
        }


    }
}

/*
 * Request sending a last fetch time, a content version number and the user's package info entries.
 */
using System;
using System.Collections.Generic;

namespace EvroTro.Services.Network.Models
{
    public class PackageUpdateModel: RequestModel
    {
        public DateTime LastGetDateTime { get; set; }
        public int ContentVersionNo { get; set; }
        public IEnumerable<UserPackageInfoModel> Packages { get; set; }
    }
}

/*
 * Store snapshot pairing metadata with packages; StoreConverter, not default property mapping,
 * handles its JSON.
 */
using System.Collections.Generic;

using Newtonsoft.Json;

namespace EvroTro.Services.Network.Models
{
	[JsonConverter(typeof(StoreConverter))]
	public class Store
	{
		public StoreInformation Information { get; set; }
		public IEnumerable<StorePackage> Packages { get; set; }
	}
}

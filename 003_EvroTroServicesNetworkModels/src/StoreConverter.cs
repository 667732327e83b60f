/*
 * Json.NET converter for Store objects: ReadJson buffers the whole object as a JObject and picks
 * its two members without regard to case, while WriteJson emits them under their exact property
 * names, so output written here reads back through the same path.
 */
using System;
using System.Collections.Generic;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace EvroTro.Services.Network.Models
{
	/// <summary>
	/// Reads and writes the store as one object holding "Information" and "Packages"; the names
	/// are matched without regard to case.
	/// </summary>
	public class StoreConverter : JsonConverter
	{
		public override bool CanConvert(Type objectType)
		{
			return objectType == typeof(Store);
		}

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			// A JSON null yields a null Store, not an empty one.
			if (reader.TokenType == JsonToken.Null)
				return null;
			var json = JObject.Load(reader);
			var information = json.GetValue(nameof(Store.Information), StringComparison.OrdinalIgnoreCase);
			var packages = json.GetValue(nameof(Store.Packages), StringComparison.OrdinalIgnoreCase);
			// A missing Packages member becomes an empty list, whereas a missing Information stays
			// null.
			return new Store
			{
				Information = information?.ToObject<StoreInformation>(serializer),
				Packages = packages?.ToObject<List<StorePackage>>(serializer) ?? new List<StorePackage>()
			};
		}

		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			var store = (Store)value;
			writer.WriteStartObject();
			writer.WritePropertyName(nameof(Store.Information));
			serializer.Serialize(writer, store.Information);
			writer.WritePropertyName(nameof(Store.Packages));
			serializer.Serialize(writer, store.Packages);
			writer.WriteEndObject();
		}
	}
}

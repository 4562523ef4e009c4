// Stand-in for JsonFx (JsonFx.Json): JsonWriter.Serialize writes an object's public fields and
// properties as compact JSON through Newtonsoft.Json (enums by name, as JsonFx writes them).
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace JsonFx.Json
{
	public class JsonWriter
	{
		static readonly JsonSerializerSettings settings = new JsonSerializerSettings {
			Formatting = Formatting.None,
			Converters = new List<JsonConverter> { new StringEnumConverter () }
		};

		public static string Serialize (object data)
		{
			return JsonConvert.SerializeObject (data, settings);
		}
	}
}

// Stand-in for JsonFx (JsonFx.Json): JsonReader.Deserialize reads JSON into an object through
// Newtonsoft.Json, with JsonFx's rules: public fields and properties, unknown keys skipped.
using System;
using Newtonsoft.Json;

namespace JsonFx.Json
{
	public class JsonReader
	{
		internal static readonly JsonSerializerSettings Settings = new JsonSerializerSettings {
			MissingMemberHandling = MissingMemberHandling.Ignore,
			// Strings stay strings (a date-like text read into a string field is kept as written);
			// DateTime fields still parse them.
			DateParseHandling = DateParseHandling.None,
			ObjectCreationHandling = ObjectCreationHandling.Replace
		};

		/// <summary>
		/// The object the JSON text describes; default(T) for empty text or the JSON null.
		/// </summary>
		public static T Deserialize<T> (string value)
		{
			if (string.IsNullOrWhiteSpace (value)) {
				return default (T);
			}
			return JsonConvert.DeserializeObject<T> (value, Settings);
		}
	}
}

// Stand-in for Unity's JsonUtility: ToJson and FromJson with Unity's rules (public fields and
// [SerializeField] private fields, no properties, enums as numbers), through Newtonsoft.Json.
using System;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
	public static class JsonUtility
	{
		static readonly JsonSerializerSettings settings = new JsonSerializerSettings {
			ContractResolver = new UnityFieldResolver (),
			MissingMemberHandling = MissingMemberHandling.Ignore,
			DateParseHandling = DateParseHandling.None,
			ObjectCreationHandling = ObjectCreationHandling.Replace,
			Formatting = Formatting.None
		};

		public static string ToJson (object obj)
		{
			if (obj == null) {
				return string.Empty;
			}
			return JsonConvert.SerializeObject (obj, settings);
		}

		/// <summary>
		/// A new T (its field initialisers applied) with the fields the JSON names set.
		/// </summary>
		public static T FromJson<T> (string json)
		{
			if (string.IsNullOrWhiteSpace (json)) {
				return default (T);
			}
			return JsonConvert.DeserializeObject<T> (json, settings);
		}

		/// <summary>
		/// The fields Unity serializes: instance fields that are public or marked [SerializeField],
		/// not [NonSerialized], not readonly or const, base class fields first.
		/// </summary>
		sealed class UnityFieldResolver : DefaultContractResolver
		{
			protected override List<MemberInfo> GetSerializableMembers (Type objectType)
			{
				List<Type> chain = new List<Type> ();
				for (Type t = objectType; t != null && t != typeof (object); t = t.BaseType) {
					chain.Insert (0, t);
				}

				List<MemberInfo> members = new List<MemberInfo> ();
				foreach (Type t in chain) {
					foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						if (f.IsInitOnly || f.IsLiteral || f.IsDefined (typeof (NonSerializedAttribute), false)) {
							continue;
						}
						if (f.IsPublic || f.IsDefined (typeof (SerializeField), false)) {
							members.Add (f);
						}
					}
				}
				return members;
			}

			protected override JsonProperty CreateProperty (MemberInfo member, MemberSerialization memberSerialization)
			{
				JsonProperty property = base.CreateProperty (member, memberSerialization);
				property.Readable = true;
				property.Writable = true;
				return property;
			}
		}
	}
}

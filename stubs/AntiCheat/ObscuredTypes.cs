// Stand-in for the anti-cheat plug-in's obscured types (CodeStage.AntiCheat.ObscuredTypes): plain
// values kept as they are (nothing is hidden), with the value semantics, conversions both ways and
// operators the scripts use. They serialize to JSON as the plain value through Newtonsoft.Json.
using System;
using Newtonsoft.Json;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	/// <summary>
	/// Unlike the plug-in's obscured types, none of these structs takes part in cheat detection:
	/// the real ones can report a value changed in memory through ObscuredCheatingDetector, and
	/// nothing here ever does.
	/// </summary>
	[Serializable]
	[JsonConverter (typeof (ObscuredJsonConverter))]
	public struct ObscuredInt : IEquatable<ObscuredInt>
	{
		/// <summary>
		/// The plug-in's ObscuredInt keeps this number encrypted under a per-instance crypto key
		/// and offers GetEncrypted, SetEncrypted and RandomizeCryptoKey; the stub holds only the
		/// plain value and has none of those members.
		/// </summary>
		int value;

		public ObscuredInt (int value) { this.value = value; }

		public static implicit operator ObscuredInt (int value) { return new ObscuredInt (value); }
		public static implicit operator int (ObscuredInt o) { return o.value; }

		public static ObscuredInt operator ++ (ObscuredInt o) { return new ObscuredInt (o.value + 1); }
		public static ObscuredInt operator -- (ObscuredInt o) { return new ObscuredInt (o.value - 1); }
		public static ObscuredInt operator + (ObscuredInt a, ObscuredInt b) { return new ObscuredInt (a.value + b.value); }
		public static ObscuredInt operator - (ObscuredInt a, ObscuredInt b) { return new ObscuredInt (a.value - b.value); }
		public static ObscuredInt operator * (ObscuredInt a, ObscuredInt b) { return new ObscuredInt (a.value * b.value); }
		public static ObscuredInt operator / (ObscuredInt a, ObscuredInt b) { return new ObscuredInt (a.value / b.value); }
		public static ObscuredInt operator % (ObscuredInt a, ObscuredInt b) { return new ObscuredInt (a.value % b.value); }
		public static bool operator == (ObscuredInt a, ObscuredInt b) { return a.value == b.value; }
		public static bool operator != (ObscuredInt a, ObscuredInt b) { return a.value != b.value; }
		public static bool operator < (ObscuredInt a, ObscuredInt b) { return a.value < b.value; }
		public static bool operator > (ObscuredInt a, ObscuredInt b) { return a.value > b.value; }
		public static bool operator <= (ObscuredInt a, ObscuredInt b) { return a.value <= b.value; }
		public static bool operator >= (ObscuredInt a, ObscuredInt b) { return a.value >= b.value; }

		public bool Equals (ObscuredInt other) { return value == other.value; }
		public override bool Equals (object obj) { return obj is ObscuredInt o && o.value == value; }
		public override int GetHashCode () { return value.GetHashCode (); }
		public override string ToString () { return value.ToString (); }
	}

	[Serializable]
	[JsonConverter (typeof (ObscuredJsonConverter))]
	public struct ObscuredFloat : IEquatable<ObscuredFloat>
	{
		float value;

		public ObscuredFloat (float value) { this.value = value; }

		public static implicit operator ObscuredFloat (float value) { return new ObscuredFloat (value); }
		public static implicit operator float (ObscuredFloat o) { return o.value; }

		public static ObscuredFloat operator ++ (ObscuredFloat o) { return new ObscuredFloat (o.value + 1f); }
		public static ObscuredFloat operator -- (ObscuredFloat o) { return new ObscuredFloat (o.value - 1f); }
		public static ObscuredFloat operator + (ObscuredFloat a, ObscuredFloat b) { return new ObscuredFloat (a.value + b.value); }
		public static ObscuredFloat operator - (ObscuredFloat a, ObscuredFloat b) { return new ObscuredFloat (a.value - b.value); }
		public static ObscuredFloat operator * (ObscuredFloat a, ObscuredFloat b) { return new ObscuredFloat (a.value * b.value); }
		public static ObscuredFloat operator / (ObscuredFloat a, ObscuredFloat b) { return new ObscuredFloat (a.value / b.value); }
		public static bool operator == (ObscuredFloat a, ObscuredFloat b) { return a.value == b.value; }
		public static bool operator != (ObscuredFloat a, ObscuredFloat b) { return a.value != b.value; }
		public static bool operator < (ObscuredFloat a, ObscuredFloat b) { return a.value < b.value; }
		public static bool operator > (ObscuredFloat a, ObscuredFloat b) { return a.value > b.value; }
		public static bool operator <= (ObscuredFloat a, ObscuredFloat b) { return a.value <= b.value; }
		public static bool operator >= (ObscuredFloat a, ObscuredFloat b) { return a.value >= b.value; }

		public bool Equals (ObscuredFloat other) { return value.Equals (other.value); }
		public override bool Equals (object obj) { return obj is ObscuredFloat o && o.value.Equals (value); }
		public override int GetHashCode () { return value.GetHashCode (); }
		public override string ToString () { return value.ToString (); }
	}

	[Serializable]
	[JsonConverter (typeof (ObscuredJsonConverter))]
	public struct ObscuredBool : IEquatable<ObscuredBool>
	{
		bool value;

		public ObscuredBool (bool value) { this.value = value; }

		public static implicit operator ObscuredBool (bool value) { return new ObscuredBool (value); }
		public static implicit operator bool (ObscuredBool o) { return o.value; }

		public static bool operator == (ObscuredBool a, ObscuredBool b) { return a.value == b.value; }
		public static bool operator != (ObscuredBool a, ObscuredBool b) { return a.value != b.value; }

		public bool Equals (ObscuredBool other) { return value == other.value; }
		public override bool Equals (object obj) { return obj is ObscuredBool o && o.value == value; }
		public override int GetHashCode () { return value.GetHashCode (); }
		public override string ToString () { return value.ToString (); }
	}

	/// <summary>A string value; the default (never assigned) value converts to a null string.</summary>
	[Serializable]
	[JsonConverter (typeof (ObscuredJsonConverter))]
	public struct ObscuredString : IEquatable<ObscuredString>
	{
		/// <summary>
		/// The plug-in's ObscuredString likewise stores its characters encrypted and offers
		/// GetEncrypted and RandomizeCryptoKey; here the string is held as given, null included,
		/// with no such members.
		/// </summary>
		string value;

		public ObscuredString (string value) { this.value = value; }

		public static implicit operator ObscuredString (string value) { return new ObscuredString (value); }
		public static implicit operator string (ObscuredString o) { return o.value; }

		public static bool operator == (ObscuredString a, ObscuredString b) { return a.value == b.value; }
		public static bool operator != (ObscuredString a, ObscuredString b) { return a.value != b.value; }

		public bool Equals (ObscuredString other) { return value == other.value; }
		public override bool Equals (object obj) { return obj is ObscuredString o && o.value == value; }
		public override int GetHashCode () { return value == null ? 0 : value.GetHashCode (); }
		public override string ToString () { return value; }
	}

	/// <summary>Writes an obscured value as its plain JSON value and reads it back from one.</summary>
	sealed class ObscuredJsonConverter : JsonConverter
	{
		public override bool CanConvert (Type objectType)
		{
			return objectType == typeof (ObscuredInt) || objectType == typeof (ObscuredFloat)
				|| objectType == typeof (ObscuredBool) || objectType == typeof (ObscuredString);
		}

		public override void WriteJson (JsonWriter writer, object value, JsonSerializer serializer)
		{
			switch (value) {
			case ObscuredInt i: writer.WriteValue ((int)i); break;
			case ObscuredFloat f: writer.WriteValue ((float)f); break;
			case ObscuredBool b: writer.WriteValue ((bool)b); break;
			case ObscuredString s: writer.WriteValue ((string)s); break;
			default: writer.WriteNull (); break;
			}
		}

		public override object ReadJson (JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			bool isNull = reader.TokenType == JsonToken.Null || reader.TokenType == JsonToken.Undefined;
			if (objectType == typeof (ObscuredInt)) return new ObscuredInt (isNull ? 0 : serializer.Deserialize<int> (reader));
			if (objectType == typeof (ObscuredFloat)) return new ObscuredFloat (isNull ? 0f : serializer.Deserialize<float> (reader));
			if (objectType == typeof (ObscuredBool)) return new ObscuredBool (!isNull && serializer.Deserialize<bool> (reader));
			return new ObscuredString (isNull ? null : serializer.Deserialize<string> (reader));
		}
	}
}

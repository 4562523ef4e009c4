// Stand-in for Easy Save 2 (ES2): values kept by file name and tag, one JSON file per file name
// under Application.persistentDataPath holding an object of tag -> value, serialized through
// Newtonsoft.Json. A path with "encrypt=true" keeps the value's JSON AES-encrypted under a key made
// from its "password" (or a fixed one), so it reads back only through a path that asks for the same.
// A loaded value is a fresh object read back from JSON.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

public static class ES2
{
	static readonly object gate = new object ();
	static readonly JsonSerializer serializer = JsonSerializer.CreateDefault ();

	/// <summary>Keeps value under the path's tag in the path's file.</summary>
	public static void Save<T> (T param, string identifier)
	{
		var at = new ES2Path (identifier);
		JToken token = param == null ? JValue.CreateNull () : JToken.FromObject (param, serializer);
		if (at.encrypt) token = Convert.ToBase64String (Cipher (at).EncryptCbc (Encoding.UTF8.GetBytes (token.ToString (Formatting.None)), new byte [16]));
		lock (gate) {
			JObject data = Read (at) ?? new JObject ();
			data [at.tag] = token;
			Write (at, data);
		}
	}

	/// <summary>The value saved under the path's tag; throws when there is none.</summary>
	public static T Load<T> (string identifier)
	{
		var at = new ES2Path (identifier);
		JToken token = null;
		lock (gate) {
			JObject data = Read (at);
			if (data == null || !data.TryGetValue (at.tag, out token))
				throw new KeyNotFoundException ("ES2.Load: nothing saved at \"" + identifier + "\"");
		}
		if (at.encrypt) token = Parse (Encoding.UTF8.GetString (Cipher (at).DecryptCbc (Convert.FromBase64String ((string)token), new byte [16])));
		return token.ToObject<T> (serializer);
	}

	/// <summary>With only a file name, whether the file exists; with a tag, whether that tag exists in it.</summary>
	public static bool Exists (string identifier)
	{
		var at = new ES2Path (identifier);
		lock (gate) {
			if (!at.hasTag) return File.Exists (at.FullPath);
			JObject data = Read (at);
			return data != null && data.ContainsKey (at.tag);
		}
	}

	/// <summary>With only a file name, deletes the file; with a tag, removes that tag from it.</summary>
	public static void Delete (string identifier)
	{
		var at = new ES2Path (identifier);
		lock (gate) {
			if (!at.hasTag) {
				if (File.Exists (at.FullPath)) File.Delete (at.FullPath);
				return;
			}
			JObject data = Read (at);
			if (data != null && data.Remove (at.tag)) Write (at, data);
		}
	}

	static JObject Read (ES2Path at)
	{
		string file = at.FullPath;
		return File.Exists (file) ? (JObject)Parse (File.ReadAllText (file)) : null;
	}

	static JToken Parse (string json)
	{
		using (var reader = new JsonTextReader (new StringReader (json))) {
			reader.DateParseHandling = DateParseHandling.None;
			return JToken.Load (reader);
		}
	}

	static Aes Cipher (ES2Path at)
	{
		Aes aes = Aes.Create ();
		aes.Key = SHA256.HashData (Encoding.UTF8.GetBytes (at.password ?? "ES2"));
		return aes;
	}

	static void Write (ES2Path at, JObject data)
	{
		string file = at.FullPath;
		Directory.CreateDirectory (Path.GetDirectoryName (file));
		string temp = file + ".tmp";
		File.WriteAllText (temp, data.ToString (Formatting.Indented));
		File.Move (temp, file, true);
	}

	/// <summary>"file.es?tag=x&amp;encrypt=true&amp;password=..." split into file name, tag and cipher.</summary>
	struct ES2Path
	{
		public readonly string file;
		public readonly string tag;
		public readonly bool hasTag;
		public readonly bool encrypt;
		public readonly string password;

		public ES2Path (string identifier)
		{
			if (string.IsNullOrEmpty (identifier)) throw new ArgumentException ("ES2: empty path");
			int q = identifier.IndexOf ('?');
			file = q < 0 ? identifier : identifier.Substring (0, q);
			tag = "";
			hasTag = false;
			encrypt = false;
			password = null;
			if (q < 0) return;
			foreach (string part in identifier.Substring (q + 1).Split ('&')) {
				int eq = part.IndexOf ('=');
				if (eq > 0 && part.Substring (0, eq) == "tag") {
					tag = part.Substring (eq + 1);
					hasTag = true;
				}
				if (part == "encrypt=true") encrypt = true;
				if (eq > 0 && part.Substring (0, eq) == "password") password = part.Substring (eq + 1);
			}
		}

		public string FullPath { get { return Path.Combine (Application.persistentDataPath, file); } }
	}
}

namespace ES2Types
{
	/// <summary>Keeps the namespace that the scripts import; the stand-in needs no type descriptions.</summary>
	static class ES2TypesNamespace { }
}

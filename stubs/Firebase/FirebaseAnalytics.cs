// Stand-in for Firebase Analytics (Firebase.Analytics): the event and parameter names the scripts
// use, and LogEvent, which logs each event with its parameters instead of sending it.
using System.Linq;
using UnityEngine;

namespace Firebase.Analytics
{
	public class Parameter
	{
		internal readonly string name;
		internal readonly object value;

		public Parameter (string parameterName, string parameterValue)
		{
			name = parameterName;
			value = parameterValue;
		}

		public Parameter (string parameterName, long parameterValue)
		{
			name = parameterName;
			value = parameterValue;
		}

		public override string ToString () { return name + "=" + value; }
	}

	public static class FirebaseAnalytics
	{
		public const string EventLogin = "login";
		public const string EventPostScore = "post_score";
		public const string EventViewItem = "view_item";
		public const string ParameterItemCategory = "item_category";
		public const string ParameterItemName = "item_name";
		public const string ParameterScore = "score";

		public static void LogEvent (string name)
		{
			Debug.Log ("FirebaseAnalytics.LogEvent: " + name);
		}

		public static void LogEvent (string name, params Parameter [] parameters)
		{
			string list = parameters == null ? "" : string.Join (", ", parameters.Select (p => p.ToString ()));
			Debug.Log ("FirebaseAnalytics.LogEvent: " + name + " (" + list + ")");
		}
	}
}

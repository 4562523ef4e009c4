// Stand-in for the attributes of UnityEngine the scripts carry. SerializeField is also allowed on
// classes, where the scripts put it.
using System;

namespace UnityEngine
{
	[AttributeUsage (AttributeTargets.All)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage (AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }
}

/*
 * A single shared instance, reached through Current, whose public methods call GamePlay's master
 * client manager and rank display to spawn mobs, heal kits and star points, or to show a kill
 * message on demand. The nested attributes only store a range, increment, sort priority or display
 * name for other code to read.
 */
using System;

public class SROptions
{
	static readonly SROptions _current = new SROptions();
	public static SROptions Current { get { return _current; } }

	[AttributeUsage(AttributeTargets.Property)]
	public sealed class NumberRangeAttribute : Attribute
	{
		public readonly double Max;
		public readonly double Min;

		public NumberRangeAttribute(double min, double max)
		{
			Min = min;
			Max = max;
		}
	};

	[AttributeUsage(AttributeTargets.Property)]
	public sealed class IncrementAttribute : Attribute
	{
		public readonly double Increment;
		public IncrementAttribute(double increment)
		{
			Increment = increment;
		}
	};

	[AttributeUsage(AttributeTargets.Method | AttributeTargets.Property)]
	public sealed class SortAttribute : Attribute
	{
		public readonly int SortPriority;
		public SortAttribute(int priority)
		{
			SortPriority = priority;
		}
	};

	[AttributeUsage(AttributeTargets.Method | AttributeTargets.Property)]
	public sealed class DisplayNameAttribute : Attribute
	{
		public readonly string Name;
		public DisplayNameAttribute(string name)
		{
			Name = name;
		}
	};

	/// <summary>
	/// The _Test variants and the plain _R variants call different manager methods; MakeStarPoints
	/// has only the plain one.
	/// </summary>
	public void MakeMobs()
	{
		GamePlay.Instance.masterClientManager.MakeMobs_Test();
	}
	public void MakeHealKit()
	{
		GamePlay.Instance.masterClientManager.MakeHealKit_Test();
	}

	public void MakeStarPoints()
	{
		GamePlay.Instance.masterClientManager.MakeStarPoints();
	}

	public void MakeHealKit_R()
	{
		GamePlay.Instance.masterClientManager.MakeHealKit();
	}

	public void MakeMobs_R()
	{
		GamePlay.Instance.masterClientManager.MakeMobs();
	}

	public void ShowKillMessage()
	{
		GamePlay.Instance.gamePlayRank.ShowKillMessage("a", "b");
	}

	public event SROptionsPropertyChanged PropertyChanged;
	/// <summary>
	/// Raises PropertyChanged with this instance and the given name; with no subscribers, nothing
	/// happens.
	/// </summary>
	public void OnPropertyChanged(string propertyName)
	{
		if (PropertyChanged != null)
		{
			PropertyChanged(this, propertyName);
		}
	}
}

using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a clean world, empty PlayerPrefs and the game's statics as they were at
/// the first test, and ends with no exception thrown by a script.
/// </summary>
public abstract class GameTest : IDisposable
{
	static Dictionary<FieldInfo, object> firstStatics;

	protected GameTest()
	{
		Host.Reset();
		if (firstStatics == null)
		{
			firstStatics = new Dictionary<FieldInfo, object>();
			foreach (FieldInfo f in Statics()) firstStatics[f] = f.GetValue(null);
		}
		foreach (FieldInfo f in Statics())
		{
			if (!f.IsInitOnly) f.SetValue(null, firstStatics[f]);
			else if (f.GetValue(null) is IEnumerable collection) collection.GetType().GetMethod("Clear")?.Invoke(collection, null);
		}
	}

	static IEnumerable<FieldInfo> Statics()
	{
		foreach (Type t in typeof(Player).Assembly.GetTypes())
		{
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (!f.IsLiteral && !f.Name.Contains("<")) yield return f;
			}
		}
	}

	public virtual void Dispose()
	{
		Assert.Empty(Host.Exceptions);
	}
}

using System;

/// <summary>
/// Names the Resources prefab that GameEngineSingleton instantiates for a class.
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public class PrefabAttribute : Attribute
{
	public readonly string name;

	public PrefabAttribute(string name)
	{
		this.name = name;
	}
}

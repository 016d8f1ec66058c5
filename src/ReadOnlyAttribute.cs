using System;

/// <summary>
/// Inspector marker: the field is shown but not edited.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class ReadOnlyAttribute : Attribute
{
}

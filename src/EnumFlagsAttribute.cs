using System;

// Marks an enum field to be edited as a flag mask in the inspector.
[AttributeUsage(AttributeTargets.Field)]
public class EnumFlagsAttribute : Attribute
{
}

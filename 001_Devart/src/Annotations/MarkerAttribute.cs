/*
 * Declares a sealed attribute with two public boolean fields, usable on types, constructors,
 * methods, properties, fields and events, and left out of code coverage.
 */
using System;

namespace Annotations
{
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Interface | AttributeTargets.Delegate)]
	[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
	internal sealed class MarkerAttribute : Attribute
	{
		public bool Enabled;
		public bool Hidden;
	}
}

using System;

namespace Puppet_ {
	/// <summary>
	/// Marks a method that may throw; a marker only, nothing reads it at run time.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method)]
	public class CatchCoroutineErrors : Attribute {
	}
}

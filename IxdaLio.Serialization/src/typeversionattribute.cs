/*
 * Attaches a current version and a backward-compatible version to a class or struct. Both are
 * parsed from strings by System.Version and default to 1.0.0.0.
 */
using System;
using IxdaLio.Utility;

namespace IxdaLio.Serialization
{
	/// <summary>
	/// This class is a type attribute intended to be attached to type definitions (classes or structures).
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, Inherited=false, AllowMultiple=false)]
	[Serializable()]
	public class TypeVersionAttribute : Attribute
	{
		private Version backwardCompatibleVersion;
		private Version currentVersion;
		public TypeVersionAttribute()
		{
			this.currentVersion				= new Version(1,0,0,0);
			this.backwardCompatibleVersion	= new Version(1,0,0,0);
		}
		public TypeVersionAttribute(string currentVersion)
		{
			// A malformed string makes the Version constructor throw, so a bad argument fails when
			// the attribute is created.
			this.currentVersion				= new Version(currentVersion);
			this.backwardCompatibleVersion	= new Version(1,0,0,0);
		}
		public TypeVersionAttribute(string currentVersion, string backwardCompatibleVersion)
		{
			this.currentVersion				= new Version(currentVersion);
			this.backwardCompatibleVersion	= new Version(backwardCompatibleVersion);
		}

		public string BackwardCompatibleVersion
		{
			get
			{
				return this.backwardCompatibleVersion.ToString();
			}
			set
			{
				this.backwardCompatibleVersion	= new Version(value);
			}
		}

		public string CurrentVersion
		{
			get
			{
				return this.currentVersion.ToString();
			}
			set
			{
				this.currentVersion				= new Version(value);
			}
		}
	}
}

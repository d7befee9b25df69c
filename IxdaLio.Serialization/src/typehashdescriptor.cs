/*
 * Names a type by its assembly full name and type full name, and turns that pair into a live Type
 * on demand. To resolve it, the getter cuts the assembly version to three fields and maps legacy
 * names through TypeMappingHelper. It then loads the assembly through a process-wide cache, and
 * when loading fails, lets SerializationTypeBinder rewrite the names for one retry. Each
 * descriptor caches its own resolved Type. The assembly cache is static, shared by all descriptors
 * and locked on itself.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Collections;
using System.Reflection;
using IxdaLio.Utility;

namespace IxdaLio.Serialization
{
	[Description("Type Hash Descriptor class.")]
	public class TypeHashDescriptor
	{
		/// <summary>
		/// Keys are assembly name strings. PrimeAssemblyCache stores version-reduced names, which
		/// match the keys the Type getter looks up.
		/// </summary>
		[Description("The assembly cache for the type descriptors.")]
		private	static Hashtable assemblyCache = new Hashtable();
		/// <summary>
		/// Keeping three fields (major.minor.build) makes assemblies that differ only in revision
		/// compare equal.
		/// </summary>
		[Description("The significant field count for versions in assembly names.")]
		private const int	SignificantFieldCount = 3;

		[Description("The assembly name for the type.")]
		private	string		assemblyName;
		[Description("The cached type for this type descriptor.")]
		private	Type		typeCache;
		[Description("The type name for the type.")]
		private	string		typeName;

		[Description("Constructor.")]
		public TypeHashDescriptor(Type type)
		{
			this.assemblyName = type.Assembly.FullName;
			this.typeName = type.FullName;
		}

		[Description("Constructor.")]
		public TypeHashDescriptor(string assemblyName, string typeName)
		{
			this.assemblyName = assemblyName;
			this.typeName = typeName;
		}

		[Description("Clears the assembly cache for the type descriptors.")]
		public static void ClearAssemblyCache()
		{
			lock (TypeHashDescriptor.assemblyCache)
			{
				TypeHashDescriptor.assemblyCache.Clear();
			}
		}

		[Description("Determines if this type hash descriptor is for the given type.")]
		public bool Equals(Type type)
		{
			if (ReduceVersion(type.Assembly.FullName, TypeHashDescriptor.SignificantFieldCount) !=
				ReduceVersion(this.AssemblyName, TypeHashDescriptor.SignificantFieldCount))
			{
				return false;
			}

			return type.FullName == this.TypeName;
		}

		internal static Assembly LoadAssemblyFromCache(string assemblyName)
		{   
			Assembly      assembly;
			
			lock(TypeHashDescriptor.assemblyCache)
			{ 
				// A failed load returns null and is not cached, so the next lookup asks
				// AssemblyLoader again.
				if (TypeHashDescriptor.assemblyCache.Contains(assemblyName))
				{
					assembly = TypeHashDescriptor.assemblyCache[assemblyName] as Assembly;
				}
				else 
				{
					assembly = AssemblyLoader.Load(assemblyName);

					// Save our assembly in the assembly cache.
					if (assembly != null)
					{
						TypeHashDescriptor.assemblyCache.Add(assemblyName, assembly);
					}

					return assembly;
				}
			}

			return assembly;
		}

		[Description("Primes the assembly cache for the type descriptors by adding a pre-loaded assembly.")]
		public static void PrimeAssemblyCache(Assembly assembly)
		{
			string reducedAssemblyName = TypeHashDescriptor.ReduceVersion(assembly.FullName, TypeHashDescriptor.SignificantFieldCount);

			lock (TypeHashDescriptor.assemblyCache)
			{
				// The first assembly registered under a reduced name is kept, and later ones are
				// ignored.
				if (!TypeHashDescriptor.assemblyCache.Contains(reducedAssemblyName))
				{
					TypeHashDescriptor.assemblyCache.Add(reducedAssemblyName, assembly);
				}
			}
		}

		[Description("Reduces the version field count of a string-based, fully-qualified assembly name.")]
		private static string ReduceVersion(string assemblyName, int fieldCount)
		{
			string versionText;
			int versionIndex = assemblyName.IndexOf("Version=");

			if (versionIndex == -1)
			{
				return assemblyName;
			}
			int commaIndex = assemblyName.IndexOf(',', versionIndex + 8);

			if (commaIndex == -1)
			{
				versionText = assemblyName.Substring(versionIndex + 8).Trim();
			}
			else
			{
				versionText = assemblyName.Substring(versionIndex + 8, commaIndex - (versionIndex + 8)).Trim();
			}
			Version assemblyVersion = new Version(versionText);
			string remainder = (commaIndex == -1) ? "" : assemblyName.Substring(commaIndex);
			return assemblyName.Substring(0, versionIndex + 8) + assemblyVersion.ToString(fieldCount) + remainder;
		}


		[Description("The assembly name for the type.")]
		public string AssemblyName
		{
			get { return this.assemblyName; }
		}

		[Description("The type object instance for the type.")]
		public Type Type
		{
			get 
			{
				Type type = null;
				// Only successful resolutions are cached, so after a failure the whole lookup runs
				// again on the next access.
				if (this.typeCache != null)
				{
					return this.typeCache;
				}

				string binderAssemblyName = TypeMappingHelper.MapAssemblyFromDundasToBravotor(TypeHashDescriptor.ReduceVersion(this.AssemblyName, TypeHashDescriptor.SignificantFieldCount));
				string binderTypeName = TypeMappingHelper.MapTypeFromDundasToBravotor(this.TypeName);

				try
				{
					this.typeCache = LoadAssemblyFromCache(binderAssemblyName).GetType(binderTypeName, true, false);
					type = this.typeCache;
				}
				catch (System.IO.FileNotFoundException)
				{
					// The binder may rewrite both names through ref. If it returns false, the
					// original exception is rethrown. All four catch blocks behave the same way.
					if (!SerializationTypeBinder.BindToNewType(ref binderAssemblyName, ref binderTypeName))
					{
						throw;
					}
				}
				catch (System.IO.FileLoadException)
				{
					if (!SerializationTypeBinder.BindToNewType(ref binderAssemblyName, ref binderTypeName))
					{
						throw;
					}
				}
				catch (ReflectionTypeLoadException)
				{
					if (!SerializationTypeBinder.BindToNewType(ref binderAssemblyName, ref binderTypeName))
					{
						throw;
					}
				}
				catch (TypeLoadException)
				{
					if (!SerializationTypeBinder.BindToNewType(ref binderAssemblyName, ref binderTypeName))
					{
						throw;
					}
				}

				// type is still null only when the first attempt failed and the binder supplied
				// new names. This second attempt has no catch, so any failure propagates to the
				// caller.
				if (type == null)
				{
					this.typeCache = LoadAssemblyFromCache(binderAssemblyName).GetType(binderTypeName, true, false);
					type = this.typeCache;
				}

				return type;
			}
		}

		[Description("The type name for the type.")]
		public string TypeName
		{
			get { return this.typeName; }
		}
	}
}

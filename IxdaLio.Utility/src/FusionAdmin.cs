#region Namespaces

using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;

#endregion

namespace IxdaLio.Utility
{
   /// <summary>
   /// Fusion Admin class.
   /// </summary>
   [Description("Fusion Admin class.")]
   public class FusionAdmin
   {
      #region Constructors

      #region FusionAdmin()

      /// <summary>
      /// Constructor.
      /// </summary>
      [Description("Constructor.")]
      static FusionAdmin()
      {
         // bind to the admin dll
         AssemblyName fusionAssemblyName = typeof(Int32).Assembly.GetName();
         // The name is taken from mscorlib's AssemblyName so that version and culture carry over,
         // and only the simple name and key token are replaced.
         fusionAssemblyName.Name = "mscorcfg";
         fusionAssemblyName.SetPublicKeyToken(new Byte[] { 0xB0, 0x3F, 0x5F, 0x7F, 0x11, 0xD5, 0x0A, 0x3A });
         
         // If mscorcfg cannot be found, FusionType stays null and every public method here returns
         // null or does nothing. Only FileNotFoundException is caught, so other load failures are
         // thrown from the type initializer.
         try 
         {
            FusionType = Assembly.Load(fusionAssemblyName).GetType("Microsoft.CLRAdmin.Fusion");
         }
         catch(FileNotFoundException)
         {
            try
            {
               // As a fallback, a file is probed relative to the current directory.
               FusionType = Assembly.LoadFrom("mscorcfg.dll").GetType("Microsoft.CLRAdmin.Fusion");
            }
            catch(FileNotFoundException)
            {
               // ignore failures
            }
         }
      }

      #endregion
      
      #endregion
      
      #region Enumerations
      
      #region CacheType

      /// <summary>
      /// Cache Type enumeration.
      /// </summary>
      [Description("Cache Type enumeration.")]
      public enum CacheType
      {
         /// <summary>
         /// The download cache.
         /// </summary>
         [Description("The download cache.")]
         Download = 4,
         
         /// <summary>
         /// The GAC.
         /// </summary>
         [Description("The GAC.")]
         GAC = 2,
      
         /// <summary>
         /// The Zap cache.
         /// </summary>
         [Description("The Zap cache.")]
         Zap = 1,
      }
      
      #endregion

      #endregion
      
      #region Methods
      
      #region FindAssemblyInCache(string,CacheType)

      /// <summary>
      /// Finds the most appropriate assembly in the cache for the given partial name.
      /// </summary>
      [Description("Finds the most appropriate assembly in the cache for the given partial name.")]
      public static string FindAssemblyInCache(string partialName, CacheType cacheType)
      {
         // if the type is null then return now
         if ( FusionType == null )
         {
            // No cache can be read without the admin type.
            return null;
         }
         
         // create the assembly list
         ArrayList assemblies = new ArrayList();
         
         // read the cache
         ReadCache(assemblies, partialName, cacheType);
         
         // create the assembly info to track the best match
         AssemblyInfo bestAssembly = AssemblyInfo.Null;
         
         // create the best version
         Version bestVersion = new Version(0, 0, 0, 0);
         
         // compare against the framework version
         Version frameworkVersion = typeof(Uri).Assembly.GetName().Version;
         
         // for each assembly
         foreach ( object o in assemblies )
         {
            // create the assembly info
            AssemblyInfo assemblyInfo = new AssemblyInfo(o);
            
            // create the assembly version
            Version assemblyVersion = new Version(assemblyInfo.Version);
            
            // check the major framework version
            if ( assemblyVersion.Major <= frameworkVersion.Major )
            {
               // check the minor framework version
               if ( assemblyVersion.Major != frameworkVersion.Major || assemblyVersion.Minor <= frameworkVersion.Minor )
               {
                  // check if we haven't assigned an assembly or if this one is better
                  if ( assemblyVersion > bestVersion )
                  {
                     // store this as the best assembly
                     bestVersion = assemblyVersion;
                     bestAssembly = assemblyInfo;
                  }
               }
            }
         }
         
         // check for null assembly
         if ( bestAssembly.IsNull )
         {
            // This is also reached when the cache returns nothing for the name.
            return null;
         }
         
         // load the correct type
         return GetLocationFromAssemblyInfo(bestAssembly);
      }

      #endregion

      #region GetAssemblyFromAssemblyInfo(AssemblyInfo)

      /// <summary>
      /// Gets an assembly location from an assembly info.
      /// </summary>
      [Description("Gets an assembly location from an assembly info.")]
      public static Assembly GetAssemblyFromAssemblyInfo(AssemblyInfo assemblyInfo)
      {
         // use a try catch to rely on the error return from the method
         try
         {
            // create the assembly name
            AssemblyName fusionAssemblyName = new AssemblyName();
            // A failure anywhere in building the name or loading it, including a malformed token
            // string, turns into a null return.
            fusionAssemblyName.Name = assemblyInfo.Name;
            fusionAssemblyName.Version = new Version(assemblyInfo.Version);
            // An empty culture name gives the invariant culture, that is, a neutral assembly.
            fusionAssemblyName.CultureInfo = new CultureInfo("");
            
            // create the token
            byte [] publicKeyToken = new byte[8];
            
            // copy the token string into a byte stream
            for ( int strpos = 0; strpos < 8; strpos++ )
            {
               // The token string is read as 16 hex characters, two per byte, for 8 bytes. A
               // shorter string throws, and the catch returns null.
               publicKeyToken[strpos] = Byte.Parse(assemblyInfo.PublicKeyToken.Substring(strpos * 2, 2), NumberStyles.HexNumber);
            } 
            
            fusionAssemblyName.SetPublicKeyToken(publicKeyToken);
            
            // return the assembly
            return Assembly.Load(fusionAssemblyName);
         }
         catch
         {
            // return null
            return null;
         }
      }

      #endregion

      #region GetLocationFromAssemblyInfo(AssemblyInfo)

      /// <summary>
      /// Gets an assembly location from an assembly info.
      /// </summary>
      [Description("Gets an assembly location from an assembly info.")]
      public static string GetLocationFromAssemblyInfo(AssemblyInfo assemblyInfo)
      {
         // load the assembly fromn the info
         Assembly assembly = GetAssemblyFromAssemblyInfo(assemblyInfo);
         
         // if the assembly is null then return null
         if ( assembly == null )
         {
            // When the assembly cannot be loaded from the info, the location is null.
            return null;
         }
         
         // return the location
         return assembly.Location;
      }

      #endregion
      
      #region ReadCache(ArrayList,CacheType)

      /// <summary>
      /// Reads the given cache for the assembly info structures.
      /// </summary>
      [Description("Reads the given cache for the assembly info structures.")]
      public static void ReadCache(ArrayList assemblies, CacheType cacheType)
      {
         // check that the type is not null
         if ( FusionType != null )
         {
            // read the cache
            FusionType.InvokeMember( "ReadCache", BindingFlags.InvokeMethod | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly, null, null, new object[] { assemblies, (uint)cacheType } );
         }
      }

      /// <summary>
      /// Reads the given cache for the assembly info structures.
      /// </summary>
      [Description("Reads the given cache for the assembly info structures.")]
      public static void ReadCache(ArrayList assemblies, string partialName, CacheType cacheType)
      {
         // check that the type is not null
         if ( FusionType != null )
         {
            // read the cache
            ReadCache( assemblies, cacheType );
            
            // create the index
            int assemblyIndex = 0;

            // for each assembly
            while ( assemblyIndex < assemblies.Count )
            {
               // create the assembly info from the current item
               AssemblyInfo assemblyInfo = new AssemblyInfo(assemblies[assemblyIndex]);
				
               // if the name doesn't intersect then remove it
               if ( assemblyInfo.Name.ToLower().StartsWith(partialName.ToLower()) )
               {
                  // increment the index
                  assemblyIndex++;   
               }
               else
               {
                  // remove it
                  assemblies.RemoveAt( assemblyIndex );
               }
            }
         }
      }

      #endregion
      
      #endregion
      
      #region Fields
      
      #region FusionType

      /// <summary>
      /// The Type for the Fusion type in the assembly.
      /// </summary>
      [Description("The Type for the Fusion type in the assembly.")]
      private static Type FusionType;

      #endregion
      
      #endregion
   }
}

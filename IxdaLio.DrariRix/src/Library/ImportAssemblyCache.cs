using System;
using System.ComponentModel;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using IxdaLio.DrariRix.Library;
using IxdaLio.Registrar;
using IxdaLio.Serialization;
using IxdaLio.Utility;

namespace IxdaLio.DrariRix.Library
{
	[Description( "Import Assembly Cache class." )]
	public class ImportAssemblyCache : IDisposable
	{
		[Description( "The application folder for the import.")]
		private string libraryLocation;
		[Description( "The temporary cache folder for the import.")]
		private string tempCacheFolder;

		[Description( "Constructor.")]
		public ImportAssemblyCache( string libraryLocation )
		{
			this.libraryLocation = Path.GetDirectoryName( libraryLocation );

			for( int i = 0; i < int.MaxValue; i++ )
			{
				this.tempCacheFolder = Path.Combine( this.libraryLocation, string.Format( "_AsmCache.{0}", i ) );

				if( !Directory.Exists( this.tempCacheFolder ) )
				{
					break;
				}
			}

			Directory.CreateDirectory( this.tempCacheFolder );
			File.SetAttributes( this.tempCacheFolder, File.GetAttributes( this.tempCacheFolder ) | FileAttributes.Hidden );
		}

		[Description( "Copies all the modules for an assembly in a given source folder to the given destination folder.")]
		private void CopyAssemblyModules( string sourceFolder )
		{
			// copy each module in the source folder to the library folder.

			foreach( string sourceModulePath in Directory.GetFiles( sourceFolder ) )
			{
				string destinationModulePath = Path.Combine( libraryLocation, Path.GetFileName( sourceModulePath ) );

				if ( File.Exists( destinationModulePath ) )
				{
				    // In case we are trying to overwrite an assembly that has it's file in use, we cannot. However,
				    // we can move the destination file aside, write to the assembly, as long as we do not try to load
				    // it because it is in use, and return for which case, the next time the library is loaded the
				    // assembly in it's new state in loaded. The element types in the new assembly are not available for
				    // one cycle of the import operation. Not an ideal solution but better that not being able to do the import.

				    int uniquifier = 0;
				    string temporaryFilePath = Path.Combine( libraryLocation, "deleteMe_" + Path.GetFileName( sourceModulePath ) );

				    while ( File.Exists( temporaryFilePath))
				    {
				        temporaryFilePath = Path.Combine( libraryLocation, "deleteMe_" + (uniquifier++).ToString() + "_" + Path.GetFileName( sourceModulePath ) ); 
				    }

				    File.Move( destinationModulePath, temporaryFilePath ); // This will raise an exception if the file is still in use.

				    try
				    {
				        // This function writes Windows flags and attributes. On other platforms, this may fail.
                        // If this fails, the operation should quietly continue.
                        File.SetAttributes( temporaryFilePath, File.GetAttributes( temporaryFilePath ) | FileAttributes.Hidden );
				    }
				    catch
                    {
                        // This is only here so the exception does not propagate.
					}
				}
					
				File.Copy( sourceModulePath, destinationModulePath, true );
			}
		}

		[Description( "Disposes of the resources used by this object." )]
		public virtual void Dispose()
		{
			if( Directory.Exists( this.tempCacheFolder ) )
			{
				try
				{
					Directory.Delete( this.tempCacheFolder, true );
				}
				catch
				{
				}
			}
		}

		[Description( "Unpacks an element type assembly and all it's modules.")]
		private string UnpackAssembly( SerializationStorage storage, DocumentFile exportInfoFile )
		{
			// read the assembly name and create folder. Next, unpack the modules into the folder
			BinaryReader reader = new BinaryReader( exportInfoFile.Stream );
			
			string assemblyName = reader.ReadString();

			// create assembly folder in temp location.
			string resourceLocation = CombineWithinFolder( this.tempCacheFolder, assemblyName );

			DocumentFolder resourceFolder = storage.RootFolder.OpenFolder( assemblyName );
			Directory.CreateDirectory( resourceLocation );

			int assemblyCount = reader.ReadInt32();

			// unpack the modules into temp folder
			for( int i = 0; i < assemblyCount; i++ )
			{
				string resourceName = reader.ReadString();
				
				this.UnpackFile( storage, resourceFolder, resourceName, CombineWithinFolder( resourceLocation, resourceName ) );
			}

			return CombineWithinFolder( resourceLocation, assemblyName );
		}

		[Description( "Combines a folder with a relative name, requiring the result to lie inside that folder." )]
		private static string CombineWithinFolder( string baseFolder, string name )
		{
			string basePath = Path.GetFullPath( baseFolder ).TrimEnd( Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar ) + Path.DirectorySeparatorChar;
			string combinedPath = Path.Combine( baseFolder, name );

			if( !Path.GetFullPath( combinedPath ).StartsWith( basePath, StringComparison.OrdinalIgnoreCase ) )
			{
				throw new InvalidDataException( string.Format( "The name '{0}' does not denote a location inside the import folder.", name ) );
			}

			return combinedPath;
		}


		[Description( "Unpacks a file from the library export data.")]
		private void UnpackFile( SerializationStorage storage, DocumentFolder folder, string storageFileName, string destinationFileName )
		{
			int bytesRead;
			DocumentFile importDataFile = folder.OpenFile( storageFileName );

			BinaryReader reader = new BinaryReader( importDataFile.Stream );
			FileStream file = File.Create( destinationFileName );
			
			byte[] transferBuffer = new byte[4096];
			
			long sizeRemaining =  reader.ReadInt64();
			
			while( sizeRemaining > 0 )
			{
				int sizeRequested = transferBuffer.Length;
				
				if( sizeRequested > sizeRemaining )
				{
					sizeRequested = (int)sizeRemaining;
				}
				
				bytesRead = importDataFile.Stream.Read( transferBuffer, 0, sizeRequested );

				if( bytesRead <= 0 )
				{
					file.Close();
					importDataFile.Close();
					throw new EndOfStreamException( string.Format( "The stored data for '{0}' is shorter than its recorded length.", storageFileName ) );
				}

				file.Write( transferBuffer, 0, bytesRead );
				
				sizeRemaining -= bytesRead;
			}
			
			file.Close();
			importDataFile.Close();
		}


		[Description( "Unpacks the import assemblies for a library import operation." )]
		internal void UnpackImportAssemblies( SerializationStorage storage, DocumentFile exportInfoFile )
		{
			// deserialize export info

			int assemblyCount = new BinaryReader( exportInfoFile.Stream ).ReadInt32();

			StringCollection newAssemblyPaths = new StringCollection();

			for( int i = 0; i < assemblyCount; i++ )
			{
				newAssemblyPaths.Add( this.UnpackAssembly( storage, exportInfoFile ) );
			}

			// load assembly type manager or create it if missing
			TypeAssemblyManager typeAssemblyManager = RegistrationManager.GetRegistryComponents( this.libraryLocation )[ "TypeAssemblyManager" ] as TypeAssemblyManager;

			if( typeAssemblyManager == null )
			{
				typeAssemblyManager = new TypeAssemblyManager();

				RegistrationManager.AddRegistryComponent( this.libraryLocation, typeAssemblyManager );
			}

			foreach( string newAssemblyPath in newAssemblyPaths )
			{
				// get directory containing all of the resources.
				string assemblyFolder = Path.GetDirectoryName( newAssemblyPath );
				
				// load the new assembly.
				Assembly assembly = null;

				if( File.Exists( Path.Combine( this.libraryLocation, Path.GetFileName( newAssemblyPath ) ) ) )
				{
					FileVersionInfo newVersionInfo = FileVersionInfo.GetVersionInfo( newAssemblyPath );
					Version newVersion = new Version( FileVersionInfo.GetVersionInfo( Path.Combine( this.libraryLocation, Path.GetFileName( newAssemblyPath ) ) ).FileVersion );
					Version matchingVersion = new Version( newVersionInfo.FileVersion );

					if( newVersion < matchingVersion )
					{
						this.CopyAssemblyModules( assemblyFolder );
					}
				}
				else
				{
					CopyAssemblyModules( assemblyFolder );
				}

				AssemblyName name = new AssemblyName();

				name.CodeBase = Path.Combine( this.libraryLocation, Path.GetFileName( newAssemblyPath ) );
				assembly = AssemblyLoader.Load( name );

				TypeHashDescriptor.PrimeAssemblyCache( assembly );

				// create an ElementTypeAssembly
				ElementTypeAssembly newAssembly = new ElementTypeAssembly();

				newAssembly.LoadFromAssembly( assembly, null );

				// add or update ElementTypeAssembly.
				if( typeAssemblyManager.TypeAssemblies.Contains( newAssembly.AssemblyName ) )
				{
					typeAssemblyManager.TypeAssemblies[newAssembly.AssemblyName] = newAssembly;
				}
				else
				{
					typeAssemblyManager.TypeAssemblies.Add( newAssembly.AssemblyName, newAssembly );
				}
			}
		}
	}
}

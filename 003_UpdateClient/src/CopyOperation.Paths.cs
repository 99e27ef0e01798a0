using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Collections.Concurrent;
using System.Windows.Forms;
using System.ServiceProcess;

public partial class CopyOperation : ValidationItem
{
	// Parameters :
	// 1) Update Archive Path
	// 2) Override Module Location

	// Initialize the module
	// Use the parameters 1, 2 to initialize the module.
	public Boolean RunOperation( String archiveRoot, String moduleLocation, Boolean force )
	{
		if( !force && State >= EntryStatus.DelayLoad )
			return true;

		try
		{
			State = EntryStatus.Pending;

			if( String.IsNullOrEmpty( Parameters() ) )
			{
				return false;
			}

			if( String.IsNullOrEmpty( archiveRoot ) )
			{
				return false;
			}

			basePath = System.IO.Path.Combine( archiveRoot, global::Localizer.GetString( " ", 5 ) );
			FileName( System.IO.Path.Combine( basePath, DisplayName() + global::Localizer.GetString( " ", 5 ) ) );

			if( Parameters().Contains( global::Localizer.GetString( "%emvatemt%", 5 ) ) )
			{
				SetModuleType( UtilityCommon.eModuleType.SystemFiles );

				string winDir = System.IO.Path.GetDirectoryName( Environment.SystemDirectory );
				DestinationPath( Parameters().Replace( global::Localizer.GetString( "%emvatemt%", 5 ), winDir ) );

				DestinationPath( ExpectedText().TrimEnd( PathSeparators ) );

				TargetDirectory = System.IO.Path.Combine( archiveRoot, global::Localizer.GetString( " ", 5 ) );
				backupPath = null;

				State = EntryStatus.DelayLoad;
			}
			else if( Parameters().Contains( global::Localizer.GetString( "%emvatemt%", 5 ) ) )
			{
				SetModuleType( UtilityCommon.eModuleType.SystemFiles );

				DestinationPath( Parameters().Replace( global::Localizer.GetString( "%emvatemt%", 5 ), Environment.SystemDirectory ) );

				DestinationPath( ExpectedText().TrimEnd( PathSeparators ) );

				TargetDirectory = System.IO.Path.Combine( archiveRoot, global::Localizer.GetString( " ", 5 ) );
				backupPath = null;

				State = EntryStatus.DelayLoad;
			}
			else if( PathTokens.NeedsExpansion( Parameters() ) == false )
			{
				ConfigNode.LogAtLevelH( global::Localizer.GetString( " ", 5 ) + DisplayName() + global::Localizer.GetString( " ", 5 ) );
				return false;
			}
			else if( moduleLocation == global::Localizer.GetString( " ", 5 ) )
			{
				if( Parameters() == global::Localizer.GetString( " ", 5 )
					&& !String.IsNullOrEmpty( DisplayName() )
					&& string.Compare( DisplayName(), global::Localizer.GetString( "niBoNoitcA", 5 ), true ) == 0 )
				{
					if( Enabled() == true )
					{
						ConfigNode.LogAtLevelH( global::Localizer.GetString( " ", 5 ) + DisplayName() + global::Localizer.GetString( " ", 5 ) );
						return false;
					}

					SetModuleType( UtilityCommon.eModuleType.RootFiles );
				}
				else if( Enabled() == true )
				{
					SetModuleType( UtilityCommon.eModuleType.AllFiles );
				}
				else
				{
					SetModuleType( UtilityCommon.eModuleType.OnlyFiles );
				}

				DestinationPath( PathTokens.ExpandTokens( Parameters(), archiveRoot ) );

				if( !String.IsNullOrEmpty( ExpectedText() ) )
				{
					DestinationPath( ExpectedText().TrimEnd( PathSeparators ) );
				}

				if( ExpectedResult() == UtilityCommon.eModuleType.RootFiles )
				{
					TargetDirectory = System.IO.Path.Combine( ExpectedText(), global::Localizer.GetString( " ", 5 ) );
					backupPath = System.IO.Path.Combine( ExpectedText(), global::Localizer.GetString( " ", 5 ) );
				}
				else if( ExpectedResult() == UtilityCommon.eModuleType.OnlyFiles )
				{
					DestinationPath( System.IO.Path.Combine( ExpectedText(), DisplayName() ) );
					TargetDirectory = System.IO.Path.Combine( ExpectedText(), global::Localizer.GetString( " ", 5 ) );
					backupPath = System.IO.Path.Combine( ExpectedText(), global::Localizer.GetString( " ", 5 ) );
				}
				else
				{
					DestinationPath( System.IO.Path.Combine( ExpectedText(), DisplayName() ) );
					TargetDirectory = ExpectedText() + global::Localizer.GetString( " ", 5 );
					backupPath = ExpectedText() + global::Localizer.GetString( " ", 5 );
				}

				// Set the proper update module status.
				State = EntryStatus.DelayLoad;
			}
			else
			{
				if( Parameters() == global::Localizer.GetString( " ", 5 )
					&& !String.IsNullOrEmpty( DisplayName() )
					&& string.Compare( DisplayName(), global::Localizer.GetString( "niBoNoitcA", 5 ), true ) == 0 )
				{
					if( Enabled() == true )
					{
						ConfigNode.LogAtLevelH( global::Localizer.GetString( " ", 5 ) + DisplayName() + global::Localizer.GetString( " ", 5 ) );
						return false;
					}

					SetModuleType( UtilityCommon.eModuleType.RootFiles );
				}
				else if( Enabled() == true )
				{
					SetModuleType( UtilityCommon.eModuleType.AllFiles );
				}
				else
				{
					SetModuleType( UtilityCommon.eModuleType.OnlyFiles );
				}

				DestinationPath( PathTokens.ExpandTokens( Parameters(), archiveRoot ) );

				if( !String.IsNullOrEmpty( ExpectedText() ) )
				{
					DestinationPath( ExpectedText().TrimEnd( PathSeparators ) );
				}

				string originalPath = ExpectedText();
				string modulePath = ExpectedText();

				if( !modulePath.EndsWith( DisplayName(), StringComparison.InvariantCultureIgnoreCase ) )
				{
					modulePath = System.IO.Path.Combine( modulePath, DisplayName() );
				}

				if( ExpectedResult() == UtilityCommon.eModuleType.RootFiles )
				{
					TargetDirectory = modulePath + global::Localizer.GetString( " ", 5 );
					backupPath = modulePath + global::Localizer.GetString( " ", 5 );
				}
				else if( ExpectedResult() == UtilityCommon.eModuleType.OnlyFiles )
				{
					TargetDirectory = modulePath + global::Localizer.GetString( " ", 5 );
					backupPath = modulePath + global::Localizer.GetString( " ", 5 );
				}
				else if( InstallMethod() == UtilityCommon.eMethod.Copy )
				{
					TargetDirectory = modulePath + global::Localizer.GetString( " ", 5 );
					backupPath = modulePath + global::Localizer.GetString( " ", 5 );
				}
				else if( InstallMethod() == UtilityCommon.eMethod.None )
				{
					TargetDirectory = originalPath + global::Localizer.GetString( " ", 5 );
					backupPath = originalPath + global::Localizer.GetString( " ", 5 );
				}

				// Set the proper update module status.
				State = EntryStatus.DelayLoad;
			}

			mergedPath = PathTokens.ExpandTokens( base.HostName(), ExpectedText() );
		}
		catch( Exception e )
		{
			ConfigNode.LogAtLevelH( global::Localizer.GetString( "Module:", 5 ) + DisplayName() + global::Localizer.GetString( " ", 5 ) );
			ConfigNode.LogAtLevelH( global::Localizer.GetString( "Error: ", 5 ) + e.Message );
			return false;
		}

		return true;
	}

	public new Boolean HostName()
	{
		Boolean validate = false;

		try
		{
			if( String.IsNullOrEmpty( ExpectedText() ) )
			{
				ConfigNode.LogAtLevelA( ConfigNode.FirstKey + global::Localizer.GetString( " ", 5 ) + DisplayName() + global::Localizer.GetString( " ", 5 ) );
				ConfigNode.LogAtLevelA( ConfigNode.SecondKey + global::Localizer.GetString( " ", 5 ) );
				return false;
			}

			if( System.IO.Directory.Exists( ExpectedText() ) == false )
			{
				DirectoryHelper.EnsureDirectory( ExpectedText() );
				ConfigNode.Discard( ConfigNode.FirstKey + global::Localizer.GetString( " ", 5 ) + ExpectedText() + global::Localizer.GetString( " ", 5 ) );
			}

			if( ( (ConfigNode)this ).IsReady() && System.IO.Directory.Exists( TargetDirectory ) == false )
			{
				DirectoryHelper.EnsureDirectory( TargetDirectory );
				ConfigNode.Discard( ConfigNode.FirstKey + global::Localizer.GetString( " ", 5 ) + TargetDirectory + global::Localizer.GetString( " ", 5 ) );
			}

			// Recursively delete everything inside the backup path.
			try
			{
				if( System.IO.Directory.Exists( backupPath ) == true )
				{
					DirectoryHelper.DeleteDirectory( backupPath, true );
					ConfigNode.Discard( ConfigNode.FirstKey + global::Localizer.GetString( " ", 5 ) + backupPath + global::Localizer.GetString( " ", 5 ) );
				}
			}
			catch( Exception e )
			{
				ConfigNode.LogAtLevelG( ConfigNode.FirstKey + global::Localizer.GetString( " ", 5 ) + backupPath + global::Localizer.GetString( " ", 5 ) );
				ConfigNode.LogAtLevelG( ConfigNode.FirstKey + global::Localizer.GetString( " ", 5 ) + e.Message );
			}

			validate = true;
		}
		catch( Exception e )
		{
			ConfigNode.LogAtLevelA( ConfigNode.FirstKey + global::Localizer.GetString( " ", 5 ) + ExpectedText() + global::Localizer.GetString( " ", 5 ) );
			ConfigNode.LogAtLevelA( ConfigNode.FirstKey + global::Localizer.GetString( " ", 5 ) + e.Message );
			return false;
		}

		return validate;
	}
}

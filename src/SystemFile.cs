/*
 * Keeps this device's login binding, music switch and account as JSON under persistentDataPath.
 * Load starts from the defaults (music on, binding 0, empty account) and takes all three values
 * from the file when it exists; a file lacking any of the keys throws there. Setting CommunityBind
 * or Music rewrites the whole file, while Account is a plain field that is written only with the
 * next property set.
 */
using System.IO;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// Settings of this device, kept in a file under persistentDataPath; every change is saved.
/// </summary>
public class SystemFile
{
	private eLoginType mCommunityBind;
	private bool mMusic = true;

	public string Account = string.Empty;

	public eLoginType CommunityBind
	{
		get { return mCommunityBind; }
		set { mCommunityBind = value; Save (); }
	}

	public bool Music
	{
		get { return mMusic; }
		set { mMusic = value; Save (); }
	}

	private static string FilePath
	{
		get { return Path.Combine ( Application.persistentDataPath, "SystemFile.json" ); }
	}

	public static SystemFile Load ()
	{
		SystemFile _file	= new SystemFile ();
		if ( File.Exists ( FilePath ) )
		{
			JsonElement _root	= JsonDocument.Parse ( File.ReadAllText ( FilePath ) ).RootElement;
			_file.mCommunityBind	= ( eLoginType )_root.GetProperty ( "CommunityBind" ).GetInt32 ();
			_file.mMusic	= _root.GetProperty ( "Music" ).GetBoolean ();
			_file.Account	= _root.GetProperty ( "Account" ).GetString ();
		}
		return _file;
	}

	private void Save ()
	{
		// The enum is stored as its number, which is what Load's GetInt32 reads back.
		File.WriteAllText ( FilePath, JsonSerializer.Serialize ( new { CommunityBind = ( int )mCommunityBind, Music = mMusic, Account = Account } ) );
	}
}

/*
 * Loads tab-separated string tables from assigned TextAssets into one static dictionary during
 * Awake. GetSTR looks keys up in it and falls back to the key itself, so untranslated keys show as
 * typed. bInit tells BundleHelper when lookups are ready.
 */
using UnityEngine;
using System.Collections.Generic;

public class BundleHelperStr : MonoBehaviour
{
    /// <summary>
    /// Takes the result of the last non-null asset only; with an empty taList it stays false.
    /// </summary>
    public static bool bInit = false;
    public TextAsset[] taList;
    private static Dictionary<string, string> dicString = new Dictionary<string, string>();
    public static string GetSTR(string key)
    {
        // Null or empty keys give an empty string, and a missing key is returned unchanged, e.g.
        // "UI0225" if that row is absent.
        if (string.IsNullOrEmpty(key ) == true)
            return string.Empty;

        string value;
        if (dicString.TryGetValue(key, out value) == true)
            return value;
        return key;
    }

    public void Awake() {
        bool bBundleLoaded = false;

        for(int i = 0; i < taList.Length; ++i) {
            if(taList[i] != null) {
                bBundleLoaded = AddString(taList[i].name, taList[i].text);
            }
            else
                GameDebug.LogError("string = null !!!");
        }

        bInit = bBundleLoaded;
    }
    static bool    AddString( string taName, string strAll ) {
        string[] allLine = strAll.Split( '\n' );
        if ( allLine.Length == 0 ) {
            Debug.Log( NameForLog(taName) + "Nothing to load. File has 0 rows." );
            return false;
        }

        int nLoaded = 0;
        // Column index for the text: 3 unless a custom language is set, in which case that enum's
        // integer value picks the column.
        int nLangType = 3;
        if( Localization.ELanguage.ENone != XSingleton<Localization>.Singleton.CustomLanguage)	nLangType = (int)XSingleton<Localization>.Singleton.CustomLanguage;
				
		foreach ( string line in allLine )
        {
            // Loading stops at the first empty line, so rows after a blank line are ignored.
            if ( line.Length == 0 )
                break;

            string[] strSplit = line.Split( '\t' );
			// Rows with too few columns for the chosen index are logged and skipped.
			if(strSplit.Length <= nLangType)
			{
				Debug.Log( NameForLog(taName) + " " + strSplit[0] + " : size = 0" );
				continue;
			}
			else if( strSplit[nLangType].Length > 0 &&
                strSplit[nLangType][strSplit[nLangType].Length - 1] == '\r' ) {
                strSplit[nLangType] = strSplit[nLangType].Substring( 0, strSplit[nLangType].Length - 1 );
            }

            // A duplicate key stops the rest of this file and reports failure; rows already added
            // stay in the dictionary.
            if ( dicString.ContainsKey( strSplit[0] ) ) {
                Debug.Log( NameForLog(taName) + "Same Key String is found(" + strSplit[0] + ")" );
                return false;
            }
            // Turns each literal backslash-backslash-r sequence in the text into a real newline.
            strSplit[nLangType] = strSplit[nLangType].Replace( "\\\\r", "\n" );

            // Strips one pair of surrounding double quotes, so a cell holding "Hi" with its quotes
            // becomes Hi.
            if ( strSplit[nLangType].Length > 1 && strSplit[nLangType][0]=='\"' && strSplit[nLangType][strSplit[nLangType].Length - 1]=='\"' )
                    strSplit[nLangType] = strSplit[nLangType].Substring(1, strSplit[nLangType].Length - 2);

            dicString.Add( strSplit[0], strSplit[nLangType] );
            ++nLoaded;
        }
        return true;
    }
    static string NameForLog(string taName) {
        return (taName == string.Empty) ? string.Empty : "[" + taName + "] ";
    }
}

/*
 * Loads Unity assets from Resources by path, optionally keeping them in a static dictionary so
 * later loads of that path return the same object. The typed helpers route through the core
 * LoadResource, which throws FileNotFoundException when nothing loads. The sprite and audio
 * helpers catch that exception, log it, and fall back to a default sprite or null. LoadSheet
 * parses exported JSON text, and GetFiles reads a list of file names from such a sheet.
 */
using System;
using System.IO;
using SimpleJSON;
using UnityEngine;
using System.Collections.Generic;

public class ResourceManager
{
    private const int TYPE_GAMEOBJECT = 2;
    private const int TYPE_TEXT = 3;
    private const int TYPE_AUDIOCLIP = 4;
        
    public const string RES_DIR = "Assets/Resources/";
    public const string DEFAULT_SPRITE = "UIRes/default";

	public const int TYPE_SPRITE = 1;

	private static string[] FILE_EXT = new string[] { ".png", ".jpg" };
	
    // For caching
    private static Dictionary<string, UnityEngine.Object> sLoadedResources = new Dictionary<string, UnityEngine.Object>();
    
    /// <summary>
    /// Checks the disk path under Assets/Resources relative to the process working directory, not
    /// Unity's Resources lookup.
    /// </summary>
    public static bool IsResourceExist(string path)
    {
        return File.Exists(RES_DIR + path);
    }
    
   	/// <summary>
   	/// The cache is checked whether or not caching is set. A null resType becomes 0. Type codes 0,
   	/// 2 and 3 all take the untyped default load.
   	/// </summary>
   	public static UnityEngine.Object LoadResource(string path, bool caching, int? resType = 0)
	{
		int realResType = resType != null ? resType.Value : 0;
        UnityEngine.Object ret = null;
		
        sLoadedResources.TryGetValue(path, out ret);
        if (ret == null)
        {
			switch(realResType) 
			{
			case TYPE_SPRITE:
				ret = Resources.Load<Sprite>(path);
				break;
            case TYPE_AUDIOCLIP:
                ret = Resources.Load(path) as AudioClip;
                break;
			default:
				ret = UnityEngine.Resources.Load(path);
				break;
			}
			                
            if (ret == null) {
                throw new FileNotFoundException(path);
            }
            // With caching off, each call loads the asset again and the result is not stored.
            if (caching) {
                sLoadedResources.Add(path, ret);
            }  
        }

        return ret;
    }

    /// <summary>
    /// Uses no cache and throws nothing: the caching argument has no effect, and a missing asset
    /// returns null.
    /// </summary>
    public static T LoadResource<T>(string path, bool caching = false) where T : UnityEngine.Object
    {
        return UnityEngine.Resources.Load<T>(path);
    }


    public static GameObject LoadPrefab(string path, bool caching = false)
    {
        return LoadResource(path, caching, 0) as GameObject;
    }
		
    public static Font LoadFont(string path)
    {
        return UnityEngine.Resources.Load<Font>(path);
    }

    public static Sprite LoadSprite(string path, bool caching)
    {           
        try {
            return LoadResource(path, caching, TYPE_SPRITE) as Sprite;
        }
        catch (FileNotFoundException e) {
            Debug.LogWarning(e);
            // To indicate there is other type of resource
            if (UnityEngine.Resources.Load(path) != null) {
                Debug.LogWarning("Not a sprite: " + path);
            }
        }
        // The default sprite is always cached. If it is missing too, LoadResource throws out of
        // this method.
        return LoadResource(DEFAULT_SPRITE, true, TYPE_SPRITE) as Sprite;
    }
    
    // 加载Excel2Json工具导出表
    public static JSONArray LoadSheet(string name)
    {
        name = ResourceDef.SHEET_DIR + name;
        // A missing sheet surfaces as FileNotFoundException from LoadResource.
        TextAsset text = LoadResource(name, false, 0) as TextAsset;
        // The exported text must be a JSON object whose EXCEL_KEY ("array") key holds the rows.
        return SimpleJSON.JSON.Parse(text.text)[ResourceDef.EXCEL_KEY].AsArray;
    }
    
    public static AudioClip LoadAudioClip(string name, bool caching = false)
    {
        // Audio paths are always under the Sound folder. On failure this returns null, so callers
        // must check the result.
        string path = "Sound/" + name;
        try {
            return LoadResource(path, caching, TYPE_AUDIOCLIP) as AudioClip;
        }
        catch (FileNotFoundException ex) {
            Debug.LogWarning(ex);
            // To indicate there is other type of resource
            if (UnityEngine.Resources.Load(path) != null) {
                Debug.LogWarning("Not a AudioClip: " + path);
            }
        }
        return null;
    }

	/// <summary>
	/// Example: "Icon.PNG" is lowercased only for matching, ends with ".png", and loses four
	/// characters, giving "Icon". "a.txt" comes back unchanged.
	/// </summary>
	public static string RemoveFileExtension(string name)
	{
		if (name.IndexOf('.') >= 0)
		{
			foreach (string ext in FILE_EXT)
			{
				if (name.ToLower().EndsWith(ext))
				{
					return name.Substring(0, name.Length - ext.Length);
				}
			}
        }
        return name;
	}
		
	// 返回的时候会带扩展名，注意
	public static string[] GetFiles(string path)
	{
		// Slashes become underscores to form the sheet name; for example "UI/Icons" loads sheet
		// "UI_Icons" under SHEET_DIR.
		string name = path.Replace('/', '_');
		JSONArray arr = LoadSheet(name);
		string[] ret = new string[arr.Count];
		for (int i = 0; i < ret.Length; i++)
		{
			// Each JSON element converts implicitly to its string value.
			ret[i] = arr[i];
		}
		
		return ret;
	}
}

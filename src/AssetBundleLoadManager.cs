/*
 * Loads one asset, or all assets of one type, from asset bundle files stored under
 * PathUtil.getDataPath(). Each static method builds the bundle path and loads the bundle only if
 * the file exists. It then takes the requested asset and unloads the bundle with Unload(false), so
 * the returned asset stays usable. Each method returns null when the file is missing or when an
 * exception occurs, and the exception message is only logged. No state is kept between calls, so
 * every request loads the bundle from disk again.
 */
using UnityEngine;

public class AssetBundleLoadManager : MonoBehaviour {

    public static GameObject LoadObjectFromAssetBundle(string rootDir, string bundleName, string objName)
    {

        GameObject go = null;

        try
        {
            //对发布的asset AB文件读取
            string tempPath = PathUtil.getDataPath()+"/"+rootDir.ToLower()+"/"+bundleName.ToLower();
            if (System.IO.File.Exists(tempPath))
            {
                // If the bundle cannot be loaded, the LoadAsset call below throws, and the catch
                // turns that into a null result.
                AssetBundle myAssetBundle = AssetBundle.LoadFromFile(tempPath); ;

                go = myAssetBundle.LoadAsset<GameObject>(objName.ToLower());

                // Unload(false) releases the bundle but keeps objects already loaded from it, so
                // go stays valid after this call.
                myAssetBundle.Unload(false);
            }
        }
        catch (System.Exception ex)
        {
            Debug.Log("ex.Message =" + ex.Message);
        }
        // Null when the file is absent, when no asset of this type has the name, or when loading
        // threw.
        return go;
    }

    /// <summary>
    /// Same steps as LoadObjectFromAssetBundle, with the asset requested as an AudioClip.
    /// </summary>
    public static AudioClip LoadAudioFromAssetBundle(string rootDir, string bundleName, string objName)
    {

        AudioClip go = null;

        try
        {
            //对发布的asset AB文件读取
            string tempPath = PathUtil.getDataPath()+"/"+rootDir.ToLower()+"/"+bundleName.ToLower();
            if (System.IO.File.Exists(tempPath))
            {
                AssetBundle myAssetBundle = AssetBundle.LoadFromFile(tempPath); ;

                go = myAssetBundle.LoadAsset<AudioClip>(objName.ToLower());

                myAssetBundle.Unload(false);
            }
        }
        catch (System.Exception ex)
        {
            Debug.Log("ex.Message =" + ex.Message);
        }
        return go;
    }

    /// <summary>
    /// Same steps as LoadObjectFromAssetBundle, with the asset requested as a Sprite.
    /// </summary>
    public static Sprite LoadSpriteFromAssetBundle(string rootDir,string bundleName, string objName)
    {

        Sprite go = null;

        try
        {
            //对发布的asset AB文件读取
            string tempPath = PathUtil.getDataPath()+"/"+rootDir.ToLower()+"/"+bundleName.ToLower();
            if (System.IO.File.Exists(tempPath))
            {
                AssetBundle myAssetBundle = AssetBundle.LoadFromFile(tempPath); ;

                go = myAssetBundle.LoadAsset<Sprite>(objName.ToLower());

                myAssetBundle.Unload(false);
            }
        }
        catch (System.Exception ex)
        {
             Debug.Log("ex.Message =" + ex.Message);
        }
        return go;
    }

    public static AnimationClip LoadAnimationClipFromAssetBundle(string rootDir, string bundleName, string objName)
    {

        AnimationClip go = null;

        try
        {
            //对发布的asset AB文件读取
            string tempPath = PathUtil.getDataPath()+"/"+rootDir.ToLower()+"/"+bundleName.ToLower();
            if (System.IO.File.Exists(tempPath))
            {
                AssetBundle myAssetBundle = AssetBundle.LoadFromFile(tempPath); ;

                go = myAssetBundle.LoadAsset<AnimationClip>(objName.ToLower());

                myAssetBundle.Unload(false);
            }
        }
        catch (System.Exception ex)
        {
            Debug.Log("ex.Message =" + ex.Message);
        }
        return go;
    }

    public static Texture LoadTextureFromAssetBundle(string rootDir,string bundleName, string objName)
    {

        Texture go = null;

        try
        {
            //对发布的asset AB文件读取
            string tempPath = PathUtil.getDataPath()+"/"+rootDir.ToLower()+"/"+bundleName.ToLower();
            if (System.IO.File.Exists(tempPath))
            {
                AssetBundle myAssetBundle = AssetBundle.LoadFromFile(tempPath); ;

                go = myAssetBundle.LoadAsset<Texture>(objName.ToLower());

                myAssetBundle.Unload(false);
            }
        }
        catch (System.Exception ex)
        {
            Debug.Log("ex.Message =" + ex.Message);
        }
        return go;
    }

    /// <summary>
    /// Here rootDir is itself the bundle file, relative to the data path and lowercased, and every
    /// Sprite in it is returned.
    /// </summary>
    public static Sprite[] LoadSpriteListFromAssetBundle(string rootDir)
    {
        Sprite[] sp = null;

        try
        {
            //对发布的asset AB文件读取
            string tempPath = PathUtil.getDataPath() + "/" + rootDir.ToLower();
            if (System.IO.File.Exists(tempPath))
            {
                AssetBundle myAssetBundle = AssetBundle.LoadFromFile(tempPath); ;

                // An existing bundle with no Sprites gives an empty array, while a missing file or
                // an error gives null, so callers must handle both cases.
                sp = myAssetBundle.LoadAllAssets<Sprite>();

                myAssetBundle.Unload(false);
            }
        }
        catch (System.Exception ex)
        {
            Debug.Log("ex.Message =" + ex.Message);
        }
        return sp;
    }

    /// <summary>
    /// Same as LoadSpriteListFromAssetBundle: rootDir names the bundle file itself, and all
    /// AudioClips in it are returned, or null on a missing file or an error.
    /// </summary>
    public static AudioClip[] LoadAudioListFromAssetBundle(string rootDir)
    {
        AudioClip[] ac = null;

        try
        {
            //对发布的asset AB文件读取
            string tempPath = PathUtil.getDataPath() + "/" + rootDir.ToLower();
            if (System.IO.File.Exists(tempPath))
            {
                AssetBundle myAssetBundle = AssetBundle.LoadFromFile(tempPath); ;

                ac = myAssetBundle.LoadAllAssets<AudioClip>();

                myAssetBundle.Unload(false);
            }
        }
        catch (System.Exception ex)
        {
            Debug.Log("ex.Message =" + ex.Message);
        }
        return ac;
    }

}

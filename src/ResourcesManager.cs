/*
 * Caches assets in static dictionaries so that each one is loaded at most once until the matching
 * Clear call. The Get methods read from Resources under fixed prefixes such as "Image/", "Audio/",
 * "Prefab/" and "AnimationClip/". The Load methods try AssetBundleLoadManager first and fall back
 * to Resources. GetSpriteList and GetAudioList hand a local folder to LoadFromFileManager when one
 * exists. A Get call and a Load call share one dictionary, so whichever loads an asset first under
 * the same key decides what both return. LoadSceneManager.LoadScene empties the sprite, texture,
 * audio and object caches on each scene change.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;

/// <summary>
/// 资源管理
/// </summary>
public class ResourcesManager
{
    /// <summary>
    /// Caches are keyed first by folder name or directory path, then by asset name. A failed load stores null and is
    /// never retried until the matching Clear call.
    /// </summary>
    private static Dictionary<string, Dictionary<string, Sprite>> dic_Sprites;
    private static Dictionary<string, Dictionary<string, AudioClip>> dic_Audios;
    private static Dictionary<string, Dictionary<string, GameObject>> dic_Objects;
    private static Dictionary<string, Dictionary<string, Texture>> dic_Textures;
    private static Dictionary<string, List<Sprite>> dic_ListSprites;
    private static Dictionary<string, List<AudioClip>> dic_ListAudios;
    private static Dictionary<string, Dictionary<string, AnimationClip>> dic_AnimationClip;

    /// <summary>
    /// Runs once before the first use of the class, so every method can rely on the dictionaries
    /// existing.
    /// </summary>
    static ResourcesManager()
    {
        dic_Sprites = new Dictionary<string, Dictionary<string, Sprite>>();
        dic_Textures = new Dictionary<string, Dictionary<string, Texture>>();
        dic_Audios = new Dictionary<string, Dictionary<string, AudioClip>>();
        dic_Objects = new Dictionary<string, Dictionary<string, GameObject>>();
        dic_ListSprites = new Dictionary<string, List<Sprite>>();
        dic_ListAudios = new Dictionary<string, List<AudioClip>>();
        dic_AnimationClip = new Dictionary<string, Dictionary<string, AnimationClip>>();
    }

    /// <summary>
    /// 获取图片
    /// </summary>
    /// <param name="name"></param>
    /// <param name="spriteName"></param>
    /// <returns></returns>
    public static Sprite GetSprite(string name, string spriteName)
    {
        if (!dic_Sprites.ContainsKey(name))
        {
            dic_Sprites.Add(name, new Dictionary<string, Sprite>());
        }

        if (!dic_Sprites[name].ContainsKey(spriteName))
        {
            // For example, GetSprite("UI", "Button") loads the Resources path "Image/UI/Button".
            string spritePath = "Image/" + name + "/" + spriteName;
            dic_Sprites[name].Add(spriteName, Resources.Load<Sprite>(spritePath));
        }

        return dic_Sprites[name][spriteName];
    }

    /// <summary>
    /// 加载资源包图片
    /// </summary>
    /// <param name="rootDir"></param>
    /// <param name="spriteName"></param>
    /// <returns></returns>
    public static Sprite LoadSprite(string rootDir, string spriteName)
    {
        // Keys the cache by the full directory path, so "a/Icons" and "b/Icons" keep separate caches.
        if (!dic_Sprites.ContainsKey(rootDir))
        {
            dic_Sprites.Add(rootDir, new Dictionary<string, Sprite>());
        }

        if (!dic_Sprites[rootDir].ContainsKey(spriteName))
        {
            // The bundle lookup passes spriteName as both the bundle name and the asset name.
            Sprite sprite = AssetBundleLoadManager.LoadSpriteFromAssetBundle(rootDir, spriteName, spriteName);

            if (sprite == null)
            {
                // The fallback path has no "Image/" prefix, so rootDir must already be the full
                // path below a Resources folder.
                string spritePath = rootDir + "/" + spriteName;
                sprite = Resources.Load<Sprite>(spritePath);
            }

            dic_Sprites[rootDir].Add(spriteName, sprite);
        }

        return dic_Sprites[rootDir][spriteName];
    }

    public static void ClearSprite()
    {
        // Replaces the whole dictionary instead of emptying it, so anything that kept a reference
        // to the old one keeps its contents.
        dic_Sprites = new Dictionary<string, Dictionary<string, Sprite>>();
    }

    /// <summary>
    /// 获取贴图
    /// </summary>
    /// <param name="name"></param>
    /// <param name="textureName"></param>
    /// <returns></returns>
    public static Texture GetTexture(string name, string textureName)
    {
        if (!dic_Textures.ContainsKey(name))
        {
            dic_Textures.Add(name, new Dictionary<string, Texture>());
        }

        if (!dic_Textures[name].ContainsKey(textureName))
        {
            // For example, GetTexture("Bg", "Sky") loads the Resources path "Image/Bg/Sky".
            string texturePath = "Image/" + name + "/" + textureName;
            dic_Textures[name].Add(textureName, Resources.Load<Texture>(texturePath));
        }

        return dic_Textures[name][textureName];
    }

    /// <summary>
    /// 加载资源包贴图
    /// </summary>
    /// <param name="rootDir"></param>
    /// <param name="textureName"></param>
    /// <returns></returns>
    public static Texture LoadTexture(string rootDir, string textureName)
    {
        if (!dic_Textures.ContainsKey(rootDir))
        {
            dic_Textures.Add(rootDir, new Dictionary<string, Texture>());
        }

        if (!dic_Textures[rootDir].ContainsKey(textureName))
        {
            // Uses the same order as LoadSprite: first a bundle named after the texture, then
            // Resources at rootDir/textureName with no prefix.
            Texture texture = AssetBundleLoadManager.LoadTextureFromAssetBundle(rootDir, textureName, textureName);

            if (texture == null)
            {
                string spritePath = rootDir + "/" + textureName;
                texture = Resources.Load<Texture>(spritePath);
            }
            dic_Textures[rootDir].Add(textureName, texture);
        }

        return dic_Textures[rootDir][textureName];
    }

    public static void ClearTexture()
    {
        dic_Textures = new Dictionary<string, Dictionary<string, Texture>>();
    }

    /// <summary>
    /// 获取音频
    /// </summary>
    /// <param name="name"></param>
    /// <param name="audioName"></param>
    /// <returns></returns>
    public static AudioClip GetAudio(string name, string audioName)
    {
        if (!dic_Audios.ContainsKey(name))
        {
            dic_Audios.Add(name, new Dictionary<string, AudioClip>());
        }
        if (!dic_Audios[name].ContainsKey(audioName))
        {
            // For example, GetAudio("Music", "Title") loads the Resources path
            // "Audio/Music/Title".
            string audioPath = "Audio/" + name + "/" + audioName;
            if (!dic_Audios[name].ContainsKey(audioName))
            {
                dic_Audios[name].Add(audioName, Resources.Load<AudioClip>(audioPath));
            }
        }

        return dic_Audios[name][audioName];
    }


    /// <summary>
    /// 加载资源包音频
    /// </summary>
    /// <param name="rootDir"></param>
    /// <param name="audioName"></param>
    /// <returns></returns>
    public static AudioClip LoadAudioClip(string rootDir, string audioName)
    {
        if (!dic_Audios.ContainsKey(rootDir))
        {
            dic_Audios.Add(rootDir, new Dictionary<string, AudioClip>());
        }
        if (!dic_Audios[rootDir].ContainsKey(audioName))
        {
            // Makes up to three attempts: the bundle, then Resources under "Audio/" + rootDir,
            // then Resources at rootDir itself. For example, rootDir "Sound" and name "Click" try
            // "Audio/Sound/Click" and then "Sound/Click", so rootDir works with or without the
            // Audio folder.
            AudioClip audio = AssetBundleLoadManager.LoadAudioFromAssetBundle(rootDir, audioName, audioName);

            if (audio == null)
            {
                string audioPath = "Audio/" + rootDir + "/" + audioName;
                audio = Resources.Load<AudioClip>(audioPath);

                if (audio == null)
                {
                    audioPath = rootDir + "/" + audioName;
                    audio = Resources.Load<AudioClip>(audioPath);
                }
            }

            dic_Audios[rootDir].Add(audioName, audio);
        }

        return dic_Audios[rootDir][audioName];
    }

    public static void ClearAudio()
    {
        dic_Audios = new Dictionary<string, Dictionary<string, AudioClip>>();
    }

    /// <summary>
    /// 获取对象
    /// </summary>
    /// <param name="name"></param>
    /// <param name="objectName"></param>
    /// <returns></returns>
    public static GameObject GetObject(string name, string objectName)
    {
        if (!dic_Objects.ContainsKey(name))
        {
            dic_Objects.Add(name, new Dictionary<string, GameObject>());
        }
        if (!dic_Objects[name].ContainsKey(objectName))
        {
            // The cache holds the loaded prefab asset itself, not a copy placed in the scene.
            string objectPath = "Prefab/" + name + "/" + objectName;
            dic_Objects[name].Add(objectName, Resources.Load<GameObject>(objectPath));
        }

        return dic_Objects[name][objectName];
    }

    /// <summary>
    /// 加载资源包对象
    /// </summary>
    /// <param name="rootDir"></param>
    /// <param name="objName"></param>
    /// <returns></returns>
    public static GameObject LoadObject(string rootDir, string objName)
    {
        if (!dic_Objects.ContainsKey(rootDir))
        {
            dic_Objects.Add(rootDir, new Dictionary<string, GameObject>());
        }
        if (!dic_Objects[rootDir].ContainsKey(objName))
        {
            GameObject obj = AssetBundleLoadManager.LoadObjectFromAssetBundle(rootDir, objName, objName);

            if (obj != null)
            {
                // Looks each shader up again by name, so bundled materials use a shader found in
                // the running build. Both paths skip renderers without a material or shader.
                SkinnedMeshRenderer[] list_skinnedMeshRenderer = obj.GetComponentsInChildren<SkinnedMeshRenderer>();
                // GetComponentsInChildren without an argument skips inactive children, so their
                // renderers keep the bundle's shaders. Only each renderer's sharedMaterial (its
                // first material slot) is updated, and that change reaches every object that uses
                // the same material.
                MeshRenderer[] list_MeshRenderer = obj.GetComponentsInChildren<MeshRenderer>();
                for (int i = 0; i < list_skinnedMeshRenderer.Length; i++)
                {
                    if (list_skinnedMeshRenderer[i].sharedMaterial != null && list_skinnedMeshRenderer[i].sharedMaterial.shader != null && list_skinnedMeshRenderer[i].sharedMaterial.shader.name != null)
                    {
                        list_skinnedMeshRenderer[i].sharedMaterial.shader = Shader.Find(list_skinnedMeshRenderer[i].sharedMaterial.shader.name);
                    }
                }


                for (int i = 0; i < list_MeshRenderer.Length; i++)
                {
                    if (list_MeshRenderer[i].sharedMaterial != null && list_MeshRenderer[i].sharedMaterial.shader != null && list_MeshRenderer[i].sharedMaterial.shader.name != null)
                    {
                        list_MeshRenderer[i].sharedMaterial.shader = Shader.Find(list_MeshRenderer[i].sharedMaterial.shader.name);
                    }
                }
            }
            else
            {
                // This path is used only when the bundle yields nothing, and objects loaded from
                // Resources skip the shader lookup.
                string objectPath = rootDir + "/" + objName;
                obj = Resources.Load<GameObject>(objectPath);
            }
            dic_Objects[rootDir].Add(objName, obj);
        }

        return dic_Objects[rootDir][objName];
    }

    public static void ClearObject()
    {
        dic_Objects = new Dictionary<string, Dictionary<string, GameObject>>();
    }

    /// <summary>
    /// 获取图集
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public static List<Sprite> GetSpriteList(string name)
    {
        if (!dic_ListSprites.ContainsKey(name))
        {
            dic_ListSprites.Add(name, new List<Sprite>());
        }

        // The list is filled only while it is empty, so a folder with no matching assets is
        // searched again on every call.
        if (dic_ListSprites[name].Count == 0)
        {
            //遍历local文件
            string spritePath = name;
            // For example, name "Fruit" checks the folder Global.LoadFileByLocal + "/Fruit" on
            // disk. If that folder is absent, it loads everything under "Fruit" in Resources, with
            // no "Image/" prefix.
            string filePath = Global.LoadFileByLocal + "/" + spritePath;
            DirectoryInfo directory = new DirectoryInfo(filePath);
            if (directory.Exists)
            {
                // Local files load asynchronously, so the list is returned empty now and fills
                // over later frames.
                LoadFromFileManager.instance.GetSpriteList(dic_ListSprites, name, filePath);
            }
            else if (dic_ListSprites[name] != null)
            {
                // Resources.LoadAll fills the list before returning, unlike the local-file branch.
                Sprite[] list_Sprites = Resources.LoadAll<Sprite>(spritePath);
                for (int i = 0; i < list_Sprites.Length; i++)
                {
                    dic_ListSprites[name].Add(list_Sprites[i]);
                }
            }
        }

        return dic_ListSprites[name];
    }

    public static List<Sprite> LoadSpriteList(string path)
    {
        if (!dic_ListSprites.ContainsKey(path))
        {
            dic_ListSprites.Add(path, new List<Sprite>());
        }

        if (dic_ListSprites[path].Count == 0)
        {
            if (dic_ListSprites[path] != null)
            {
                // A null result from the bundle means falling back to Resources.LoadAll at the
                // same path; an empty array from the bundle is kept and leaves the list empty.
                Sprite[] list_Sprites = AssetBundleLoadManager.LoadSpriteListFromAssetBundle(path);
                if (list_Sprites == null)
                {
                    list_Sprites = Resources.LoadAll<Sprite>(path);
                }
                for (int i = 0; i < list_Sprites.Length; i++)
                {
                    dic_ListSprites[path].Add(list_Sprites[i]);
                }
            }
        }

        return dic_ListSprites[path];
    }

    public static List<AudioClip> GetAudioList(string name)
    {
        if (!dic_ListAudios.ContainsKey(name))
        {
            dic_ListAudios.Add(name, new List<AudioClip>());
        }

        if (dic_ListAudios[name].Count == 0)
        {
            //遍历local文件
            string audioPath = "Audio/" + name;
            string filePath = Global.LoadFileByLocal + "/" + audioPath;
            DirectoryInfo directory = new DirectoryInfo(filePath);
            if (directory.Exists)
            {
                // As with sprites, the list is returned empty and clips are appended as each file
                // finishes loading.
                LoadFromFileManager.instance.GetAudioList(dic_ListAudios, name, filePath);
            }
            else if (dic_ListAudios[name] != null)
            {
                AudioClip[] list_Audios = Resources.LoadAll<AudioClip>(audioPath);
                for (int i = 0; i < list_Audios.Length; i++)
                {
                    dic_ListAudios[name].Add(list_Audios[i]);
                }
            }
        }

        return dic_ListAudios[name];
    }

    public static List<AudioClip> LoadAudioList(string path)
    {
        if (!dic_ListAudios.ContainsKey(path))
        {
            dic_ListAudios.Add(path, new List<AudioClip>());
        }

        if (dic_ListAudios[path].Count == 0)
        {

            // Uses the same bundle-then-Resources order as LoadSpriteList, with no local-file
            // step.
            AudioClip[] list_Audios = AssetBundleLoadManager.LoadAudioListFromAssetBundle(path);
            if (list_Audios == null)
            {
                list_Audios = Resources.LoadAll<AudioClip>(path);
            }
            for (int i = 0; i < list_Audios.Length; i++)
            {
                dic_ListAudios[path].Add(list_Audios[i]);
            }
        }

        return dic_ListAudios[path];
    }

    /// <summary>
    /// 获取动画
    /// </summary>
    /// <param name="name"></param>
    /// <param name="clipName"></param>
    /// <returns></returns>
    public static AnimationClip GetAnimation(string name, string clipName)
    {
        if (!dic_AnimationClip.ContainsKey(name))
        {
            dic_AnimationClip.Add(name, new Dictionary<string, AnimationClip>());
        }
        if (!dic_AnimationClip[name].ContainsKey(clipName))
        {
            string animationClipPath = "AnimationClip/" + name + "/" + clipName;
            if (!dic_AnimationClip[name].ContainsKey(clipName))
            {
                dic_AnimationClip[name].Add(clipName, Resources.Load<AnimationClip>(animationClipPath));
            }
        }

        return dic_AnimationClip[name][clipName];
    }

    /// <summary>
    /// 加载资源包动画
    /// </summary>
    /// <param name="rootDir"></param>
    /// <param name="clipName"></param>
    /// <returns></returns>
    public static AnimationClip LoadAnimationClip(string rootDir, string clipName)
    {
        if (!dic_AnimationClip.ContainsKey(rootDir))
        {
            dic_AnimationClip.Add(rootDir, new Dictionary<string, AnimationClip>());
        }
        if (!dic_AnimationClip[rootDir].ContainsKey(clipName))
        {
            // Only the bundle lookup lowercases the clip name. The Resources fallback and the
            // cache key keep the name as given, so "Walk" and "walk" are cached separately.
            AnimationClip anim = AssetBundleLoadManager.LoadAnimationClipFromAssetBundle(rootDir, clipName.ToLower(), clipName.ToLower());

            if (anim == null)
            {
                string animationClipPath = rootDir + "/" + clipName;
                anim = Resources.Load<AnimationClip>(animationClipPath);
            }

            dic_AnimationClip[rootDir].Add(clipName, anim);
        }

        return dic_AnimationClip[rootDir][clipName];
    }

    public static string LoadJson(string rootDir, string fileName)
    {
        // Nothing is cached here: each call reads the asset again.
        string subPath = rootDir + "/" + fileName;
        string assetPath = PathUtil.getDataPath() + "/" + subPath;

        // A file at PathUtil.getDataPath()/rootDir/fileName is opened as an asset bundle holding a
        // TextAsset named fileName. Otherwise Resources is read at rootDir/fileName.
        if (File.Exists(assetPath))
        {
            AssetBundle bundle = AssetBundle.LoadFromFile(assetPath);
            TextAsset t = bundle.LoadAsset<TextAsset>(fileName);
            // Unload(false) releases the bundle but keeps the loaded TextAsset, so its text can
            // still be read afterwards.
            bundle.Unload(false);

            return t.text;
        }
        else
        {
            TextAsset json = Resources.Load<TextAsset>(subPath);

            return json.text;
        }
    }

    public static void ClearAnimation()
    {
        // LoadSceneManager.LoadScene does not call this one, so scene changes leave animation
        // clips cached.
        dic_AnimationClip = new Dictionary<string, Dictionary<string, AnimationClip>>();
    }
}

using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.IO;
using System.Collections.Generic;

public class LoadFromFileManager : MonoBehaviour {
    /// <summary>
    /// Set in Awake, so it stays null until a LoadFromFileManager has woken; ResourcesManager
    /// reaches the loader only through this field.
    /// </summary>
    public static LoadFromFileManager instance;
    private void Awake()
    {
        instance = this;
        Global.GetSpriteHouzui();
        Global.GetAudioHouzui();
    }

    public void GetSprites(Dictionary<string, Dictionary<string, Sprite>> dic_Sprites, string name, string spriteName, string filePath)
    {
        StartCoroutine(GetSpritesByFile(dic_Sprites,name, spriteName, filePath));
    }
    /// <summary>
    /// Unlike GetAudioByFile, this does not check for an existing entry before starting the
    /// request.
    /// </summary>
    IEnumerator GetSpritesByFile(Dictionary<string, Dictionary<string, Sprite>> dic_Sprites,string name,string spriteName, string filePath)
    {
        string spritePath = "file://" + filePath;

        WWW www = new WWW(spritePath);
        yield return www;

        // Only a finished request with no error string is turned into an asset.
        if (www.error == null && www.isDone)
        {
            Texture2D texture2d = www.texture;
            Sprite sprite = Sprite.Create(texture2d, new Rect(0, 0, texture2d.width, texture2d.height), new Vector2(0.5f, 0.5f));            
            // The inner dictionary for name must already exist, and Add throws if spriteName is
            // already in it. An exception thrown here ends this coroutine.
            dic_Sprites[name].Add(spriteName, sprite);
        }
    }

    public void GetTextures(Dictionary<string, Dictionary<string, Texture>> dic_Textures, string name, string textureName, string filePath)
    {
        StartCoroutine(GetTextureByFile(dic_Textures, name, textureName, filePath));
    }
    IEnumerator GetTextureByFile(Dictionary<string, Dictionary<string, Texture>> dic_Textures, string name, string textureName, string filePath)
    {
        string texturePath = "file://" + filePath;

        WWW www = new WWW(texturePath);
        yield return www;

        if (www.error == null && www.isDone)
        {
            Texture2D texture2d = www.texture;
            www.LoadImageIntoTexture(texture2d);
            dic_Textures[name].Add(textureName, texture2d);
        }
    }

    public void GetAudio(Dictionary<string, Dictionary<string, AudioClip>> dic_Audios, string name, string audioName, string filePath)
    {
        StartCoroutine(GetAudioByFile(dic_Audios, name, audioName, filePath));
    }
    IEnumerator GetAudioByFile(Dictionary<string, Dictionary<string, AudioClip>> dic_Audios, string name, string audioName, string filePath)
    {
        // Skips the request when a clip is already stored under audioName.
        if (!dic_Audios[name].ContainsKey(audioName))
        {
            string audioPath = "file://" + filePath;

            WWW www = new WWW(audioPath);
            yield return www;

            if (www.error == null && www.isDone)
            {
                AudioClip audio = www.GetAudioClip();
                dic_Audios[name].Add(audioName, audio);
            }
        }
    }


    /// <summary>
    /// 获取图片列表
    /// </summary>
    /// <param name="dic_ListSprites"></param>
    /// <param name="name"></param>
    /// <param name="directoryPath"></param>
    public void GetSpriteList(Dictionary<string, List<Sprite>> dic_ListSprites, string name, string directoryPath)
    {
        DirectoryInfo directory = new DirectoryInfo(directoryPath);
        if (directory.Exists)
        {
            // Each entry of Global.listSpriteHouzui becomes the pattern "*" + entry, searched
            // through all subfolders. A file that matches more than one entry is queued once per
            // match.
            for (int i = 0; i < Global.listSpriteHouzui.Count; i++)
            {
                FileInfo[] files = directory.GetFiles("*" + Global.listSpriteHouzui[i], SearchOption.AllDirectories);
                for (int j = 0; j < files.Length; j++)
                {
                    // One coroutine runs per file, so sprites are appended as their requests
                    // finish and the list order need not follow the file order.
                    StartCoroutine(GetSpriteListByFile(dic_ListSprites, name, files[j].FullName));
                }
            }
        }
    }
    IEnumerator GetSpriteListByFile(Dictionary<string, List<Sprite>> dic_ListSprites, string name, string filePath)
    {
        string path = "file://" + filePath;
        WWW www = new WWW(path);
        yield return www;

        if (www.error == null && www.isDone)
        {
            Texture2D texture2d = www.texture;
            Sprite sprite = Sprite.Create(texture2d, new Rect(0, 0, texture2d.width, texture2d.height), new Vector2(0.5f, 0.5f));
            // Appends to the list already stored under name; ResourcesManager.GetSpriteList
            // creates that list before it starts the scan.
            dic_ListSprites[name].Add(sprite);
        }
    }

    public void GetAudioList(Dictionary<string, List<AudioClip>> dic_ListAudios, string name, string directoryPath)
    {
        DirectoryInfo directory = new DirectoryInfo(directoryPath);
        if (directory.Exists)
        {
            // Same recursive scan as for sprites, driven by Global.listAudioHouzui.
            for (int i = 0; i < Global.listAudioHouzui.Count; i++)
            {
                FileInfo[] files = directory.GetFiles("*" + Global.listAudioHouzui[i], SearchOption.AllDirectories);
                for (int j = 0; j < files.Length; j++)
                {
                    StartCoroutine(GetAudioListByFile(dic_ListAudios, name, files[j].FullName));
                }
            }
        }
    }
    IEnumerator GetAudioListByFile(Dictionary<string, List<AudioClip>> dic_ListAudios, string name, string filePath)
    {
        string path = "file://" + filePath;
        WWW www = new WWW(path);
        yield return www;

        if (www.error == null && www.isDone)
        {
            AudioClip audio = www.GetAudioClip();
            dic_ListAudios[name].Add(audio);
        }
    }

}

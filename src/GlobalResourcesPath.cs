/// <summary>
/// Returns relative resource folder paths for each game module as plain strings, without any
/// checks. Story and word paths are built from an index: GetStoryPath(2) gives "story/story2", and
/// GetStoryAudioPath(2, "bg") appends "/audio/bg" to give "story/story2/audio/bg". The string
/// overload of GetStoryAnimationClipPath takes an already built story path instead of an index.
/// Word asset paths are "word/word" + index + "/image/", "/prefab/" or "/audio/" + word. Module
/// paths keep their letter case exactly as written, mixing "Story/Audio" with "storyui/image", so
/// any case-sensitive lookup must match them.
/// </summary>
public class GlobalResourcesPath  {

	public static string GetStoryPath(int storyIndex)
	{
		string path = "story/story" + storyIndex;
		return path;
	}

	public static string GetWordConfigPath(int wordIndex)
	{
		string path = "word/word" + wordIndex;
		return path;
	}

	public static string GetStoryAudioPath(int storyIndex,string dirName)
    {
		string storyPath = GetStoryPath(storyIndex);
		string path = storyPath + "/audio/" + dirName;
		return path;
    }

	public static string GetStoryClickAudioPath(string storyPath)
    {
		string firstStoryClickPath = storyPath + "/audio/storyclickinteraction";
		return firstStoryClickPath;
    }

	public static string GetStoryAnimationClipPath(int storyIndex)
	{
		string storyPath = GetStoryPath(storyIndex);
		string path = storyPath + "/animationclip";
		return path;
	}

	public static string GetStoryAnimationClipPath(string storyPath)
	{
		string AnimationClipPath = storyPath + "/animationclip";
		return AnimationClipPath;
	}


	public static string GetStoryConfigPath(int storyIndex)
	{
		string storyPath = GetStoryPath(storyIndex);
		string path = storyPath + "/config";
		return path;
	}

	public static string GetStoryPrefabPath(int storyIndex)
	{
		string storyPath = GetStoryPath(storyIndex);
		string path = storyPath + "/prefab";
		return path;
	}


	public static string GetStoryViewAudioPath()
    {
		string path = "Story/Audio";
		return path;
    }
	public static string GetStoryViewSpritePath()
	{
        string path = "storyui/image";
		return path;
	}

	public static string GetCygsViewSpritePath()
	{
		string path = "cygsui/image";
		return path;
	}
	public static string GetPoetryViewAudioPath()
    {
		string path = "poetryui/Audio";
		return path;
    }
	public static string GetPoetryViewSpritePath()
	{
		string path = "poetryui/image";
		return path;
	}

	public static string GetShenHuaAudioPath()
    {
		string path = "Shenhua/Audio";
		return path;
    }
	public static string GetShenHuaSpritePath()
	{
		string path = "shenhuaui/Image";
		return path;
	}

	public static string GetShenHuaImagePath()
	{
		string path = "Shenhua/Image";
		return path;
	}

	public static string GetShenHuaPrefabPath()
	{
		string path = "Shenhua/Prefab";
		return path;
	}

	public static string GetMainAudioPath()
    {
		string path = "Main/Audio";
		return path;
    }

	public static string GetMainImagePath()
	{
		string path = "Main/Image";
		return path;
	}

	public static string GetMainPrefabPath()
	{
		string path = "Main/Prefab";
		return path;
	}
	public static string GetTreasureAudioPath(string dirName)
	{
		string path = "Treasure/Audio/"+ dirName;
		return path;
	}

	public static string GetTreasureImagePath(string dirName)
	{
		string path = "Treasure/Image/" + dirName;
		return path;
	}

	public static string GetTreasurePrefabPath(string dirName)
	{
		string path = "Treasure/Prefab/" + dirName;
		return path;
	}

	public static string GetCommonBihuaPrefabPath()
    {
		string path = "Common/Prefab/Bihua";
		return path;
    }

	public static string GetCommonAudioPath(string dirName)
	{
		string path = "Common/Audio/" + dirName;
		return path;
	}

	public static string GetCommonImagePath(string dirName)
	{
		string path = "Common/Image/" + dirName;
		return path;
	}

	public static string GetCommonPrefabPath(string dirName)
	{
		string path = "Common/Prefab/" + dirName;
		return path;
	}

	public static string GetDressAudioPath()
    {
		string path = "Dress/Audio";
		return path;
    }

	public static string GetDressImagePath()
	{
		string path = "Dress/Image";
		return path;
	}
	public static string GetDressPrefabPath()
	{
		string path = "Dress/Prefab";
		return path;
	}

	public static string GetPersonalCenterAudioPath()
    {
		string path = "PersonalCenter/Audio";
		return path;
    }

	public static string GetPersonalCenterImagePath()
	{
		string path = "PersonalCenter/Image";
		return path;
	}


	public static string GetWordSpritetPath(int wordIndex, string word)
	{
		string path = "word/word" + wordIndex + "/image/" + word;
		return path;
	}

	public static string GetWordObjectPath(int wordIndex , string word)
	{
		string path = "word/word" + wordIndex + "/prefab/" + word;
		return path;
	}

	public static string GetWordAudioPath(int wordIndex, string word)
	{
		string path = "word/word" + wordIndex + "/audio/" + word;
		return path;
	}

	public static string GetSpriteMusicPath()
	{
		string path = "musicui/image";
		return path;
	}
}

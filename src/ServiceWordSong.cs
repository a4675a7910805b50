using System.Data;
using Mono.Data.Sqlite;
//词语歌曲
public class ServiceWordSong
{
    public ServiceWordSong()
    {
    }
    /// <summary>
    /// Looks up a song by word id and returns only the first matching row.
    /// </summary>
    public static WordSong GetWordSongByWordID(int id)
    {
        SqliteDataReader sr = SQLiteManager.Instance.ToDatabase("select * from wordsongs where wordid=" + id);
        if (sr != null && sr.Read())
        {
            WordSong words = new WordSong();
            words.id = sr.GetInt32(0);
            words.wordid = sr.GetInt32(1);
            words.content = sr.GetString(2);
            words.pinyin = sr.GetString(3);
            SQLiteManager.Instance.Close();
            return words;
        }
        else
        {
            SQLiteManager.Instance.Close();
            return null;
        }

    }
}

/*
 * Loads one word's wordwrites row into a WordWrite, using only the first match and closing the
 * connection on both paths.
 */
using System.Data;
using Mono.Data.Sqlite;
//词语书写信息
public class ServiceWordWrite
{
    public ServiceWordWrite()
    {
    }
    public static WordWrite GetWordWriteByWordID(int wordid)
    {
        SqliteDataReader sr = SQLiteManager.Instance.ToDatabase("select * from wordwrites where wordid=" + wordid);
        if (sr != null && sr.Read())
        {
            WordWrite words = new WordWrite();
            words.id = sr.GetInt32(0);
            words.wordid = sr.GetInt32(1);
            // Columns 2 through 5 hold auto, write and the two offsets, read in that order as
            // integers.
            words.auto = sr.GetInt32(2);
            words.write = sr.GetInt32(3);
            words.offsetx=sr.GetInt32(4);
            words.offsety=sr.GetInt32(5);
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

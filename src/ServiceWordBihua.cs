/*
 * Reads the wordbihuas table, each row an integer id and a name, through the SQLiteManager
 * singleton, closing the connection after each query whether or not a row was found.
 */
using System.Collections.Generic;
using System.Data;
using Mono.Data.Sqlite;
//笔画数量
public class ServiceWordBihua
{
    public ServiceWordBihua()
    {
    }

    public static WordBihua GetWordBihuaByID(int id)
    {
        // Returns only the first row for the id, or null when none is read.
        SqliteDataReader sr = SQLiteManager.Instance.ToDatabase("select * from wordbihuas where id=" + id);
        if (sr != null && sr.Read())
        {
            WordBihua words = new WordBihua();
            words.id = sr.GetInt32(0);
            words.name = sr.GetString(1);
            SQLiteManager.Instance.Close();
            return words;
        }
        else
        {
            SQLiteManager.Instance.Close();
            return null;
        }

    }

    //获取笔画数量集合
    public static List<WordBihua> GetWordBihua()
    {
        SqliteDataReader sr = SQLiteManager.Instance.ToDatabase("select * from wordbihuas");
        // Null rather than an empty list when the table has no rows, so callers must check for
        // null.
        if (sr != null && sr.Read())
        {
            List<WordBihua> wordbihualist = new List<WordBihua>();
            do
            {
                WordBihua words = new WordBihua();
                words.id = sr.GetInt32(0);
                words.name = sr.GetString(1);
                wordbihualist.Add(words);
            } while (sr.Read());
            SQLiteManager.Instance.Close();
            return wordbihualist;
        }
        else
        {
            SQLiteManager.Instance.Close();
            return null;
        }
    }
}

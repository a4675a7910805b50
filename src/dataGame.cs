/*
 * Fetches one word from sz_word by its sort value, with the same query and column mapping as
 * DataAnimal.GetWordList.
 */
using System;
using Mono.Data.Sqlite;
using UnityEngine;

public class DataGame
{
    public DataGame()
    {
    }

    public static SzWord GetWordList(int index)
    {
        try
        {
            string strSQL = "select id,sort,word,pinyin,bihua_id,props_id from sz_word where sort = " + index + ";";
            SqliteDataReader sqlReader = SQLiteManager.Instance.ToDatabase(strSQL);
            // No reader or no matching row gives null; Close runs before every return inside the
            // try block.
            if (sqlReader == null || !sqlReader.Read())
            {
                SQLiteManager.Instance.Close();
                return null;
            }
            SzWord model = new SzWord();
            // Columns are read by position in the select's order: id, sort, word, pinyin,
            // bihua_id, props_id.
            model.Id = sqlReader.GetInt32(0);
            model.Sort = sqlReader.GetInt32(1);
            model.Word = sqlReader.GetString(2);
            model.Pinyin = sqlReader.GetString(3);
            model.BihuaId = sqlReader.GetInt32(4);
            model.PropsId = sqlReader.GetInt32(5);
            SQLiteManager.Instance.Close();
            return model;
        }
        catch (Exception ex)
        {
            // Any database or cast error is logged, and null is returned.
            LogManager.ExceptionBugLog("操作数据库异常", ex);
        }
        return null;
    }
}

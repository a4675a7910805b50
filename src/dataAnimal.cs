/*
 * Looks up one word in sz_word by its sort position and maps the six selected columns onto an
 * SzWord.
 */
using System;
using Mono.Data.Sqlite;
using UnityEngine;

public class DataAnimal
{
    public static SzWord GetWordList(int index)
    {
        try
        {
            string strSQL = "select id,sort,word,pinyin,bihua_id,props_id from sz_word where sort = " + index + ";";
            SqliteDataReader sqlReader = SQLiteManager.Instance.ToDatabase(strSQL);
            // Returns null both when there is no reader and when no row matches; the connection is
            // closed on either path.
            if (sqlReader == null || !sqlReader.Read())
            {
                SQLiteManager.Instance.Close();
                return null;
            }
            SzWord model = new SzWord();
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
            // Any error while reading or mapping is logged and gives null, the same result callers
            // get for a missing row.
            LogManager.ExceptionBugLog("操作数据库异常", ex);
        }
        return null;
    }
}

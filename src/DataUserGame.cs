/*
 * Fetches one entry from sz_word by its sort value and maps its id, word, pinyin and two linked
 * ids into an SzWord. It returns null when no row matches or the query throws.
 */
using System;
using Mono.Data.Sqlite;
using UnityEngine;

public class DataUserGame {

    public DataUserGame() { }

    /// <summary>
    /// 获取汉字章章节
    /// </summary>
    public static SzWord GetWordList(int index)
    {
        try
        {
			string sql = "select id,sort,word,pinyin,bihua_id,props_id from sz_word where sort = "+index+";";;
            SqliteDataReader reader = SQLiteManager.Instance.ToDatabase(sql);
            if (reader == null || !reader.Read())
            {
                SQLiteManager.Instance.Close();
                return null;
            }

			// Only the first row is mapped, so if several rows share a sort value, only the first
			// one returned is used.
			SzWord item = new SzWord();
			item.Id = reader.GetInt32(0);
			item.Sort = reader.GetInt32(1);
			item.Word = reader.GetString(2);
			item.Pinyin = reader.GetString(3);
			item.BihuaId = reader.GetInt32(4);
			item.PropsId = reader.GetInt32(5);

            SQLiteManager.Instance.Close();

            return item;

        }
        catch (Exception e)
        {
            // The exception is logged and the method returns null, the same result as a missing
            // row.
            LogManager.ExceptionBugLog("操作数据库异常", e, false);
        }
        return null;
    }

}

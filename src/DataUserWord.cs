/*
 * Reads and writes the learner's word records in SQLite through the shared SQLiteManager
 * singleton. It counts rows of sz_user_word, fetches a page of them by word id, inserts one, and
 * looks up a single sz_word row by its sort value. Each method builds its SQL by string
 * concatenation, runs it with ToDatabase, copies columns out by position, and calls Close before
 * returning. Database exceptions are caught and logged, and the method then falls back to 0, null
 * or false.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Mono.Data.Sqlite;
using UnityEngine;

public class DataUserWord
{
    public static int GetReviewWordCount()
    {
        try
        {
            // count(id) yields one row even on an empty table, so Read normally succeeds and an
            // empty table gives 0.
            string queryString = "select count(id) as num from sz_user_word;";
            Mono.Data.Sqlite.SqliteDataReader sqlReader = SQLiteManager.Instance.ToDatabase(queryString);

            if (sqlReader == null || !sqlReader.Read())
            {
                SQLiteManager.Instance.Close();
                return 0;
            }

            int num = sqlReader.GetInt32(0);
            SQLiteManager.Instance.Close();
            return num;
        }
        catch (Exception msg)
        {
            LogManager.ExceptionBugLog("操作数据库异常", msg);
        }
        return 0;
    }


    /// <summary>
    ///  获取需要复习的汉字列表
    /// </summary>
    /// <returns></returns>
    public static List<SzUserWord> GetReviewWordList(int pageIndex)
    {
        try
        {
            // Pages cover a half-open range of word ids: with Global.StageWord at 10, page 1
            // selects word_id 1 to 10 and page 2 selects 11 to 20.
            int pageNum = Global.StageWord;
            int minValue = (pageIndex - 1) * pageNum;
            int maxValue = pageIndex * pageNum;
            string queryString = "select id,user_id,word_id,review_time,create_at from sz_user_word where word_id >" + minValue + " and word_id <=" + maxValue + ";";
            Mono.Data.Sqlite.SqliteDataReader sqlReader = SQLiteManager.Instance.ToDatabase(queryString);

            // No matching rows gives null, not an empty list, so callers must test for null.
            if (sqlReader == null || !sqlReader.Read())
            {
                SQLiteManager.Instance.Close();
                return null;
            }

            List<SzUserWord> userWordList = new List<SzUserWord>();
            do
            {
                SzUserWord userWord = new SzUserWord();
                // Columns are read by position and must stay in the order of the select list
                // above.
                userWord.Id = sqlReader.GetInt32(0);
                userWord.UserId = sqlReader.GetInt64(1);
                userWord.WordId = sqlReader.GetInt32(2);
                userWord.ReviewTime = sqlReader.GetInt32(3);
                userWord.CreateAt = sqlReader.GetInt32(4);
                userWordList.Add(userWord);
            }
            while (sqlReader.Read());

            SQLiteManager.Instance.Close();
            return userWordList;
        }
        catch (Exception msg)
        {
            LogManager.ExceptionBugLog("操作数据库异常", msg);
        }

        return null;
    }

    /// <summary>
    /// 添加需要复习记录
    /// </summary>
    /// <param name="userWord"></param>
    /// <returns></returns>
    public static bool AddReviewWordRecord(SzUserWord userWord)
    {
        try
        {
            // Values are concatenated as numbers; true only means ToDatabase returned without
            // throwing, not that an inserted row was checked.
            string sqlString = "insert into sz_user_word(user_id,word_id,create_at,review_time) values(" + userWord.UserId + "," + userWord.WordId + "," + userWord.CreateAt + "," + userWord.ReviewTime + ");";
            SQLiteManager.Instance.ToDatabase(sqlString);
            SQLiteManager.Instance.Close();
            return true;
        }
        catch (Exception msg)
        {
            LogManager.ExceptionBugLog("操作数据库异常", msg);
        }


        return false;
    }

    public static SzWord GetWordList(int index)
    {
        try
        {
            // Looks up a single word by its sort value; only the first matching row is read.
            string getString = "select id,sort,word,pinyin,bihua_id,props_id from sz_word where sort = " + index + ";";
            Mono.Data.Sqlite.SqliteDataReader sqlReader = SQLiteManager.Instance.ToDatabase(getString);
            if (sqlReader == null || !sqlReader.Read())
            {
                SQLiteManager.Instance.Close();
                return null;
            }

            SzWord szWord = new SzWord();
            szWord.Id = sqlReader.GetInt32(0);
            szWord.Sort = sqlReader.GetInt32(1);
            szWord.Word = sqlReader.GetString(2);
            szWord.Pinyin = sqlReader.GetString(3);
            szWord.BihuaId = sqlReader.GetInt32(4);
            szWord.PropsId = sqlReader.GetInt32(5);

            SQLiteManager.Instance.Close();
            return szWord;
        }
        catch (Exception msg)
        {
            LogManager.ExceptionBugLog("操作数据库异常", msg);
        }
        return null;
    }
}

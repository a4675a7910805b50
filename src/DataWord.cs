/*
 * Loads SzWord rows from the sz_word table through SQLiteManager, either one word by its sort
 * value or a slice of words ordered by id using SQLite's limit offset,count form. The slice
 * methods differ only in how they compute the offset and count. One uses a stage page and the
 * learner's progress, one a fixed block of four words before the current one, and one a
 * caller-supplied page size. Each method fills SzWord objects from the same six columns in the
 * same order, closes the manager before returning, and returns null on no rows or on a logged
 * exception.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Mono.Data.Sqlite;
using UnityEngine;

public class DataWord
{

    public static SzWord GetOneNewWord()
    {
        try
        {
            // The stored index counts words already learned, so the next new word is the one whose
            // sort is one higher: an index of 5 fetches sort 6.
            int index = DataUserInfo.GetLearnWordIndex();
            string getString = "select id,sort,word,pinyin,bihua_id,props_id from sz_word where sort = " + (index + 1) + ";";
            Mono.Data.Sqlite.SqliteDataReader sqlReader = SQLiteManager.Instance.ToDatabase(getString);

            if (sqlReader == null || !sqlReader.Read())
            {
                SQLiteManager.Instance.Close();
                return null;
            }

            SzWord szWord = new SzWord();
            // Column positions follow the select list id,sort,word,pinyin,bihua_id,props_id, as in
            // every query of this class.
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

    public static SzWord GetWordByIndex(int index)
    {
        try
        {
            // Unlike GetOneNewWord, the caller's index is matched against sort as given, with no
            // offset.
            string getWordString = "select id,sort,word,pinyin,bihua_id,props_id from sz_word where sort = " + index + ";";
            Mono.Data.Sqlite.SqliteDataReader sqlReader = SQLiteManager.Instance.ToDatabase(getWordString);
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

    /// <summary>
    /// 获取学习汉字列表
    /// </summary>
    /// <param name="pageIndex"></param>
    /// <returns></returns>
    public static List<SzWord> GetLearnWordList(int pageIndex, int wordIndex)
    {
        try
        {
            // The offset is the first word of the stage page and the count runs up to wordIndex:
            // with Global.StageWord at 10, page 2 and wordIndex 14 give limit 10,4, the 11th to
            // 14th words by id.
            int pageNum = Global.StageWord; ;
            int index = (pageIndex - 1) * pageNum;
            // A wordIndex equal to the page start gives a count of 0, so no rows come back and the
            // method returns null.
            int num = wordIndex - index;
            string getString = "select id,sort,word,pinyin,bihua_id,props_id from sz_word order by id asc limit " + index + "," + num + ";";

            Mono.Data.Sqlite.SqliteDataReader sqlReader = SQLiteManager.Instance.ToDatabase(getString);
            if (sqlReader == null || !sqlReader.Read())
            {
                SQLiteManager.Instance.Close();
                return null;
            }
            List<SzWord> wordList = new List<SzWord>();

            do
            {
                SzWord szWord = new SzWord();
                szWord.Id = sqlReader.GetInt32(0);
                szWord.Sort = sqlReader.GetInt32(1);
                szWord.Word = sqlReader.GetString(2);
                szWord.Pinyin = sqlReader.GetString(3);
                szWord.BihuaId = sqlReader.GetInt32(4);
                szWord.PropsId = sqlReader.GetInt32(5);
                wordList.Add(szWord);
            }
            while (sqlReader.Read());

            SQLiteManager.Instance.Close();
            return wordList;
        }
        catch (Exception msg)
        {
            LogManager.ExceptionBugLog("操作数据库异常", msg);
        }
        return null;
    }

    /// <summary>
    ///  获取游戏复习汉字列表
    /// </summary>
    /// <returns></returns>
    public static List<SzWord> GetGameReviewWordList()
    {
        try
        {
            int wordIndex = DataUserInfo.GetLearnWordIndex();
            // Review works in fixed blocks of four words, not in pages of Global.StageWord.
            int pageNum = 4;            
            int pageIndex = wordIndex / pageNum;
            // Stepping back one block selects the last complete block before the current one. A
            // wordIndex of 10 gives block 2, stepped back to 1, so offset 4 and words 5 to 8. Any
            // wordIndex below 8 ends at block 0 and offset 0.
            if (pageIndex >= 1)
            {
                pageIndex = pageIndex - 1;
            }
            int index = pageIndex * pageNum;
            string getString = "select id,sort,word,pinyin,bihua_id,props_id from sz_word order by id asc limit " + index + "," + pageNum + ";";
            Mono.Data.Sqlite.SqliteDataReader sqlReader = SQLiteManager.Instance.ToDatabase(getString);
            if (sqlReader == null || !sqlReader.Read())
            {
                SQLiteManager.Instance.Close();
                return null;
            }
            List<SzWord> wordList = new List<SzWord>();

            do
            {
                SzWord szWord = new SzWord();
                szWord.Id = sqlReader.GetInt32(0);
                szWord.Sort = sqlReader.GetInt32(1);
                szWord.Word = sqlReader.GetString(2);
                szWord.Pinyin = sqlReader.GetString(3);
                szWord.BihuaId = sqlReader.GetInt32(4);
                szWord.PropsId = sqlReader.GetInt32(5);
                wordList.Add(szWord);
            }
            while (sqlReader.Read());

            SQLiteManager.Instance.Close();
            return wordList;
        }
        catch (Exception msg)
        {
            LogManager.ExceptionBugLog("操作数据库异常", msg);
        }
        return null;
    }

    /// <summary>
    /// 获取古代汉字列表
    /// </summary>
    /// <param name="pageIndex"></param>
    /// <returns></returns>
    public static List<SzWord> GetWordList(int pageIndex, int pageNum = 100)
    {
        try
        {
            // pageIndex is 1-based: page 1 with the default size of 100 gives limit 0,100, and
            // page 3 gives limit 200,100.
            int minValue = (pageIndex - 1) * pageNum;
            string getString = "select id,sort,word,pinyin,bihua_id,props_id from sz_word order by id asc limit " + minValue + "," + pageNum + ";";
            Mono.Data.Sqlite.SqliteDataReader sqlReader = SQLiteManager.Instance.ToDatabase(getString);
            // A page past the end of the table returns null rather than an empty list.
            if (sqlReader == null || !sqlReader.Read())
            {
                SQLiteManager.Instance.Close();
                return null;
            }
            List<SzWord> wordList = new List<SzWord>();

            do
            {
                SzWord szWord = new SzWord();
                szWord.Id = sqlReader.GetInt32(0);
                szWord.Sort = sqlReader.GetInt32(1);
                szWord.Word = sqlReader.GetString(2);
                szWord.Pinyin = sqlReader.GetString(3);
                szWord.BihuaId = sqlReader.GetInt32(4);
                szWord.PropsId = sqlReader.GetInt32(5);
                wordList.Add(szWord);
            }
            while (sqlReader.Read());

            SQLiteManager.Instance.Close();
            return wordList;
        }
        catch (Exception msg)
        {
            LogManager.ExceptionBugLog("操作数据库异常", msg);
        }
        return null;
    }
}

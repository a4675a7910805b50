/*
 * Reads and updates the words table through the SQLiteManager singleton, mapping each row into a
 * Word by column position 0 through 9. Each query is concatenated into a string and passed to
 * ToDatabase; when a row is read, Close is called before returning. Progress lives in two text
 * columns: an empty learntime or reviewtime means not yet learned or reviewed, and the Modify and
 * Set methods write the current time there. The sort column orders the curriculum, so most lookups
 * pick a sort value or range. Lookups return null, and counts -1, when no row is read.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Mono.Data.Sqlite;
public class ServiceWord
{
    public ServiceWord()
    {
    }
    //获取最新学习的字词
    public static Word GetLastWord()
    {
        // Picks the lowest-sort word whose learntime is still empty, that is the next word to
        // learn; null once every word has a learn time.
        SqliteDataReader sr = SQLiteManager.Instance.ToDatabase("select * from words where learntime='' order by sort limit 0,1");
        if (sr != null && sr.Read())
        {
            Word words = new Word();
            // Column ordinals follow the words table layout, and the same mapping is repeated in
            // every reader below; reordering the table's columns would map fields wrongly or fail
            // on a type mismatch.
            words.id = sr.GetInt32(0);
            words.word = sr.GetString(1);
            words.pinyin = sr.GetString(2);
            words.bihuaid = sr.GetInt32(3);
            words.learntime = sr.GetString(4);
            words.reviewtime = sr.GetString(5);
            words.rewarditemid = sr.GetInt32(6);
            words.packageid = sr.GetInt32(7);
            words.iscanuse = sr.GetBoolean(8);
            words.sort = sr.GetInt32(9);
            SQLiteManager.Instance.Close();
            return words;
        }
        else
        {
            return null;
        }
    }

    //根据词语排序获取词语
    public static Word GetWordBySort(int sort)
    {
        // Only the first row is used if several words share the same sort.
        SqliteDataReader sr = SQLiteManager.Instance.ToDatabase("select * from words where sort=" + sort);
        if (sr != null && sr.Read())
        {
            Word words = new Word();
            words.id = sr.GetInt32(0);
            words.word = sr.GetString(1);
            words.pinyin = sr.GetString(2);
            words.bihuaid = sr.GetInt32(3);
            words.learntime = sr.GetString(4);
            words.reviewtime = sr.GetString(5);
            words.rewarditemid = sr.GetInt32(6);
            words.packageid = sr.GetInt32(7);
            words.iscanuse = sr.GetBoolean(8);
            words.sort = sr.GetInt32(9);
            SQLiteManager.Instance.Close();
            return words;
        }
        else
        {
            return null;
        }

    }

    //根据ID获取词语
    public static Word GetWordByID(int id)
    {
        // Same row mapping as GetWordBySort, but keyed on the id column.
        SqliteDataReader sr = SQLiteManager.Instance.ToDatabase("select * from words where id=" + id);
        if (sr != null && sr.Read())
        {
            Word words = new Word();
            words.id = sr.GetInt32(0);
            words.word = sr.GetString(1);
            words.pinyin = sr.GetString(2);
            words.bihuaid = sr.GetInt32(3);
            words.learntime = sr.GetString(4);
            words.reviewtime = sr.GetString(5);
            words.rewarditemid = sr.GetInt32(6);
            words.packageid = sr.GetInt32(7);
            words.iscanuse = sr.GetBoolean(8);
            words.sort = sr.GetInt32(9);
            SQLiteManager.Instance.Close();
            return words;
        }
        else
        {
            return null;
        }

    }

    //根据当前可学习的词语的sort 随机获取已学会的词语
    public static Word GetRandomWordBySortRange(int minSort, int maxSort)
    {
        // Both bounds are inclusive, so minSort=5 and maxSort=8 picks one row from sort 5, 6, 7 or 8.
        SqliteDataReader sr = SQLiteManager.Instance.ToDatabase("select * from words where sort>=" + minSort + " and sort <=" + maxSort + " ORDER BY RANDOM() limit 1");
        // ORDER BY RANDOM() with limit 1 picks one row at random; the query does not filter on
        // learntime, so unlearned words in the range can also be returned.
        if (sr != null && sr.Read())
        {
            Word words = new Word();
            words.id = sr.GetInt32(0);
            words.word = sr.GetString(1);
            words.pinyin = sr.GetString(2);
            words.bihuaid = sr.GetInt32(3);
            words.learntime = sr.GetString(4);
            words.reviewtime = sr.GetString(5);
            words.rewarditemid = sr.GetInt32(6);
            words.packageid = sr.GetInt32(7);
            words.iscanuse = sr.GetBoolean(8);
            words.sort = sr.GetInt32(9);
            SQLiteManager.Instance.Close();
            return words;
        }
        else
        {
            return null;
        }

    }

    //获取任务学习的字词数量
    public static int GetLearnWordCount()
    {
        // An aggregate count always yields one row, so -1 only appears when ToDatabase gives no
        // reader; with no learned words this returns 0.
        SqliteDataReader sr = SQLiteManager.Instance.ToDatabase("select count(id)as learncount from words where learntime!=''");
        if (sr != null && sr.Read())
        {
            int learncount = sr.GetInt32(0);
            SQLiteManager.Instance.Close();
            return learncount;
        }
        else
        {
            return -1;
        }

    }

    //获取指定任务学习的字词数量
    public static int GetStageLearnWordCount(int minSort, int maxSort)
    {
        // Same count limited to sort minSort through maxSort, both inclusive.
        SqliteDataReader sr = SQLiteManager.Instance.ToDatabase("select count(id)as learncount from words where learntime!='' and sort>=" + minSort + " and sort<=" + maxSort + "");
        // Counting learned words among sorts 5 through 8 gives 2 when only sorts 5 and 6 have a
        // learntime.
        if (sr != null && sr.Read())
        {
            int learncount = sr.GetInt32(0);
            SQLiteManager.Instance.Close();
            return learncount;
        }
        else
        {
            return -1;
        }
    }

    //根据当前学习进度来获得已学会的词语集合
    public static List<Word> GetWordsByLearnCount(int LearnCount)
    {
        // Includes every row with sort up to LearnCount regardless of learntime, so LearnCount 3
        // returns the words with sort 3 or less, learned or not.
        SqliteDataReader sr = SQLiteManager.Instance.ToDatabase("select * from words where sort<=" + LearnCount);
        if (sr != null && sr.Read())
        {
            // An empty result returns null, not an empty list, so callers must check for null.
            List<Word> wordlist = new List<Word>();
            do
            {
                Word words = new Word();
                words.id = sr.GetInt32(0);
                words.word = sr.GetString(1);
                words.pinyin = sr.GetString(2);
                words.bihuaid = sr.GetInt32(3);
                words.learntime = sr.GetString(4);
                words.reviewtime = sr.GetString(5);
                words.rewarditemid = sr.GetInt32(6);
                words.packageid = sr.GetInt32(7);
                words.iscanuse = sr.GetBoolean(8);
                words.sort = sr.GetInt32(9);
                wordlist.Add(words);
            } while (sr.Read());
            SQLiteManager.Instance.Close();
            return wordlist;
        }
        else
        {
            return null;
        }
    }

    //根据指定的学习进度来获得已学会的词语集合
    public static List<Word> GetWordsByLearnCount(int LearnStart, int LearnCount)
    {
        // The lower bound is exclusive and the upper inclusive, so (4, 8) returns sorts 5 through
        // 8; this differs from the inclusive range used by GetStageLearnWordCount.
        SqliteDataReader sr = SQLiteManager.Instance.ToDatabase("select * from words where sort<=" + LearnCount + " and sort>" + LearnStart);
        if (sr != null && sr.Read())
        {
            // Rows are added in the order SQLite returns them, since neither range query here
            // sorts.
            List<Word> wordlist = new List<Word>();
            do
            {
                Word words = new Word();
                words.id = sr.GetInt32(0);
                words.word = sr.GetString(1);
                words.pinyin = sr.GetString(2);
                words.bihuaid = sr.GetInt32(3);
                words.learntime = sr.GetString(4);
                words.reviewtime = sr.GetString(5);
                words.rewarditemid = sr.GetInt32(6);
                words.packageid = sr.GetInt32(7);
                words.iscanuse = sr.GetBoolean(8);
                words.sort = sr.GetInt32(9);
                wordlist.Add(words);
            } while (sr.Read());
            SQLiteManager.Instance.Close();
            return wordlist;
        }
        else
        {
            return null;
        }
    }

    //获取复习字词数量
    public static int GetReviewWordCount()
    {
        // Same single-row count as GetLearnWordCount, over non-empty reviewtime.
        SqliteDataReader sr = SQLiteManager.Instance.ToDatabase("select count(id)as reviewcount from words where reviewtime!=''");
        if (sr != null && sr.Read())
        {
            int reviewcount = sr.GetInt32(0);
            SQLiteManager.Instance.Close();
            return reviewcount;
        }
        else
        {
            return -1;
        }
    }
    
    //清空字词学习,复习记录
    public static void ClearLearnRecord(int learnIndex)
    {
        // Failures are logged through LogManager and swallowed, so callers get no signal that the
        // reset did not happen.
        try
        {
            // Resets every word, not only a range, which makes GetLastWord return the lowest sort
            // again.
            string sql = "update words set learntime='',reviewtime='';";
            SQLiteManager.Instance.ToDatabase(sql);
            UnityEngine.Debug.Log("清除字词学习记录" + sql);
            SQLiteManager.Instance.Close();
        }
        catch (Exception e)
        {
            LogManager.ExceptionBugLog("操作数据库异常", e, false);
        }
    }

    //重新登录的时候重新设置登录记录
    public static void SetLearnRecord(int learnIndex)
    {
        try
        {
            // Stamps the current local time on every word with sort up to learnIndex, overwriting
            // earlier times; learnIndex 6 marks sorts up to 6 as learned, so GetLastWord then
            // returns the lowest sort above 6.
            string sql = "update words set learntime='" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "' where sort <= " + learnIndex;
            SQLiteManager.Instance.ToDatabase(sql);
            UnityEngine.Debug.Log("用户重新登录后重新写入字词学习记录");
            SQLiteManager.Instance.Close();
        }
        catch (Exception e)
        {
            LogManager.ExceptionBugLog("操作数据库异常", e, false);
        }
    }
    //修改词语学习时间
    public static void ModifyWordLearntime(int wordid)
    {
        // Uses the same timestamp format as the other writes; any non-empty value counts as
        // learned for the queries above.
        string sql = "update words set learntime='" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "' where id=" + wordid;
        SQLiteManager.Instance.ToDatabase(sql);
        SQLiteManager.Instance.Close();
    }

    //根据任务包索引获取任务包中的词语集合
    public static List<Word> GetWordsByPackageid(int packageid)
    {
        // Computes the package's sort range from Global.StageWord instead of reading the packageid
        // column; with StageWord 4, packageid 3 covers sorts 9 through 12.
        SqliteDataReader sr = SQLiteManager.Instance.ToDatabase("select * from words where sort>=" + ((packageid - 1) * Global.StageWord + 1) + " and sort<=" + (packageid * Global.StageWord) + " order by sort asc");
        if (sr != null && sr.Read())
        {
            List<Word> wordlist = new List<Word>();
            do
            {
                Word words = new Word();
                words.id = sr.GetInt32(0);
                words.word = sr.GetString(1);
                words.pinyin = sr.GetString(2);
                words.bihuaid = sr.GetInt32(3);
                words.learntime = sr.GetString(4);
                words.reviewtime = sr.GetString(5);
                words.rewarditemid = sr.GetInt32(6);
                words.packageid = sr.GetInt32(7);
                words.iscanuse = sr.GetBoolean(8);
                words.sort = sr.GetInt32(9);
                wordlist.Add(words);
            } while (sr.Read());
            SQLiteManager.Instance.Close();
            return wordlist;
        }
        else
        {
            return null;
        }

    }

    //修改词语复习时间
    public static void ModifyWordReviewtime(int wordid)
    {
        // Overwrites any earlier review time for that id; GetReviewWordCount then counts the word.
        SQLiteManager.Instance.ToDatabase("update words set reviewtime='" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "' where id=" + wordid);
        SQLiteManager.Instance.Close();
    }

    /// <summary>
    /// 处理石碑层复习的词语
    /// </summary>
    /// <returns></returns>
    public static List<Word> GetStoneReviewWord()
    {
        // A nowLearnCount of -1 is treated as 0, so the first group of four is used.
        int kind = Global.nowLearnCount == -1 ? 0 : Global.nowLearnCount;
        // Groups are four consecutive sorts: nowLearnCount 2 gives sorts 9, 10, 11 and 12. With no
        // ORDER BY, the list order is whatever SQLite returns.
        SqliteDataReader sr = SQLiteManager.Instance.ToDatabase("select * from words where sort in(" + (kind * 4 + 1) + "," + (kind * 4 + 2) + "," + (kind * 4 + 3) + "," + (kind * 4 + 4) + ") ");
        if (sr != null && sr.Read())
        {
            List<Word> wordlist = new List<Word>();
            do
            {
                Word words = new Word();
                words.id = sr.GetInt32(0);
                words.word = sr.GetString(1);
                words.pinyin = sr.GetString(2);
                words.bihuaid = sr.GetInt32(3);
                words.learntime = sr.GetString(4);
                words.reviewtime = sr.GetString(5);
                words.rewarditemid = sr.GetInt32(6);
                words.packageid = sr.GetInt32(7);
                words.iscanuse = sr.GetBoolean(8);
                words.sort = sr.GetInt32(9);
                wordlist.Add(words);
            } while (sr.Read());
            SQLiteManager.Instance.Close();
            return wordlist;
        }
        else
        {
            return null;
        }
    }
}

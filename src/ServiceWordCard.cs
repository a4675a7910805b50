/*
 * Loads rows from the wordcards table, mapping columns 0 to 4 into WordCard objects, either all
 * cards for one word or a single card by its id.
 */
using System.Data;
using Mono.Data.Sqlite;
//词语卡片
public class ServiceWordCard
{
    public ServiceWordCard()
    {
    }

    //根据词语Id获取词语的卡片集合
    public static WordCard[] GetWordCardsByWordID(int wordid)
    {
        // No ORDER BY, so card order in the array is whatever SQLite returns.
        SqliteDataReader sr = SQLiteManager.Instance.ToDatabase("select * from wordcards where wordid=" + wordid);
        if (sr != null && sr.Read())
        {
            // Cards fill a fixed four-slot array in row order; with fewer than four rows the
            // trailing slots stay null, so callers must null-check each element.
            WordCard[] wordCards = new WordCard[4];
            int i = 0;
            do
            {
                WordCard words = new WordCard();
                words.id = sr.GetInt32(0);
                words.wordid = sr.GetInt32(1);
                words.content = sr.GetString(2);
                words.pinyin = sr.GetString(3);
                words.useoldimage = sr.GetString(4);
                wordCards[i++] = words;
            } while (sr.Read());
            SQLiteManager.Instance.Close();
            return wordCards;
        }
        else
        {
            SQLiteManager.Instance.Close();
            return null;
        }
    }

    // 根据卡片Id 获取卡片信息
    public static WordCard GetWordCardsByCardID(int cardid)
    {
        // Returns the first row for the card id, or null when none is read.
        SqliteDataReader sr = SQLiteManager.Instance.ToDatabase("select * from wordcards where id=" + cardid);
        if (sr != null && sr.Read())
        {
            WordCard card = new WordCard();
            card.id = sr.GetInt32(0);
            card.wordid = sr.GetInt32(1);
            card.content = sr.GetString(2);
            card.pinyin = sr.GetString(3);
            card.useoldimage = sr.GetString(4);
            SQLiteManager.Instance.Close();
            return card;
        }
        else
        {
            return null;
        }
    }
}

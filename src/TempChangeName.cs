/*
 * Rebuilds words2 rows under the ids listed in WordTemp, matching each WordTemp entry to a Words
 * row by its word text. It also copies the matched word's jg.png image and its .meta file into a
 * folder named for the new id. Start runs once: GetAllTempWord and GetAllWord fill listTempWords
 * and dicWords. Each temp entry then gets either a placeholder row from InsertNull or a copy of
 * the matched row from InsertWord. The card, song and write loaders and inserters follow the same
 * pattern for other tables: read rows into a dictionary, build SQL as strings, and run it through
 * the shared SQLiteManager singleton.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class TempChangeName : MonoBehaviour {
    /// <summary>
    /// Public fields are serialized, so values set in the Inspector replace these initial paths.
    /// </summary>
    public string oldFilePath = "C:\\Users\\devuser\\Desktop\\Assets\\";
    public string newFilePath = "C:\\Users\\devuser\\Desktop\\NewFile\\";
    public bool isChangeFile = false;
    /// <summary>
    /// Keyed by wordid; GetAllWordWrite throws on a duplicate wordid, so there is one write row per
    /// word.
    /// </summary>
    Dictionary<int, WordWrite> dicWordWrites;
    Dictionary<int, WordSong> dicWordSongs;
    Dictionary<int, List<WordCard>> dicWordCards;
    /// <summary>
    /// Keyed by word text rather than id, which lets WordTemp entries be matched by their text.
    /// </summary>
    Dictionary<string, Word> dicWords;
    Dictionary<int, List<WordCard>> dicWordCards2;

    List<TempWord> listTempWords;

    void Start() {
        GetAllTempWord();
        GetAllWord();

        for (int i = 0; i < listTempWords.Count; i++) {
            // A WordTemp text with no Words row gets a placeholder row and no file copy.
            if (!dicWords.ContainsKey(listTempWords[i].word)) {
                InsertNull(listTempWords[i]);
            }
            else {
                // Both branches insert the same way, so a differing id still copies the old row's
                // data under the WordTemp id.
                if (dicWords[listTempWords[i].word].id == listTempWords[i].id) {
                    InsertWord(listTempWords[i], dicWords[listTempWords[i].word]);
                }
                else {
                    InsertWord(listTempWords[i], dicWords[listTempWords[i].word]);
                }

                var word = dicWords[listTempWords[i].word];

                // The source folder uses the matched Words id and the target folder uses the
                // WordTemp id; with ids 12 and 34, ...\Word12\Image\WordJiaguwen\12jg.png is
                // copied to ...\Word34\Image\WordJiaguwen\34jg.png.
                string oldpath = "Resources\\Word\\WordPackage1\\Word" + word.id + "\\Image\\";
                string newpath = "Resources\\Word\\WordPackage1\\Word" + listTempWords[i].id + "\\Image\\";

                string childPath = "WordJiaguwen\\";
                string temp3 = "jg.png";
                FileInfo info = new FileInfo(oldFilePath + oldpath + childPath + word.id + temp3); //读取源文件  

                // The target folder is created first because FileInfo.CopyTo throws
                // DirectoryNotFoundException when it is missing; the true argument overwrites an
                // existing file.
                CopyFile(newFilePath + newpath,childPath);
                info.CopyTo(newFilePath + newpath + childPath + listTempWords[i].id + temp3, true);
                // The matching .meta file goes through the same steps and is renamed to the new
                // id.
                temp3 = "jg.png.meta";
                info = new FileInfo(oldFilePath + oldpath + childPath + word.id + temp3); //读取源文件  
                CopyFile(newFilePath + newpath, childPath);
                info.CopyTo(newFilePath + newpath + childPath + listTempWords[i].id + temp3, true);
            }
        }
    }

    /// <summary>
    /// Only makes sure currentPathNew + child exists as a directory; it copies nothing.
    /// </summary>
    void CopyFile(string currentPathNew,string child)
    {
        if (!Directory.Exists(currentPathNew + child))
        {
            Directory.CreateDirectory(currentPathNew + child);
        }
    }

    /// <summary>
    /// Doubles single quotes so a value can sit inside an SQL string literal: it's becomes it''s. A
    /// null stays null, and concatenating null yields an empty string, so it is written as ''.
    /// </summary>
    static string Escape(string value) {
        return value == null ? null : value.Replace("'", "''");
    }

    void InsertNull(TempWord temp) {
        // Values go in column order without a column list, matching InsertWord: the temp id and
        // text, empty pinyin, bihuaid 1, empty learntime and reviewtime, rewarditemid -1,
        // packageid 1 and iscanuse 0.
        string sql = "insert into words2 values(" + temp.id + ",'" + Escape(temp.word) + "'" + ",''" + "," + 1 + ",''" + "," + "''" + "," + -1 + "," + 1 + "," + 0 + ");";
        Singleton<SQLiteManager>.Instance.ToDatabase(sql);
    }

    void InsertNullCard(TempWord temp) {
        // null goes in the first column, leaving that value to the database; the three text
        // columns are empty.
        string sql = "insert into wordcards2 values(null," + temp.id + ",'','','');";
        Singleton<SQLiteManager>.Instance.ToDatabase(sql);
    }
    void InsertNullSong(TempWord temp) {
        // Only id and wordid are named, so the other columns take their table defaults.
        string sql = "insert into wordsongs2(id,wordid) values(null," + temp.id + ");";
        Singleton<SQLiteManager>.Instance.ToDatabase(sql);
    }
    void InsertNullWrite(TempWord temp) {
        string sql = "insert into wordWrites2(id,wordid) values(null," + temp.id + ");";
        Singleton<SQLiteManager>.Instance.ToDatabase(sql);
    }

    void InsertWord(TempWord temp, Word word) {
        // iscanuse is written as 1 or 0; numeric fields are concatenated unquoted, and text fields
        // are escaped and quoted.
        string sql = "insert into words2 values(" + temp.id + ",'" + Escape(word.word) + "'" + ",'" + Escape(word.pinyin) + "'" + "," + word.bihuaid + "," + "'" + Escape(word.learntime) + "'" + "," + "'" + Escape(word.reviewtime) + "'" + "," + word.rewarditemid + "," + word.packageid + "," + (word.iscanuse == true ? 1 : 0) + ");";
        Singleton<SQLiteManager>.Instance.ToDatabase(sql);
    }
    void InsertWordCard(TempWord temp, WordCard card) {
        string sql = "insert into wordcards2 values(null," + temp.id + ",'" + Escape(card.content) + "'" + ",'" + Escape(card.pinyin) + "'" + ",'" + Escape(card.useoldimage) + "')";
        Singleton<SQLiteManager>.Instance.ToDatabase(sql);
    }
    void InsertWordSong(TempWord temp, WordSong song) {
        string sql = "insert into wordsongs2 values(null," + temp.id + ",'" + Escape(song.content) + "'" + ",'" + Escape(song.pinyin) + "')";
        Singleton<SQLiteManager>.Instance.ToDatabase(sql);
    }

    void InsertWordWrite(TempWord temp, WordWrite write) {
        // All four values are integers and are written unquoted.
        string sql = "insert into wordwrites2 values(null," + temp.id + "," + write.auto + "," + write.write + "," + write.offsetx + "," + write.offsety + ")";
        Singleton<SQLiteManager>.Instance.ToDatabase(sql);
    }

    void GetAllWordCard() {
        // Ordered by wordid so each list fills in that order; a word can have several cards, so
        // each value is a list.
        var reader = Singleton<SQLiteManager>.Instance.ToDatabase("select * from wordCards order by wordid");
        if (reader == null) {
            return;
        }
        if (!reader.Read()) {
            return;
        }

        // Created only after a first row is read, so with no reader or no rows the dictionary
        // stays unassigned.
        dicWordCards = new Dictionary<int, List<WordCard>>();
        do {
            WordCard model = new WordCard();
            model.id = reader.GetInt32(0);
            model.wordid = reader.GetInt32(1);
            model.content = reader.GetString(2);
            model.pinyin = reader.GetString(3);
            model.useoldimage = reader.GetString(4);

            if (dicWordCards.ContainsKey(model.wordid)) {
                dicWordCards[model.wordid].Add(model);
            }
            else {
                List<WordCard> list = new List<WordCard>();
                list.Add(model);
                dicWordCards.Add(model.wordid, list);
            }
        } while (reader.Read());

        Singleton<SQLiteManager>.Instance.Close();
    }
    void GetAllWordCard2() {
        // Unlike the other loaders, this one calls Close before its query as well as after it.
        Singleton<SQLiteManager>.Instance.Close();
        var reader = Singleton<SQLiteManager>.Instance.ToDatabase("select * from wordCards2 order by wordid");
        if (reader == null) {
            return;
        }
        if (!reader.Read()) {
            return;
        }

        dicWordCards2 = new Dictionary<int, List<WordCard>>();
        do {
            WordCard model = new WordCard();
            model.id = reader.GetInt32(0);
            model.wordid = reader.GetInt32(1);
            model.content = reader.GetString(2);
            model.pinyin = reader.GetString(3);
            model.useoldimage = reader.GetString(4);

            if (dicWordCards2.ContainsKey(model.wordid)) {
                dicWordCards2[model.wordid].Add(model);
            }
            else {
                List<WordCard> list = new List<WordCard>();
                list.Add(model);
                dicWordCards2.Add(model.wordid, list);
            }
        } while (reader.Read());

        Singleton<SQLiteManager>.Instance.Close();
    }

    void GetAllTempWord() {
        var reader = Singleton<SQLiteManager>.Instance.ToDatabase("select * from WordTemp order by id");
        if (reader == null) {
            return;
        }
        if (!reader.Read()) {
            return;
        }

        listTempWords = new List<TempWord>();
        do {
            TempWord model = new TempWord();
            model.id = reader.GetInt32(0);
            // Only the first two columns are read; any other WordTemp columns are ignored.
            model.word = reader.GetString(1);


            listTempWords.Add(model);
        } while (reader.Read());

        Singleton<SQLiteManager>.Instance.Close();
    }

    void GetAllWord() {
        var reader = Singleton<SQLiteManager>.Instance.ToDatabase("select * from Words");
        if (reader == null) {
            return;
        }
        if (!reader.Read()) {
            return;
        }

        dicWords = new Dictionary<string, Word>();
        do {
            Word model = new Word();
            model.id = reader.GetInt32(0);
            model.word = reader.GetString(1);
            model.pinyin = reader.GetString(2);
            model.bihuaid = reader.GetInt32(3);
            model.learntime = reader.GetString(4);
            model.reviewtime = reader.GetString(5);
            model.rewarditemid = reader.GetInt32(6);
            model.packageid = reader.GetInt32(7);
            // GetBoolean reads column 8, which InsertWord writes back as 1 or 0.
            model.iscanuse = reader.GetBoolean(8);

            // Dictionary.Add throws ArgumentException if two Words rows share the same text.
            dicWords.Add(model.word, model);
        } while (reader.Read());

        Singleton<SQLiteManager>.Instance.Close();
    }

    void GetAllWordSong() {
        var reader = Singleton<SQLiteManager>.Instance.ToDatabase("select * from wordsongs");
        if (reader == null) {
            return;
        }
        if (!reader.Read()) {
            return;
        }

        dicWordSongs = new Dictionary<int, WordSong>();
        do {
            WordSong model = new WordSong();
            model.id = reader.GetInt32(0);
            model.wordid = reader.GetInt32(1);
            model.content = reader.GetString(2);
            model.pinyin = reader.GetString(3);

            // One song per wordid; a second row with the same wordid throws.
            dicWordSongs.Add(model.wordid, model);
        } while (reader.Read());

        Singleton<SQLiteManager>.Instance.Close();
    }

    void GetAllWordWrite() {
        var reader = Singleton<SQLiteManager>.Instance.ToDatabase("select * from wordwrites");
        if (reader == null) {
            return;
        }
        if (!reader.Read()) {
            return;
        }

        dicWordWrites = new Dictionary<int, WordWrite>();
        do {
            WordWrite model = new WordWrite();
            model.id = reader.GetInt32(0);
            model.wordid = reader.GetInt32(1);
            model.auto = reader.GetInt32(2);
            model.write = reader.GetInt32(3);
            model.offsetx = reader.GetInt32(4);
            model.offsety = reader.GetInt32(5);

            dicWordWrites.Add(model.wordid, model);
        } while (reader.Read());

        Singleton<SQLiteManager>.Instance.Close();
    }
    /// <summary>
    /// One WordTemp row: the new id and the word text used for matching.
    /// </summary>
    public class TempWord {
        public int id;
        public string word;
    }
}

//笔画信息表
public class WordBihua
{
    /// <summary>
    /// Row key from the wordbihuas table, read from column 0 by ServiceWordBihua; -1 marks an
    /// object not filled from the database.
    /// </summary>
    public int id {
        get;
        set;
    }
    public string name {
        get;
        set;
    }

    public WordBihua()
    {
        this.id = -1;
        this.name = string.Empty;
    }
}

//我记识字词语信息表
public class Word
{
    public int id { get; set; }					//Id
    public string word { get; set; }			//词语
    public string pinyin { get; set; }			//拼音
    public int bihuaid { get; set; }			//笔画数量
    /// <summary>
    /// ServiceWord treats an empty string as not yet learned; otherwise it holds a yyyy-MM-dd
    /// HH:mm:ss timestamp written when the word is learned.
    /// </summary>
    public string learntime { get; set; }		//学习时间		
    /// <summary>
    /// Empty until ServiceWord stamps a review time; GetReviewWordCount counts rows where this is
    /// non-empty.
    /// </summary>
    public string reviewtime { get; set; }		//复习时间		
    public int rewarditemid { get; set; }		//随机掉落道具
    public int packageid { get; set; }			//包索引
    public bool iscanuse { get; set; }			//是否可用
    /// <summary>
    /// Position of the word in the learning order; ServiceWord selects by ranges of this value, and
    /// the constructor leaves it at 0 rather than -1.
    /// </summary>
    public int sort { get; set; }
    public Word()
    {
        this.id = -1;
        this.word = string.Empty;
        this.pinyin = string.Empty;
        this.bihuaid = -1;
        this.learntime = string.Empty;
        this.reviewtime = string.Empty;
        this.rewarditemid = -1;
        this.packageid = -1;
        this.iscanuse = false;
    }
}

//我记识字词语书写卡片信息表
public class WordCard
{
    public int id { get; set; }					//Id
    public int wordid { get; set; }				//词语ID
    public string content { get; set; }			//词卡内容
    public string pinyin { get; set; }			//词卡拼音
    /// <summary>
    /// Kept as the string from column 4, not parsed into a flag here.
    /// </summary>
    public string useoldimage { get; set; }		//复用旧的图片资源
    public WordCard()
    {
        this.id = -1;
        this.wordid = -1;
        this.content = string.Empty;
        this.pinyin = string.Empty;
        this.useoldimage = string.Empty;
    }
}

//我记识字词语书写信息表
public class WordWrite
{
    public int id { get; set; }					//Id
    public int wordid { get; set; }				//词语ID
    public int auto { get; set; }				//自动书写
    public int write { get; set; }				//手动书写
    public int offsetx { get; set; }			//笔顺定位X偏移 
    public int offsety { get; set; }			//笔顺定位Y偏移

    public WordWrite()
    {
        this.id = -1;
        this.wordid = -1;
        this.auto = -1;
        this.write = -1;
        this.offsetx = -1;
        this.offsety = -1;
    }
}

//我记识字词语书写笔顺信息表
public class WordWriteInfo
{
    public int id { get; set; }					//Id
    public int wordid { get; set; }				//词语ID
    /// <summary>
    /// Stroke index; ServiceWordWriteInfo groups points that share this value into one stroke path,
    /// ordered by id within it.
    /// </summary>
    public int bihuanum { set; get; }				//笔画顺序
    /// <summary>
    /// Stored relative to a 1920x1080 layout; ServiceWordWriteInfo shifts it by half the extra
    /// canvas width when loading.
    /// </summary>
    public int xpos { get; set; }				//笔画X坐标
    public int ypos { get; set; }				//笔画Y坐标
    public WordWriteInfo()
    {
        this.id = -1;
        this.wordid = -1;
        this.bihuanum = -1;
        this.xpos = -1;
        this.ypos = -1;
    }
}


//歌曲
public class WordSong
{
    public int id { get; set; }					//id
    public int wordid { get; set; }				//词语ID
    public string content { get; set; }			//歌曲文本
    public string pinyin { get; set; }			//歌曲拼音

    public WordSong()
    {
        this.id = -1;
        this.wordid = -1;
        this.content = string.Empty;
        this.pinyin = string.Empty;
    }
}

//我记识字 词语类型表
public class WordType
{
    public int id { get; set; }					//Id
    public string name { get; set; }			//我记识字 词语类型名字

    public WordType()
    {
        this.id = -1;
        this.name = string.Empty;
    }
}

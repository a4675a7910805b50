/*
 * Lists the videos of one VideoType by choosing a table pair for that type and left-joining the
 * catalogue to its user table. Each video carries a flag for whether a matching user row exists.
 * Each resulting row becomes a VedioInfo with id, url, that flag and name, and no rows returns
 * null.
 */
using System.Collections.Generic;
using System.Text;
using Mono.Data.Sqlite;


/// <summary>
/// 视频相关的数据库操作类
/// </summary>
public class ServiceVedioInfo
{
    /// <summary>
    /// 根据视频类型获取视频列表
    /// </summary>
    /// <param name="vedioType"></param>
    /// <returns></returns>
    public static List<VedioInfo> GetVedioInfoByType(VideoType vedioType)
    {
        string getVedioString = "";
        switch (vedioType)
        {
            case VideoType.Poetry:
                // result is 0 when a user row matches the video and 1 otherwise; it is read below
                // as isNeedbuy, so a video with a user row gets false.
                getVedioString = "select parent.id,parent.url,(case when child.id not null then 0 else 1 end) as result,parent.name from sz_poetry parent left join sz_user_poetry child on parent.id=child.poetry_id order by sort";
                break;
            case VideoType.Story:
                // The Story and Shenhua queries have no order by, so their order is whatever
                // SQLite returns, while Poetry and Cygs sort by the sort column.
                getVedioString = "select parent.id,parent.url,(case when child.id not null then 0 else 1 end) as result,parent.name from sz_story parent left join sz_user_story child on parent.id=child.story_id";
                break;
            case VideoType.Shenhua:
                getVedioString = "select parent.id,parent.url,(case when child.id not null then 0 else 1 end) as result,parent.name from sz_shenhua parent left join sz_user_shenhua child on parent.id=child.shenhua_id";
                break;
            case VideoType.Cygs:
                getVedioString = "select parent.id,parent.url,(case when child.id not null then 0 else 1 end) as result,parent.name from sz_cygs parent left join sz_user_cygs child on parent.id=child.cygs_id order by sort";
                break;
            default:
                break;
        }
        Mono.Data.Sqlite.SqliteDataReader sqlReader = SQLiteManager.Instance.ToDatabase(getVedioString);

        if (sqlReader == null || !sqlReader.Read())
        {
            return null;
        }

        List<VedioInfo> videoInfoList = new List<VedioInfo>();
        // The left join yields one row per matching user row, so several user rows for one video
        // give repeated entries.
        do
        {
            VedioInfo videoInfo = new VedioInfo();
            videoInfo.id = sqlReader.GetInt32(0);
            videoInfo.url = sqlReader.GetString(1);
            videoInfo.isNeedbuy = sqlReader.GetBoolean(2);
            videoInfo.name = sqlReader.GetString(3);
            videoInfoList.Add(videoInfo);
        }
        while (sqlReader.Read());

        SQLiteManager.Instance.Close();
        return videoInfoList;

    }
}

/*
 * Fetches the extend rows of one dragon random, matched on randomid, as DragonRandomExtend
 * objects; ServiceDragonRandom calls it for each random it loads.
 */
using System.Collections.Generic;
using System.Text;
using Mono.Data.Sqlite;

/// <summary>
/// 数据库龙随机扩展表操作
/// </summary>
public class ServiceDragonRandomExtend
{
    /// <summary>
    /// 根据ID拿到所有的随机扩展表
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public static List<DragonRandomExtend> GetDragonRandomExtendByID(int id)
    {
        Mono.Data.Sqlite.SqliteDataReader sqlReader = SQLiteManager.Instance.ToDatabase("select * from dragonrandomextends where randomid=" + id.ToString());

        // No matching rows returns null rather than an empty list, which leaves the caller's
        // list_extend null.
        if (sqlReader == null || !sqlReader.Read())
        {
            SQLiteManager.Instance.Close();
            return null;
        }
        List<DragonRandomExtend> list = new List<DragonRandomExtend>();
        do
        {
            DragonRandomExtend extend = new DragonRandomExtend();
            // select * is read by position across sixteen columns: id, randomid, name, a move flag
            // and x, y, z, a rotation flag and four quaternion components, then animation name,
            // duration and two further strings. A schema change must keep this order.
            extend.id = sqlReader.GetInt32(0);
            extend.randomid = sqlReader.GetInt32(1);
            extend.name = sqlReader.GetString(2);
            extend.ismove = sqlReader.GetBoolean(3);
            extend.posx = (float)sqlReader.GetDouble(4);
            extend.posy = (float)sqlReader.GetDouble(5);
            extend.posz = (float)sqlReader.GetDouble(6);
            extend.isrotation = sqlReader.GetBoolean(7);
            extend.rotation = new UnityEngine.Quaternion((float)sqlReader.GetDouble(8), (float)sqlReader.GetDouble(9), (float)sqlReader.GetDouble(10), (float)sqlReader.GetDouble(11));
            extend.animaname = sqlReader.GetString(12);
            extend.duration = (float)sqlReader.GetDouble(13);
            extend.landisoundname = sqlReader.GetString(14);
            extend.landianima = sqlReader.GetString(15);
            list.Add(extend);
        }
        while (sqlReader.Read());

        SQLiteManager.Instance.Close();
        return list;
    }
}

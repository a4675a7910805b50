/*
 * Loads every DragonHide row as a list, turning the stored doubles into a Unity position and
 * rotation; an empty table returns null.
 */
using System.Collections.Generic;
using System.Text;
using Mono.Data.Sqlite;

/// <summary>
/// 飞龙小窝数据库
/// </summary>
public class ServiceDragonHide
{
    /// <summary>
    /// 获取飞龙小窝
    /// </summary>
    /// <returns></returns>
    public static List<DragonHide> GetDragonHide()
    {
        Mono.Data.Sqlite.SqliteDataReader sqlReader = SQLiteManager.Instance.ToDatabase("select * from DragonHide");

        if (sqlReader == null || !sqlReader.Read())
        {
            SQLiteManager.Instance.Close();
            return null;
        }
        List<DragonHide> list = new List<DragonHide>();
        do
        {
            DragonHide hide = new DragonHide();
            hide.id = sqlReader.GetInt32(0);
            hide.animaName = sqlReader.GetString(1);
            // select * is read by position, so columns 2 to 4 must hold x, y, z and columns 5 to 8
            // the rotation's x, y, z, w. The stored components go straight into the Quaternion
            // without normalising.
            hide.pos = new UnityEngine.Vector3((float)sqlReader.GetDouble(2), (float)sqlReader.GetDouble(3), (float)sqlReader.GetDouble(4));
            hide.rotation = new UnityEngine.Quaternion((float)sqlReader.GetDouble(5), (float)sqlReader.GetDouble(6), (float)sqlReader.GetDouble(7), (float)sqlReader.GetDouble(8));
            list.Add(hide);
        }
        while (sqlReader.Read());
        SQLiteManager.Instance.Close();

        return list;

    }
}

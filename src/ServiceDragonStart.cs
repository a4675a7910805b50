/*
 * Loads every row of dragonstarts as DragonStart objects, keeping position and rotation as
 * separate float fields; an empty table returns null.
 */
using System.Collections.Generic;
using System.Text;
using Mono.Data.Sqlite;

/// <summary>
/// 数据库龙出生表操作
/// </summary>
public class ServiceDragonStart
{
    /// <summary>
    /// 数据库中获取所有的龙出生数据
    /// </summary>
    /// <returns></returns>
    public static List<DragonStart> GetAllDragonStart()
    {
        Mono.Data.Sqlite.SqliteDataReader sqlReader = SQLiteManager.Instance.ToDatabase("select * from dragonstarts");

        if (sqlReader == null || !sqlReader.Read())
        {
            SQLiteManager.Instance.Close();
            return null;
        }
        List<DragonStart> list = new List<DragonStart>();
        do
        {
            DragonStart start = new DragonStart();
            // select * is read by position: id and name, then x, y, z, then the four rotation
            // components in x, y, z, w order, then animation name and duration, with each stored
            // double narrowed to float.
            start.id = sqlReader.GetInt32(0);
            start.name = sqlReader.GetString(1);
            start.posx = (float)sqlReader.GetDouble(2);
            start.posy = (float)sqlReader.GetDouble(3);
            start.posz = (float)sqlReader.GetDouble(4);
            start.rotationx = (float)sqlReader.GetDouble(5);
            start.rotationy = (float)sqlReader.GetDouble(6);
            start.rotationz = (float)sqlReader.GetDouble(7);
            start.rotationw = (float)sqlReader.GetDouble(8);
            start.animaname = sqlReader.GetString(9);
            start.duration = (float)sqlReader.GetDouble(10);
            list.Add(start);
        }
        while (sqlReader.Read());

        // Close is called only after the loop, once every row has been copied out.
        SQLiteManager.Instance.Close();
        return list;
    }

}

/*
 * Loads every row of dragonrandoms into DragonRandom objects, converting stored numbers and names
 * into enum values through GlobalEnums. It then attaches each random's extend rows by calling
 * ServiceDragonRandomExtend once per row.
 */
using System.Collections.Generic;
using System.Text;
using Mono.Data.Sqlite;

/// <summary>
/// 龙随机数据表操作
/// </summary>
public class ServiceDragonRandom
{
    /// <summary>
    /// 数据库中获取所有的随机
    /// </summary>
    /// <returns></returns>
    public static List<DragonRandom> GetAllDragonRandom()
    {
        Mono.Data.Sqlite.SqliteDataReader sqlReader = SQLiteManager.Instance.ToDatabase("select * from dragonrandoms");

        if (sqlReader == null || !sqlReader.Read())
        {
            SQLiteManager.Instance.Close();
            return null;
        }
        List<DragonRandom> list = new List<DragonRandom>();
        do
        {
            DragonRandom random = new DragonRandom();
            random.id = sqlReader.GetInt32(0);
            random.name = sqlReader.GetString(1);
            random.randomtype = GlobalEnums.GetDragonRandomTypeByInt(sqlReader.GetInt32(2));
            random.bubbletype = GlobalEnums.GetBubbletTypeByInt(sqlReader.GetInt32(3));
            random.bubblename = GlobalEnums.GetBubbletUITypeByString(sqlReader.GetString(4));
            list.Add(random);
        }
        while (sqlReader.Read());

        // The extend lookups run after all outer rows are read, and each one opens and closes its
        // own query. A random with no extend rows keeps a null list_extend.
        for (int i = 0; i < list.Count; i++)
        {
            list[i].list_extend = ServiceDragonRandomExtend.GetDragonRandomExtendByID(list[i].id);
        }

        SQLiteManager.Instance.Close();
        return list;
    }

}

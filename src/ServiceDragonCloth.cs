using Mono.Data.Sqlite;

/// <summary>
/// 龙服装表的操作类
/// </summary>
public class ServiceDragonCloth
{

    /// <summary>
    /// 获取龙服装
    /// </summary>
    /// <returns></returns>
    public static DragonCloth GetDragonCloth()
    {
        Mono.Data.Sqlite.SqliteDataReader sqlReader = SQLiteManager.Instance.ToDatabase("select * from dragoncloth");

        if (sqlReader == null || !sqlReader.Read())
        {
            SQLiteManager.Instance.Close();
            return null;
        }

        DragonCloth cloth = new DragonCloth();
        cloth.head = sqlReader.GetInt32(0);
        cloth.body = sqlReader.GetInt32(1);
        cloth.foot = sqlReader.GetInt32(2);
        cloth.skin = sqlReader.GetInt32(3);
        SQLiteManager.Instance.Close();

        return cloth;

    }

    /// <summary>
    /// 修改龙服装
    /// </summary>
    /// <param name="cloth"></param>
    /// <returns></returns>
    public static bool ModifyDragonCloth(DragonCloth cloth)
    {
        Mono.Data.Sqlite.SqliteDataReader sqlReader = SQLiteManager.Instance.ToDatabase("update dragoncloth set head=" + cloth.head.ToString() + ",body=" + cloth.body.ToString() + ",foot=" + cloth.foot.ToString() + ",skin=" + cloth.skin.ToString() + "");

        // An update returns no rows to read, so the result depends on the number of rows changed.
        if (sqlReader == null || sqlReader.RecordsAffected <= 0)
        {
            SQLiteManager.Instance.Close();
            return false;
        }

        SQLiteManager.Instance.Close();

        return true;

    }
}

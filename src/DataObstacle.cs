/*
 * Stores and reads obstacle states in sz_obstacle, keyed by scene type and obstacle type.
 * GetObstacle returns the id and state of the matching rows, and InsertObstacle adds a row.
 * DeleteObstacle removes every row for a scene and obstacle type pair, and UpdateType changes the
 * state of one row by id. Each method builds its SQL as a string, runs it through
 * SQLiteManager.Instance and calls Close on that manager before every return.
 */
using UnityEngine;
using Mono.Data.Sqlite;
using LitJson;
using System.Collections.Generic;

public class DataObstacle  {

    /// <summary>
    /// 根据场景类型 和 障碍物类型 获取障碍物完成状态
    /// </summary>
    /// <param name="scenetype">场景类型Id</param>
    /// <param name="obstacleType">障碍物类型：1桥梁(木桥) 2分水海浪 3蜘蛛网(桃花背后)</param>
    /// <returns></returns>
    public static List<SzObstacle> GetObstacle(int scenetype, int obstacleType)
    {
        // Only id and state are selected, so scene type and obstacle type are not set on the
        // returned items; the caller already has them as arguments.
        string sql = "select id,obstacleState from sz_obstacle where sceneType=" + scenetype + " and obstacleType="+obstacleType+"";
        SqliteDataReader reader = SQLiteManager.Instance.ToDatabase(sql);
        // An empty result returns null, not an empty list.
        if (reader == null || !reader.Read())
        {
            SQLiteManager.Instance.Close();
            return null;
        }

        List<SzObstacle> list = new List<SzObstacle>();

        do
        {
            SzObstacle item = new SzObstacle();
            item.Id = reader.GetInt32(0);
            item.ObstacleState = reader.GetInt32(1);
            list.Add(item);
        } while (reader.Read());


        SQLiteManager.Instance.Close();

        return list;
    }

    /// <summary>
    /// 新增障碍物
    /// </summary>
    /// <param name="szObstacle"></param>
    /// <returns></returns>
    public static bool InsertObstacle(SzObstacle szObstacle)
    {
        // The values list has four entries with null first. It therefore depends on the table
        // having exactly these four columns in this order, with the id first and left null for the
        // database to fill.
        string sql = "insert into sz_obstacle values(null," + szObstacle.SceneType + "," + szObstacle.ObstacleType + "," + szObstacle.ObstacleState+ ")";
        SqliteDataReader reader = SQLiteManager.Instance.ToDatabase(sql);

        // The result reports only whether the statement wrote at least one row.
        if (reader == null || reader.RecordsAffected <= 0)
        {
            SQLiteManager.Instance.Close();
            return false;
        }
        SQLiteManager.Instance.Close();

        return true;
    }

    /// <summary>
    /// 删除障碍物
    /// </summary>
    /// <param name="scenetype"></param>
    /// <param name="obstacleType"></param>
    /// <returns></returns>
    public static bool DeleteObstacle(int scenetype,int obstacleType)
    {
        // Removes all rows that match the pair. A false result means no row matched or the reader
        // was null.
        string sql = "delete from sz_obstacle where scenetype=" + scenetype + " and obstacleType="+ obstacleType + "";
        SqliteDataReader reader = SQLiteManager.Instance.ToDatabase(sql);

        if (reader == null || reader.RecordsAffected <= 0)
        {
            SQLiteManager.Instance.Close();
            return false;
        }

        SQLiteManager.Instance.Close();

        return true;
    }

    /// <summary>
    /// 修改障碍物状态
    /// </summary>
    /// <param name="szObstacle"></param>
    /// <returns></returns>
    public static bool UpdateType(SzObstacle szObstacle)
    {
        // Only ObstacleState is written, and the row is found by Id alone, so Id has to come from
        // an earlier GetObstacle result.
        string sql = "update sz_obstacle set ObstacleState=" + szObstacle.ObstacleState + " where id=" + szObstacle.Id + "";
        SqliteDataReader reader = SQLiteManager.Instance.ToDatabase(sql);

        if (reader == null || reader.RecordsAffected <= 0)
        {
            SQLiteManager.Instance.Close();
            return false;
        }

        SQLiteManager.Instance.Close();

        return true;
    }
}

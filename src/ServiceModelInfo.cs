/*
 * Loads the modelinfos rows belonging to one ModelAscription, filtering on the enum's integer
 * value. It builds ModelInfo objects with Unity position, rotation and size vectors, and returns
 * null when no rows match.
 */
using System.Collections.Generic;
using System.Text;
using Mono.Data.Sqlite;

/// <summary>
/// 数据库操作模型的服务类
/// </summary>
public class ServiceModelInfo
{
    /// <summary>
    /// 根据归属拿到模型列表
    /// </summary>
    /// <param name="modelAscription"></param>
    /// <returns></returns>
    public static List<ModelInfo> GetModelByAscription(ModelAscription modelAscription)
    {
        // SQLite treats == the same as =, so this is an equality filter on ascription.
        Mono.Data.Sqlite.SqliteDataReader sqlReader = SQLiteManager.Instance.ToDatabase("select * from modelinfos where ascription==" + ((int)modelAscription).ToString());

        if (sqlReader == null || !sqlReader.Read())
        {
            SQLiteManager.Instance.Close();
            return null;
        }

        List<ModelInfo> list = new List<ModelInfo>();
        do
        {
            ModelInfo model = new ModelInfo();
            model.id = sqlReader.GetInt32(0);
            model.name = sqlReader.GetString(1);
            // select * is read by position across fifteen columns, so position, rotation, size,
            // model type, its extend text and ascription must keep this order.
            model.pos = new UnityEngine.Vector3(sqlReader.GetFloat(2), sqlReader.GetFloat(3), sqlReader.GetFloat(4));
            model.rotation = new UnityEngine.Quaternion(sqlReader.GetFloat(5), sqlReader.GetFloat(6), sqlReader.GetFloat(7), sqlReader.GetFloat(8));
            model.size = new UnityEngine.Vector3(sqlReader.GetFloat(9), sqlReader.GetFloat(10), sqlReader.GetFloat(11));
            model.modelType = GlobalEnums.GetModelTypeByInt(sqlReader.GetInt32(12));
            model.modelTypeExtend = sqlReader.GetString(13);
            model.ascription = sqlReader.GetInt32(14);
            list.Add(model);
        }
        while (sqlReader.Read());

        SQLiteManager.Instance.Close();
        return list;
    }
}

using System.Collections.Generic;
using System.Text;
using Mono.Data.Sqlite;
using UnityEngine;

/// <summary>
/// 厉帝数据表操作
/// </summary>
public class ServiceTaltanorRandom
{

    /// <summary>
    /// Builds one TaltanorRandom per distinct id, each holding every joined extend row as a list
    /// entry. Returns null when the query yields no rows.
    /// </summary>
    public static List<TaltanorRandom> GetAllRandoms()
    {
        // The left join repeats a random's own columns once per extend row, and rows come out
        // ordered by extend id, so rows of one random need not be adjacent.
        SqliteDataReader sqlReader = SQLiteManager.Instance.ToDatabase("select lr.id,name,desc,ismove,posX,posY,posZ,isRotation,rotationX,rotationY,rotationZ,rotationW,animaname,duration,isEvent from TaltanorRandoms lr left join TaltanorRandomExtends lre on lr.id=lre.randomid order by lre.id");

        if (sqlReader == null || !sqlReader.Read())
        {
            SQLiteManager.Instance.Close();
            return null;
        }
        List<TaltanorRandom> list = new List<TaltanorRandom>();
        do
        {
            bool isContinue = false;
            TaltanorRandom random = new TaltanorRandom();
            random.id = sqlReader.GetInt32(0);

            // Linear search for an entry already built from an earlier row with the same id; cost
            // grows with rows times distinct ids.
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].id == random.id)
                {
                    isContinue = true;
                    random = list[i];
                    break;
                }
            }
            // Name, isEvent and the extend list are set only from the first row seen for an id;
            // later rows only add extends.
            if (!isContinue)
            {
                random.name = sqlReader.GetString(1);
                random.isEvent = sqlReader.GetBoolean(14);

                random.listExtends = new List<TaltanorRandomExtends>();
            }

            // A random with no extend row yields no extend here, as the left join leaves its
            // extend columns null.
            if (!sqlReader.IsDBNull(3))
            {
                TaltanorRandomExtends extend = new TaltanorRandomExtends();
                extend.desc = sqlReader.GetString(2);
                extend.isMove = sqlReader.GetBoolean(3);
                extend.pos = new Vector3(sqlReader.GetFloat(4),
                                        sqlReader.GetFloat(5),
                                        sqlReader.GetFloat(6));
                extend.isRotation = sqlReader.GetBoolean(7);
                extend.quaternion = new Quaternion(sqlReader.GetFloat(8), sqlReader.GetFloat(9),
                                                   sqlReader.GetFloat(10), sqlReader.GetFloat(11));
                extend.animaName = sqlReader.GetString(12);
                extend.duration = sqlReader.GetFloat(13);
                random.listExtends.Add(extend);
            }

            // Added after its first extend, and a random with no extend is left out, as the companion
            // plays listExtends[0].
            if (!isContinue && random.listExtends.Count > 0)
            {
                list.Add(random);
            }
        }
        while (sqlReader.Read());
        SQLiteManager.Instance.Close();
        return list;
    }

}

/*
 * Loads item definitions from sz_props into SzProps objects: by ID, by type, as the clothing set,
 * or as the pool of items a player can still receive. Each query reads columns by position (0 to
 * 3, 6 and 8), returns null when no row matches, and closes the shared SQLiteManager connection
 * before it returns. Two of the queries check sz_user_props for the current local user so that
 * items the user already owns are excluded. ToIdList cuts a caller's comma-separated ID string
 * down to plain integers before it goes into a query.
 */
using System;
using System.Collections.Generic;
using Mono.Data.Sqlite;
using UnityEngine;

public class DataItem
{
    public DataItem()
    {
    }

    public static SzProps GetItemByID(int id) /*根据id获取道具*/
    {
        SqliteDataReader sqlReader = SQLiteManager.Instance.ToDatabase("select * from sz_props where id=" + id.ToString());
        if (sqlReader == null || !sqlReader.Read()) //在数据库中根据ID查找，如果没有找到
        {
            SQLiteManager.Instance.Close();
            return null;
        }
        SzProps model = new SzProps();
        model.id = sqlReader.GetInt32(0);
        model.name = sqlReader.GetString(1); //获取第二列数据
        model.pinyin = sqlReader.GetString(2);
        // The numeric type column is turned into an ItemType through GlobalEnums.GetItemTypeByInt.
        model.itemtype = GlobalEnums.GetItemTypeByInt(sqlReader.GetInt32(3));
        // Columns 4, 5 and 7 are not mapped; isInfinite comes from column 6 and price from column
        // 8.
        model.isInfinite = sqlReader.GetBoolean(6);
        model.price = sqlReader.GetInt32(8);

        SQLiteManager.Instance.Close();
        return model;
    }

    public static SzProps GetItemByShenhua(string itemids) /*神话道具*/
    {
        long userID = DataUserInfo.GetUserId();
        // Picks the lowest-ID item from the given list that the user does not own yet, and limit
        // 0,1 keeps only one row. For example, ids "3,5,9" with item 3 already owned returns item
        // 5.
        SqliteDataReader sqlReader = SQLiteManager.Instance.ToDatabase("select * from sz_props where id in(" + ToIdList(itemids) + ") and id not in(select props_id from sz_user_props where user_id=" + userID + ") order by id limit 0,1");
        if (sqlReader == null || !sqlReader.Read())
        {
            SQLiteManager.Instance.Close();
            return null;
        }
        SzProps model = new SzProps();
        model.id = sqlReader.GetInt32(0);
        model.name = sqlReader.GetString(1);
        model.pinyin = sqlReader.GetString(2);
        model.itemtype = GlobalEnums.GetItemTypeByInt(sqlReader.GetInt32(3));
        model.isInfinite = sqlReader.GetBoolean(6);
        model.price = sqlReader.GetInt32(8);

        SQLiteManager.Instance.Close();
        return model;
    }

    /// <summary>
    /// 只保留逗号分隔的整数ID
    /// </summary>
    private static string ToIdList(string itemids)
    {
        List<string> ids = new List<string>();
        if (!string.IsNullOrEmpty(itemids))
        {
            foreach (string part in itemids.Split(','))
            {
                int value;
                // Parts that are not numbers are dropped and numbers are rewritten, so " 4, x,07"
                // gives "4,7"; a null or empty input gives an empty string.
                if (int.TryParse(part.Trim(), out value))
                {
                    ids.Add(value.ToString());
                }
            }
        }
        return string.Join(",", ids.ToArray());
    }


    public static List<SzProps> GetItemsByTypeID(ItemType itemtype) /*根据类型来获取道具*/
    {
        SqliteDataReader sqlReader = SQLiteManager.Instance.ToDatabase("select * from sz_props where itemtype=" + ((int)itemtype).ToString());
        if (sqlReader == null || !sqlReader.Read())
        {
            SQLiteManager.Instance.Close();
            return null;
        }
        List<SzProps> list = new List<SzProps>();
        // A do/while is used because the null check above has already read the first row.
        do
        {
            SzProps model = new SzProps();
            model.id = sqlReader.GetInt32(0);
            model.name = sqlReader.GetString(1);
            model.pinyin = sqlReader.GetString(2);
            // Each returned item gets the requested type directly instead of converting column 3.
            model.itemtype = itemtype;
            model.isInfinite = sqlReader.GetBoolean(6);
            model.price = sqlReader.GetInt32(8);

            list.Add(model);
        } while (sqlReader.Read());

        SQLiteManager.Instance.Close();
        return list;
    }

    public static List<SzProps> GetAllClothesItems() //获取所有的衣服
    {
        // The clothing set is the three types ItemType_2, ItemType_3 and ItemType_5, ordered by
        // ID.
        SqliteDataReader sqlReader = SQLiteManager.Instance.ToDatabase("select * from sz_props where itemtype in(" +
            (int)ItemType.ItemType_2 + "," +
            (int)ItemType.ItemType_3 + "," +
            (int)ItemType.ItemType_5 + ") order by id");
        if (sqlReader == null || !sqlReader.Read())
        {
            SQLiteManager.Instance.Close();
            return null;
        }
        List<SzProps> list = new List<SzProps>();
        do
        {
            SzProps model = new SzProps();
            model.id = sqlReader.GetInt32(0);
            model.name = sqlReader.GetString(1);
            model.pinyin = sqlReader.GetString(2);
            model.itemtype = GlobalEnums.GetItemTypeByInt(sqlReader.GetInt32(3));
            // isInfinite is not assigned in this method.
            model.price = sqlReader.GetInt32(8);

            list.Add(model);
        } while (sqlReader.Read());

        SQLiteManager.Instance.Close();
        return list;
    }

    public static List<SzProps> GetAllRandomItems() //获取所有可随机获得的道具
    {
        long userID = DataUserInfo.GetUserId();
        // The random pool holds the items flagged israndom=1, minus the ones this user owns that
        // are marked isrepeat=0. Repeatable items stay in the pool even when they are owned.
        SqliteDataReader sqlReader = SQLiteManager.Instance.ToDatabase("select * from sz_props where israndom=1 and id not in(select props_id from sz_user_props where user_id=" + userID + " and props_id in (select id from sz_props where isrepeat=0))");
        if (sqlReader == null || !sqlReader.Read())
        {
            SQLiteManager.Instance.Close();
            return null;
        }
        List<SzProps> list = new List<SzProps>();
        do
        {
            SzProps model = new SzProps();
            model.id = sqlReader.GetInt32(0);
            model.name = sqlReader.GetString(1);
            model.pinyin = sqlReader.GetString(2);
            model.itemtype = GlobalEnums.GetItemTypeByInt(sqlReader.GetInt32(3));
            model.price = sqlReader.GetInt32(8);

            list.Add(model);
        } while (sqlReader.Read());

        SQLiteManager.Instance.Close();
        return list;
    }
}

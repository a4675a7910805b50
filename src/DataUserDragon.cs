/*
 * Caches and changes the items the current user's dragon is wearing. These are stored in
 * sz_user_dragon and joined with sz_props for their name and type. GetCurDragonProps loads the
 * list into a static field and reuses it until ChangeProps clears it after a write, so the next
 * read reloads from the database. The hat, skin and shoe helpers only pass an ItemType slot to
 * GetDragonProp or ChangeProps. UpdateListDragon writes a row by id directly.
 */
using System;
using System.Collections.Generic;
using Mono.Data.Sqlite;
using UnityEngine;

public class DataUserDragon
{

    /// <summary>
    /// 通过userID查看dragon的prop
    /// </summary>
    private static List<SzUserDragon> curDragonProps = null;

    private DataUserDragon()
    {
    }

    /// <summary>
    /// Created on the first access of Instance. The object holds no state of its own, because the
    /// cache field is static.
    /// </summary>
    private static DataUserDragon instance = null;

    public static DataUserDragon Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new DataUserDragon();
            }

            return instance;
        }
    }

    /// <summary>
    /// 获取龙娃当前装备  sz_user_dragon 表数据
    /// </summary>
    /// <returns></returns>
    public List<SzUserDragon> GetCurDragonProps()
    {
        // A null cache triggers a query. An empty result or an exception leaves the cache null, so
        // the query runs again on the next call.
        if (curDragonProps == null)
        {
            try
            {
                long userId = DataUserInfo.GetUserId();

                string sql = "select ud.id, ud.user_id, ud.props_id, " +
                    "ud.props_type, i.name, i.itemtype from sz_user_dragon as ud inner join sz_props as i on ud.props_id = i.id " +
                    "where ud.user_id = " + userId + ";";

                SqliteDataReader reader = SQLiteManager.Instance.ToDatabase(sql);

                if (reader == null || !reader.Read())
                {
                    SQLiteManager.Instance.Close();
                }
                else
                {
                    List<SzUserDragon> dragon = new List<SzUserDragon>();
                    do
                    {
                        SzUserDragon item = new SzUserDragon();
                        item.Id = reader.GetInt32(0);
                        item.UserId = reader.GetInt64(1);
                        item.PropsId = reader.GetInt32(2);
                        item.PropsType = reader.GetInt32(3);

                        SzProps prop = new SzProps();

                        prop.name = reader.GetString(4);
                        // The joined prop keeps only its name and item type; no other SzProps
                        // fields are filled here.
                        prop.itemtype = (ItemType)reader.GetInt32(5);
                        item.Item = prop;


                        dragon.Add(item);

                    } while (reader.Read());

                    SQLiteManager.Instance.Close();
                    curDragonProps = dragon; // static 赋值

                }
            }
            catch (Exception e)
            {
                LogManager.ExceptionBugLog("操作数据库异常", e, false);
            }
        }

        return curDragonProps;
    }



    /// <summary>
    /// 获取当前龙 帽子物品对象
    /// </summary>
    /// <returns></returns>
    public static SzUserDragon GetDragonHat()
    {
        return GetDragonProp((int)ItemType.Head);
    }

    /// <summary>
    /// 修改当前龙 帽子物品
    /// </summary>
    /// <param name="itemId"></param>
    /// <returns></returns>
    public static bool ChangeDragonHat(int itemId)
    {
        return ChangeProps(itemId, (int)ItemType.Head);
    }

    /// <summary>
    /// 获取当前龙 衣服物品对象
    /// </summary>
    /// <returns></returns>
    public static SzUserDragon GetDragonSkin()
    {
        return GetDragonProp((int)ItemType.Body);
    }

    /// <summary>
    /// 修改当前龙 衣服物品
    /// </summary>
    /// <param name="itemId"></param>
    /// <returns></returns>
    public static bool ChangeDragonSkin(int itemId)
    {
        return ChangeProps(itemId, (int)ItemType.Body);
    }

    /// <summary>
    /// 获取当前龙 鞋物品对象
    /// </summary>
    /// <returns></returns>
    public static SzUserDragon GetDragonShoe()
    {
        return GetDragonProp((int)ItemType.Shoes);
    }

    /// <summary>
    /// 修改当前龙鞋物品
    /// </summary>
    /// <param name="itemId"></param>
    /// <returns></returns>
    public static bool ChangeDragonShoe(int itemId)
    {
        return ChangeProps(itemId, (int)ItemType.Shoes);
    }

    public static SzUserDragon GetDragonProp(int propsType)
    {
        // Goes through the cache, so once the list is loaded a slot lookup needs no query.
        List<SzUserDragon> props = Instance.GetCurDragonProps();
        SzUserDragon hat = null;

        if (props != null)
        {
            // The first item whose type matches is returned. The result is null if none matches or
            // the list is null.
            foreach (SzUserDragon item in props)
            {
                if (item.PropsType == propsType)
                {
                    hat = item;
                    break;
                }

            }
        }

        return hat;
    }

    /// <summary>
    /// 获取当前龙装备列表
    /// </summary>
    /// <returns></returns>
    public static List<SzUserDragon> GetCurDragonList()
    {
        return Instance.GetCurDragonProps();
    }


    /// <summary>
    /// 修改龙装备（帽子-衣服-鞋）
    /// 通过传入装备id 和 装备 type
    /// </summary>
    /// <param name="itemId"></param>
    /// <param name="itemtype"></param>
    /// <returns></returns>
    public static bool ChangeProps(int itemId, int itemtype)
    {
        try
        {
            SzUserDragon item = GetDragonProp(itemtype);

            long userId = DataUserInfo.GetUserId();

            string sql = null;

            // An empty slot leads to an insert; otherwise the existing row for that slot and user
            // is updated. For example, changing the hat when none is worn inserts (itemId, Head,
            // userId).
            if (item == null)
            {
                sql = "insert into sz_user_dragon(props_id, props_type, user_id) values(" + itemId + ", " + itemtype + ", " + userId + ");";
            }
            else
            {
                sql = "update sz_user_dragon set props_id = " + itemId + " where props_type = " + itemtype + " and user_id = " + userId + ";";
            }


            SQLiteManager.Instance.ToDatabase(sql);

            SQLiteManager.Instance.Close();
            // Clearing the cache makes the next GetCurDragonProps reread the table, so later
            // lookups see the change.
            curDragonProps = null;


            return true;

        }
        catch (Exception e)
        {
            LogManager.ExceptionBugLog("操作数据库异常", e, false);
        }

        return false;
    }

    /// <summary>
    /// 更新小龙当前服装
    /// </summary>
    /// <param name="props_id"></param>
    /// <param name="props_type"></param>
    /// <param name="id"></param>
    /// <returns></returns>
    public static bool UpdateListDragon(int props_id, int props_type, int id)
    {
        try
        {
            // Updates the row by its id and leaves the static cache as it is. GetCurDragonProps
            // keeps returning the items it loaded earlier until ChangeProps resets the cache.
            string sql = "update sz_user_dragon set props_id = " + props_id + ",props_type=" + props_type + " where id=" + id + ";";

            SQLiteManager.Instance.ToDatabase(sql);

            Debug.Log("初始化小龙服装数据" + sql);

            return true;

        }
        catch (Exception e)
        {
            LogManager.ExceptionBugLog("操作数据库异常", e, false);
        }

        return false;
    }
}

/*
 * Reads and writes the local SQLite table sz_user_props, which holds per-user item counts, and
 * joins it with the sz_props catalog for names, pinyin, type, price and flags. Each statement goes
 * through SQLiteManager.Instance.ToDatabase, and most methods call Close before they return, so no
 * connection is held from one call to the next. The list readers work in two passes. First they
 * read the user's rows and gather the props ids into a comma-separated list. Then one catalog
 * query with id in(...) fills in the item details. The user comes from DataUserInfo.GetUserId
 * unless a user id is passed in.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using LitJson;
using Mono.Data.Sqlite;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds only static helpers and keeps no state of its own.
/// </summary>
public class DataUserProps
{
        /// <summary>
        ///《不要改此方法》 备份和还原都需要调用此方法，获取所有用户道具
        /// </summary>
        public static List<SzUserProps> GetUserItems()
        {
            // Returns null, not an empty list, when the user has no rows or when the catalog pass
            // finds nothing, so callers must check for null.
            long userId = DataUserInfo.GetUserId();
            // Rows are sorted by props_id so that the later catalog query, sorted by id, comes
            // back in the same order; the catalog pass pairs rows by position on that basis.
            SqliteDataReader reader =
                SQLiteManager.Instance.ToDatabase("select * from sz_user_props where user_id=" + userId + " order by props_id ");
            if (reader == null || !reader.Read())
            {
                SQLiteManager.Instance.Close();
                return null;
            }
            List<SzUserProps> list = new List<SzUserProps>();
            // Collects ids as "3,5,9,"; the trailing comma is cut off before the catalog query.
            string sql = string.Empty;
            do
            {
                SzUserProps item = new SzUserProps();
                // The query uses select *, so this relies on the table's column order: column 0 is
                // the row's own id, column 2 the props id and column 3 the count.
                item.Id = reader.GetInt32(0);
                // Only the id is known at this point; the catalog pass replaces this placeholder
                // SzProps with a full record.
                item.Props = new SzProps();
                item.Props.id = reader.GetInt32(2);
                sql += item.Props.id.ToString() + ",";
                item.Num = reader.GetInt32(3);
                list.Add(item);
            } while (reader.Read());

            if (sql.Length > 0)
            {
                // For example "3,5,9," becomes "3,5,9" for the in(...) list.
                sql = sql.Substring(0, sql.Length - 1);
                reader =SQLiteManager.Instance.ToDatabase("select id,name,pinyin,itemtype,isInfinite,price from sz_props where id in(" + sql + ") order by id ");
                if (reader == null || !reader.Read())
                {
                    SQLiteManager.Instance.Close();
                    return null;
                }
                // x moves through the user list in step with the catalog rows. An entry is
                // replaced only when its id matches the catalog row at the same position;
                // otherwise it keeps the placeholder that holds just the id.
                int x = 0;
                do
                {
                    SzProps item = new SzProps();
                    item.id = reader.GetInt32(0);
                    item.name = reader.GetString(1);
                    item.pinyin = reader.GetString(2);
                    // GlobalEnums.GetItemTypeByInt turns the stored integer type into the ItemType
                    // enum.
                    item.itemtype = GlobalEnums.GetItemTypeByInt(reader.GetInt32(3));
                    item.isInfinite = reader.GetBoolean(4);
                    item.price = reader.GetInt32(5);
                    if (list[x].Props.id == item.id)
                    {
                        list[x].Props = item;
                    }
                    x++;
                } while (reader.Read());
            }

            SQLiteManager.Instance.Close();
            return list;
        }
        /// <summary>
        /// 备份和还原需要调用此方法，通过道具类型获取用户道具（除开碎片）
        /// </summary>
        /// <param name="itemtype"></param>
        /// <returns></returns>
        public static List<SzUserProps> GetUserItemsByTypeID(ItemType itemtype)
        {
            // Works like GetUserItems, but keeps only rows whose item type equals itemtype and
            // whose num is above zero, so used-up items are left out; returns null when nothing
            // matches.
            long userId = DataUserInfo.GetUserId();
            SqliteDataReader reader =
                SQLiteManager.Instance.ToDatabase("select * from sz_user_props where  user_id=" + userId + " and props_id in(select id from sz_props where itemtype=" + (int)itemtype + ") and num>0 order by props_id ");
            if (reader == null || !reader.Read())
            {
                SQLiteManager.Instance.Close();
                return null;
            }
            List<SzUserProps> list = new List<SzUserProps>();
            string sql = string.Empty;
            do
            {
                SzUserProps item = new SzUserProps();
                item.Id = reader.GetInt32(0);
                item.Props = new SzProps();
                item.Props.id = reader.GetInt32(2);
                sql += item.Props.id.ToString() + ",";
                item.Num = reader.GetInt32(3);
                list.Add(item);
            } while (reader.Read());

            if (sql.Length > 0)
            {
                sql = sql.Substring(0, sql.Length - 1);
                // This catalog query leaves out price, so Props.price keeps its default. The type
                // column is not read because every row already matched itemtype.
                reader = SQLiteManager.Instance.ToDatabase("select id,name,pinyin,itemtype,isInfinite from sz_props where id in(" + sql + ") order by id ");
                if (reader == null || !reader.Read())
                {
                    SQLiteManager.Instance.Close();
                    return null;
                }
                // Pairs catalog rows with user rows by position, as GetUserItems does.
                int x = 0;
                do
                {
                    SzProps item = new SzProps();
                    item.id = reader.GetInt32(0);
                    item.name = reader.GetString(1);
                    item.pinyin = reader.GetString(2);
                    item.itemtype = itemtype;
                    item.isInfinite = reader.GetBoolean(4);
                    if (list[x].Props.id == item.id)
                    {
                        list[x].Props = item;
                    }
                    x++;
                } while (reader.Read());
            }

            SQLiteManager.Instance.Close();
            return list;
        }

        /// <summary>
        /// 《不要改此方法》 获取开启的玩具
        /// </summary>
        /// <returns></returns>
        public static List<int> GetOpenToy()
        {
            // Lists the props ids of HollowToys-type items in sz_user_props with no user_id
            // filter, so rows of every user are included; returns an empty list rather than null
            // when there are none.
            SqliteDataReader reader =
                SQLiteManager.Instance.ToDatabase("select props_id from sz_user_props where props_id in(select id from sz_props where itemtype=" + (int)ItemType.HollowToys + ")");
            List<int> lst = new List<int>();
            if (reader == null || !reader.Read())
            {
                return lst;
            }
            do
            {
                // Math.Abs turns a negative stored id into its positive value, e.g. -12 becomes
                // 12.
                lst.Add(Math.Abs(reader.GetInt32(0)));
            } while (reader.Read());
            SQLiteManager.Instance.Close();
            return lst;
        }

        /// <summary>
        /// 《不要改此方法》 换装要调用此方法，获取衣服碎片道具类型的所有数据
        /// </summary>
        /// <returns></returns>
        public static Dictionary<int, SzUserProps> GetClothTypeUserItems()
        {
            // Collects the user's Clothes, Fragment and Bag items keyed by props id, so callers
            // can look one up directly; returns null when the user has none.
            long userId = DataUserInfo.GetUserId();
            SqliteDataReader reader =
                SQLiteManager.Instance.ToDatabase("select * from sz_user_props where user_id=" + userId + " and props_id in(select id from sz_props where itemtype in(" + (int)ItemType.Clothes + "," + (int)ItemType.Fragment + "," + (int)ItemType.Bag + ")) order by props_id ");
            if (reader == null || !reader.Read())
            {
                SQLiteManager.Instance.Close();
                return null;
            }
            Dictionary<int, SzUserProps> list = new Dictionary<int, SzUserProps>();
            string sql = string.Empty;
            do
            {
                SzUserProps item = new SzUserProps();
                item.Id = reader.GetInt32(0);
                item.Props = new SzProps();
                item.Props.id = reader.GetInt32(2);
                sql += item.Props.id.ToString() + ",";
                item.Num = reader.GetInt32(3);
                // Dictionary.Add throws if the same props_id appears twice for this user, so this
                // depends on one row per user and item.
                list.Add(item.Props.id, item);
            } while (reader.Read());

            if (sql.Length > 0)
            {
                sql = sql.Substring(0, sql.Length - 1);
                // A key lookup replaces positional pairing here, so catalog row order does not
                // matter; every catalog id is a key because the in(...) list was built from those
                // keys.
                reader = SQLiteManager.Instance.ToDatabase("select id,name,pinyin,itemtype,price from sz_props where id in(" + sql + ") order by id ");
                if (reader == null || !reader.Read())
                {
                    SQLiteManager.Instance.Close();
                    return null;
                }
                int x = 0;
                do
                {
                    SzProps item = new SzProps();
                    item.id = reader.GetInt32(0);
                    item.name = reader.GetString(1);
                    item.pinyin = reader.GetString(2);
                    item.itemtype = GlobalEnums.GetItemTypeByInt(reader.GetInt32(3));
                    item.price = reader.GetInt32(4);
                    list[item.id].Props = item;
                    x++;
                } while (reader.Read());
            }
            SQLiteManager.Instance.Close();
            return list;
        }


        /// <summary>
        /// 《不要改此方法》 换装要调用此方法，根据道具ids判断用户是否有此道具
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        public static bool GetUserItemByIDS(string ids)
        {
            // Answers whether the user owns at least one of the comma-separated ids. Only whether
            // a first row exists is checked; the row contents are never read.
            long userId = DataUserInfo.GetUserId();
            // Keeps only the parts that parse as int after trimming, so " 4, x,9 " becomes "4,9"
            // and nothing else reaches the SQL text; a null ids is treated as an empty string.
            string safeIds = string.Join(",", (ids ?? string.Empty).Split(',').Select(s => s.Trim()).Where(s => { int v; return int.TryParse(s, out v); }).ToArray());
            SqliteDataReader reader = SQLiteManager.Instance.ToDatabase("select * from sz_user_props where user_id=" + userId + " and props_id in(" + safeIds + ")");
            if (reader == null || !reader.Read())
            {
                SQLiteManager.Instance.Close();
                return false;
            }
            SQLiteManager.Instance.Close();
            return true;
        }


        /// <summary>
        /// 《不要改此方法》 ，修改用户道具数量，修改本地数据库端，count: 正加负减
        /// </summary>
        /// <param name="props_id">道具编号</param>
        /// <param name="count">要操作的数量</param>
        public static void ModifyUserItem(int props_id, int count)
        {
            // count is added to the stored num. With num 3, count -3 gives 0 and the row is
            // deleted; count 2 gives 5 and the row is updated in place. When the user has no row
            // for the item, a new row is inserted with count as its num.
            long user_id = DataUserInfo.GetUserId();
            // GetUserItemByprops_id closes the connection itself before returning; the write below
            // is a separate ToDatabase call followed by its own Close.
            SzUserProps UserProps = GetUserItemByprops_id(props_id, user_id);
            if (UserProps != null)
            {
                if ((UserProps.Num + count) <= 0)
                {
                    SQLiteManager.Instance.ToDatabase("delete from sz_user_props where id=" + UserProps.Id);
                }
                else
                {
                    // The addition happens in SQL (num=num+count), so the update works from the
                    // value stored at that moment rather than the one read above.
                    SQLiteManager.Instance.ToDatabase("update sz_user_props set num=num+" + count + " where id=" + UserProps.Id);
                }
            }
            else
            {
                string sql = "insert into sz_user_props(user_id,props_id,num) values(" + user_id + "," + props_id + "," + count + ");";
                SQLiteManager.Instance.ToDatabase(sql);
            }
            SQLiteManager.Instance.Close();
        }
        /// <summary>
        /// 根据指定用户id与道具id查询用户道具数据
        /// </summary>
        /// <param name="props_id"></param>
        /// <param name="userid"></param>
        /// <returns></returns>
        public static SzUserProps GetUserItemByprops_id(int props_id, long userid)
        {
            // Returns the first matching row or null. Only Id, Num and Props.id are filled, and
            // Props.id is taken from the argument rather than from the row.
            SqliteDataReader reader = SQLiteManager.Instance.ToDatabase("select * from sz_user_props where user_id=" + userid + " and props_id=" + props_id + "");
            if (reader == null || !reader.Read())
            {
                SQLiteManager.Instance.Close();
                return null;
            }
            SzUserProps item = new SzUserProps();
            item.Id = reader.GetInt32(0);
            item.Num = reader.GetInt32(3);
            SzProps props = new SzProps();
            props.id = props_id;
            item.Props = props;
            SQLiteManager.Instance.Close();
            return item;
        }

        //需要同步的道具列表
        /// <summary>
        /// 获取需要同服务器同步数据的道具列表
        /// </summary>
        /// <returns></returns>
        public static List<SzUserProps> GetSynPropsList()
        {
            // Returns the user's items whose catalog row has is_syn = 1, as PropsId and Num pairs
            // for server sync; PropsId is set here instead of Props. An empty list means nothing
            // to sync; null means the query threw and the error was logged.
            try
            {
                long user_id = DataUserInfo.GetUserId();
                string sql = "select up.props_id,up.num from sz_user_props as up inner join sz_props as p on up.props_id = p.id where up.user_id = " + user_id + " and p.is_syn = 1;";
                List<SzUserProps> list = new List<SzUserProps>();
                SqliteDataReader reader = SQLiteManager.Instance.ToDatabase(sql);
                if (reader.Read())
                {
                    do
                    {
                        SzUserProps props = new SzUserProps();
                        props.PropsId = reader.GetInt32(0);
                        props.Num = reader.GetInt32(1);
                        list.Add(props);
                    } while (reader.Read());
                }
                SQLiteManager.Instance.Close();
                return list;
            }
            catch (Exception ex)
            {
                LogManager.ExceptionBugLog("操作数据库异常", ex, false);
            }
            return null;
        }


        /// <summary>
        /// 删除用户所有道具数据
        /// </summary>
        /// <returns></returns>
        public static bool deleteUserPropsList()
        {
            // Deletes every row of sz_user_props whatever its user_id. Returns true once the
            // statement has run, and false only when an exception was caught and logged.
            try
            {
                string sql = "delete from sz_user_props;";
                SQLiteManager.Instance.ToDatabase(sql);
                Debug.Log("清除道具数据：" + sql);
                return true;
            }
            catch (Exception ex)
            {
                LogManager.ExceptionBugLog("操作数据库异常", ex, false);
            }
            return false;
        }
        /// <summary>
        /// 批量新增用户道具
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public static bool AddPropsList(List<SzUserProps> list)
        {
            // Writes server-side items into the local table under the current user. An empty list
            // writes nothing and still returns true; a null list throws on list.Count, which is
            // caught and gives false.
            try
            {
                if (list.Count > 0)
                {
                    long user_id = DataUserInfo.GetUserId();

                    // Items 29 and 30 are each inserted with num 1 before the list entries, but
                    // only when the list is non-empty.
                    string sql = "insert into sz_user_props(user_id, props_id, num) values(" + user_id + ",29,1)";
                    SQLiteManager.Instance.ToDatabase(sql);

                    sql = "insert into sz_user_props(user_id, props_id, num) values(" + user_id + ",30,1)";
                    SQLiteManager.Instance.ToDatabase(sql);

                    for (int i = 0; i < list.Count; i++)
                    {
                        SzUserProps userProps = list[i];
                        // Each entry's PropsId and Num are used; the current user id is written,
                        // not any id held by the entry.
                        sql = "insert into sz_user_props(user_id, props_id, num) values(" + user_id + "," + userProps.PropsId + "," + userProps.Num + ")";
                        SQLiteManager.Instance.ToDatabase(sql);
                    }
                    Debug.Log("用户重新登录后把服务器端的《道具数据》写入本地数据库");
                }
                return true;
            }
            catch (Exception ex)
            {
                LogManager.ExceptionBugLog("操作数据库异常", ex, false);
            }
            return false;
        }
    
}

/*
 * Manages the current user's animals in sz_user_animal. It provides single updates and inserts, a
 * bulk insert of a list received after login, a full wipe, a reset of all states to 0, and two
 * readers: one counts animals per type in a scene and one lists them. Rows are tied to the user
 * through DataUserInfo.GetUserId, except that UpdateUserAnimal targets a row by id and
 * deleteUserAnimalList clears every user's rows. Most methods log exceptions and return false or
 * null instead of throwing.
 */
using UnityEngine;
using Mono.Data.Sqlite;
using System;
using System.Collections.Generic;

public class DataUserAnimal {

    public DataUserAnimal() { }

    /// <summary>
    /// 更新用户动物
    /// </summary>
    /// <param name="animalState"></param>
    /// <param name="id"></param>
    /// <returns></returns>
    public static bool UpdateUserAnimal(int animalState, int id)
    {
        try
        {
            // A true result only means no exception was raised. It does not show whether a row
            // with this id existed.
            string sql = "update sz_user_animal set animal_state = " + animalState + " where id = " + id + ";";
            SQLiteManager.Instance.ToDatabase(sql);
            SQLiteManager.Instance.Close();
            return true;
        }
        catch (Exception e)
        {
            LogManager.ExceptionBugLog("操作数据库异常", e, false);
        }
        return false;
    }

    public static bool AddUserAnimal(SzUserAnimal obj)
    {
        try {
            long userId = DataUserInfo.GetUserId();
            // user_id comes from the current user, not from obj, so any UserId set on the object
            // is not used.
            string sql = "insert into sz_user_animal(animal_type, animal_state, user_id, scene_type) values(" + obj.AnimalType + ", " + obj.AnimalState + ", " + userId + ", " + obj.SceneType + ")"; ;
            SQLiteManager.Instance.ToDatabase(sql);
            SQLiteManager.Instance.Close();
            return true;
        } catch(Exception e)
        {
            LogManager.ExceptionBugLog("操作数据库异常", e, false);
        }
        return false;
    }
    /// <summary>
    /// 插入服务器端获取的该用户动物数据到本地数据库
    /// </summary>
    /// <param name="list"></param>
    /// <returns></returns>
    public static bool AddAnimalList(List<SzUserAnimal> list)
    {
        try
        {
            // An empty list inserts nothing and still returns true.
            if (list.Count > 0)
            {
                long userId = DataUserInfo.GetUserId();
                for (int i = 0; i < list.Count; i++)
                {
                    SzUserAnimal item = list[i];
                    // Each item becomes its own insert statement carrying the current user's id,
                    // so the whole list is stored for that user whatever the items hold.
                    string sql = "insert into sz_user_animal(animal_type, animal_state, user_id, scene_type) values(" + item.AnimalType + ", " + item.AnimalState + ", " + userId + ", " + item.SceneType + ");"; ;
                    SQLiteManager.Instance.ToDatabase(sql);
                }
            }
            Debug.Log("用户重新登录后把服务器端的《动物数据》写入本地数据库");
            return true;
        }
        catch (Exception e)
        {
            LogManager.ExceptionBugLog("操作数据库异常", e, false);
        }
        return false;


    }



    /// <summary>
    /// 清除本地用户上次的动物数据
    /// </summary>
    /// <returns></returns>
    public static bool deleteUserAnimalList()
    {
        try
        {
            //清除所有用户的数据，保证安全性
            string sql = "delete from sz_user_animal;";

            SQLiteManager.Instance.ToDatabase(sql);
            Debug.Log("清除动物数据：" + sql);
            return true;
        }
        catch (Exception e)
        {
            LogManager.ExceptionBugLog("操作数据库异常", e, false);
        }
        return false;
    }

    /// <summary>
    /// 重置该用户下所以动物状态
    /// </summary>
    /// <returns></returns>
    public static bool RefreshAnimalStatus()
    {
        long userId = DataUserInfo.GetUserId();

        // Every animal of this user goes back to state 0. A false result means the user had no
        // animals or the reader was null.
        string sql = "update sz_user_animal set animal_state=0 where user_id=" + userId.ToString();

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
    /// 每种动物的数量
    /// </summary>
    /// <param name="sceneType"></param>
    /// <returns>字典--animal_num动物数量+animal_type动物类型</returns>
    public static List<Dictionary<string, int>> GetData(int sceneType)
    {
        try
        {
            long userId = DataUserInfo.GetUserId();

            // Grouping by animal_type gives one row per type. For example, three animals of type 2
            // and one of type 5 produce {animal_num 3, animal_type 2} and {animal_num 1,
            // animal_type 5}.
            string sql = "select count(id) as animal_num,animal_type from sz_user_animal where user_id =" + userId + " and scene_type =" + sceneType + " group by animal_type;";

            SqliteDataReader reader = SQLiteManager.Instance.ToDatabase(sql);

            List<Dictionary<string, int>> dicList = new List<Dictionary<string, int>>();
            // Unlike most readers in this code, an empty result here gives an empty list rather
            // than null. GetUserAnimalList below behaves the same way.
            if (reader.Read())
            {
                do
                {
                    Dictionary<string, int> dic = new Dictionary<string, int>();
                    dic.Add("animal_num", reader.GetInt32(0));
                    dic.Add("animal_type", reader.GetInt32(1));
                    dicList.Add(dic);
                } while (reader.Read());
            }

            SQLiteManager.Instance.Close();
            return dicList;
        }
        catch (Exception e)
        {
            LogManager.ExceptionBugLog("操作数据库异常", e, false);
        }
        return null;
    }

    /// <summary>
    /// 动物列表
    /// </summary>
    /// <param name="sceneType"></param>
    /// <returns>SzUserAnimal</returns>
    public static List<SzUserAnimal> GetUserAnimalList(int sceneType)
    {
        try
        {
            long userId = DataUserInfo.GetUserId();

            // The inner join leaves out animals whose type has no matching row in sz_animal.
            string sql = "select ua.id,ua.animal_type, ua.animal_state, ua.user_id, ua.scene_type ,a.name from sz_user_animal as ua inner join sz_animal as a on ua.animal_type = a.id where ua.user_id = " + userId + " and ua.scene_type = " + sceneType + ";";

            SqliteDataReader reader = SQLiteManager.Instance.ToDatabase(sql);

            List<SzUserAnimal> listAnimal = new List<SzUserAnimal>();
            // An empty scene returns an empty list; null is returned only when an exception is
            // logged.
            if (reader.Read())
            {
                do
                {
                    SzUserAnimal obj = new SzUserAnimal();
                    obj.Id = reader.GetInt32(0);
                    obj.AnimalType = reader.GetInt32(1);
                    obj.AnimalState = reader.GetInt32(2);
                    obj.UserId = reader.GetInt32(3);
                    obj.SceneType = reader.GetInt32(4);
                    listAnimal.Add(obj);
                } while (reader.Read());

            }

            SQLiteManager.Instance.Close();
            return listAnimal;
        }
        catch (Exception e)
        {
            LogManager.ExceptionBugLog("操作数据库异常", e, false);
        }
        return null;
    }
    

}

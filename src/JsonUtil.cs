using System.Collections.Generic;
using System.Globalization;
using System.IO;
using LitJson;
using UnityEngine;

public class JsonUtil
{
    /// <summary>
    /// Reads the stroke file MakeManager saves for a word, streamingAssets/&lt;wordId&gt;.json:
    /// [{"xie":[{"x":"..","y":".."}],"bh":".."}]. Returns each stroke's points in order, and the
    /// stroke type ids ("bh") in the same order through strokeTypes.
    /// </summary>
    public static List<List<Vector2>> GetWordXieData(int wordId, out List<int> strokeTypes)
    {
        string json = File.ReadAllText(Application.streamingAssetsPath + "/" + wordId + ".json");
        JsonData strokes = JsonMapper.ToObject(json);

        List<List<Vector2>> points = new List<List<Vector2>>();
        strokeTypes = new List<int>();
        for (int i = 0; i < strokes.Count; i++)
        {
            JsonData xie = strokes[i]["xie"];
            List<Vector2> stroke = new List<Vector2>();
            for (int j = 0; j < xie.Count; j++)
            {
                float x = float.Parse(xie[j]["x"].ToString(), CultureInfo.InvariantCulture);
                float y = float.Parse(xie[j]["y"].ToString(), CultureInfo.InvariantCulture);
                stroke.Add(new Vector2(x, y));
            }
            points.Add(stroke);
            strokeTypes.Add(int.Parse(strokes[i]["bh"].ToString()));
        }
        return points;
    }
}

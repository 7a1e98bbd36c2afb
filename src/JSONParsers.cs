using System.Collections.Generic;
using Prime31;

/// <summary>
/// Reads the stats server's answers.
/// </summary>
public static class JSONParsers
{
    /// <summary>
    /// The answer to a "get" request, {"values":[{"id":"..","data":[scores]}]}, as scores by id.
    /// </summary>
    public static Dictionary<string, int[]> ParsingScore(string answer)
    {
        Dictionary<string, int[]> result = new Dictionary<string, int[]>();
        foreach (object value in (List<object>)answer.dictionaryFromJson()["values"])
        {
            Dictionary<string, object> player = (Dictionary<string, object>)value;
            List<object> data = (List<object>)player["data"];
            int[] scores = new int[data.Count];
            for (int i = 0; i < data.Count; i++)
            {
                scores[i] = System.Convert.ToInt32(data[i]);
            }
            result[player["id"].ToString()] = scores;
        }
        return result;
    }
}

using System.Collections.Generic;
using Prime31;

/// <summary>
/// Reads the stats server's answers.
/// </summary>
public static class JSONParsers
{
    /// <summary>
    /// The answer to a "get" request, {"values":[{"id":"..","data":[scores]}]}, as scores by id.
    /// Anything else gives an empty dictionary.
    /// </summary>
    public static Dictionary<string, int[]> ParsingScore(string answer)
    {
        Dictionary<string, int[]> result = new Dictionary<string, int[]>();
        Dictionary<string, object> json = answer == null ? null : answer.dictionaryFromJson();
        if (json == null || !(json.ContainsKey("values") && json["values"] is List<object>))
        {
            return result;
        }
        foreach (object value in (List<object>)json["values"])
        {
            Dictionary<string, object> player = value as Dictionary<string, object>;
            if (player == null || !player.ContainsKey("id") || !(player.ContainsKey("data") && player["data"] is List<object>))
            {
                continue;
            }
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

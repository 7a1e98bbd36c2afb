// Stand-in for the game's stats server behind JSONControll (JSONControll.serverURL), on 127.0.0.1 (HttpListener).
// POST bodies:
//   {"type":"put","values":{"id":"..","data":[60 scores]}}  stores that player's scores, answers {"result":"ok"}
//   {"type":"get","values":["id",..]}  answers {"values":[{"id":"..","data":[..]},..]} for the ids it has
// Started with a file, it reads the stored scores from it ({"id":[scores],..}) and writes them back on each put.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

public class StatsServer
{
    // The stored scores by player id; lock it when reading while the server runs.
    public Dictionary<string, int[]> scores = new Dictionary<string, int[]>();
    int port;
    string file;

    HttpListener _listener;
    Task _loop;

    public string url { get { return "http://127.0.0.1:" + port + "/"; } }

    public void start(int port, string file = null)
    {
        this.port = port;
        this.file = file;
        if (file != null && File.Exists(file))
        {
            scores = JsonSerializer.Deserialize<Dictionary<string, int[]>>(File.ReadAllText(file));
        }
        _listener = new HttpListener();
        _listener.Prefixes.Add(url);
        _listener.Start();
        _loop = Task.Run(serve);
    }

    public void stop()
    {
        _listener.Close();
        try
        {
            _loop.Wait(1000);
        }
        catch (AggregateException)
        {
        }
    }

    async Task serve()
    {
        HttpListener listener = _listener;
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try
            {
                context = await listener.GetContextAsync();
            }
            catch (Exception)
            {
                // Closed by stop().
                return;
            }
            handle(context);
        }
    }

    void handle(HttpListenerContext context)
    {
        string body;
        using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
        {
            body = reader.ReadToEnd();
        }
        int status = 200;
        string reply;
        try
        {
            reply = answer(body);
        }
        catch (Exception e)
        {
            status = 400;
            reply = JsonSerializer.Serialize(new Dictionary<string, string> { { "error", e.Message } });
        }

        byte[] bytes = Encoding.UTF8.GetBytes(reply);
        context.Response.StatusCode = status;
        context.Response.ContentType = "application/json";
        context.Response.ContentLength64 = bytes.Length;
        context.Response.OutputStream.Write(bytes, 0, bytes.Length);
        context.Response.Close();
    }

    string answer(string body)
    {
        using (JsonDocument document = JsonDocument.Parse(body))
        {
            JsonElement root = document.RootElement;
            string type = root.GetProperty("type").GetString();
            JsonElement values = root.GetProperty("values");
            if (type == "put")
            {
                string id = values.GetProperty("id").GetString();
                List<int> data = new List<int>();
                foreach (JsonElement score in values.GetProperty("data").EnumerateArray())
                {
                    data.Add(score.GetInt32());
                }
                lock (scores)
                {
                    scores[id] = data.ToArray();
                    if (file != null)
                    {
                        File.WriteAllText(file, JsonSerializer.Serialize(scores));
                    }
                }
                return "{\"result\":\"ok\"}";
            }
            if (type == "get")
            {
                List<object> found = new List<object>();
                lock (scores)
                {
                    foreach (JsonElement idElement in values.EnumerateArray())
                    {
                        string id = idElement.GetString();
                        if (scores.ContainsKey(id))
                        {
                            Dictionary<string, object> entry = new Dictionary<string, object>();
                            entry["id"] = id;
                            entry["data"] = scores[id];
                            found.Add(entry);
                        }
                    }
                }
                Dictionary<string, object> reply = new Dictionary<string, object>();
                reply["values"] = found;
                return JsonSerializer.Serialize(reply);
            }
            throw new InvalidDataException("unknown type " + type);
        }
    }
}

/*
 * Posts a JSON body to the game server, whose address is the setting GAME_SERVER (by default this
 * machine). Code 0 hands the answer's data to ok; any other code, or no answer, goes to err.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Text;

public static class RequestUtils
{
    private static readonly HttpClient client = new HttpClient();

    public static void Request(string path, JSONObject body, Action<JSONObject> ok, Action<int, string> err)
    {
        string server = Environment.GetEnvironmentVariable("GAME_SERVER") ?? "http://127.0.0.1:5080/";
        JSONObject res;
        try
        {
            HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, server + path)
            {
                Content = new StringContent((body ?? new JSONObject()).ToString(), Encoding.UTF8, "application/json")
            };
            request.Headers.Add("token", GameMain.GetInstance().GetGameData().playerInfo.token);
            res = new JSONObject(new StreamReader(client.Send(request).Content.ReadAsStream()).ReadToEnd());
        }
        catch (Exception e)
        {
            err(-1, e.Message);
            return;
        }
        if (res["code"].ToInt() == 0)
        {
            ok(res["data"]);
        }
        else
        {
            err(res["code"].ToInt(), res["msg"].str);
        }
    }
}

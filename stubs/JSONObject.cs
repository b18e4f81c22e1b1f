/*
 * Stand-in for the JSONObject asset: a JSON tree whose parsing and printing are handed to
 * System.Text.Json.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

public class JSONObject
{
    static readonly JsonSerializerOptions Options = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
    readonly JsonNode node;

    public JSONObject() { node = new JsonObject(); }
    public JSONObject(string json) { node = JsonNode.Parse(json); }
    JSONObject(JsonNode node) { this.node = node; }

    public void AddField(string name, string value) => node[name] = value;
    public void AddField(string name, int value) => node[name] = value;
    public void AddField(string name, bool value) => node[name] = value;
    public void AddField(string name, float value) => node[name] = value;
    /// <summary>
    /// This stub stores a deep copy, so later changes to the added object do not show here; the
    /// asset's AddField stores the object itself.
    /// </summary>
    public void AddField(string name, JSONObject value) => node[name] = value?.node.DeepClone();

    public JSONObject this[string name] => node is JsonObject o && o[name] != null ? new JSONObject(o[name]) : null;
    public bool HasField(string name) => node is JsonObject o && o.ContainsKey(name);
    public List<string> keys => node is JsonObject o ? o.Select(p => p.Key).ToList() : new List<string>();
    public List<JSONObject> list => node is JsonArray a ? a.Select(n => new JSONObject(n)).ToList() : new List<JSONObject>();
    public string str => node is JsonValue v && v.TryGetValue(out string s) ? s : null;
    public bool b => node.GetValue<bool>();
    public int ToInt() => (int)double.Parse(node.ToJsonString(), CultureInfo.InvariantCulture);
    public override string ToString() => node.ToJsonString(Options);
}

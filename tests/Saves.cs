using System.Linq;
using System.Text.Json;

/// <summary>
/// Pieces of hand-made saves, and what a save holds after a run.
/// </summary>
public static class Saves
{
    public static string Cleared(int count) =>
        string.Join(",", Enumerable.Range(1001, count).Select(id => $"{{\"ID\":{id},\"ClearCount\":1}}"));

    public static string Own(string id, int level) => $"{{\"ID\":\"{id}\",\"Level\":{level},\"IsUnlock\":true}}";

    public static string Students(params int[] books) =>
        string.Join(",", books.Select((b, i) => $"{{\"sex\":{i % 2},\"nowBookNumber\":{b}}}"));

    /// <summary>A save with cleared levels and students, plus more play state and player data.</summary>
    public static string Classroom(int cleared, string students, string playState = "", string playerData = "") =>
        $"{{\"PlayState\":{{\"PlayRiddleStates\":{{\"_List\":[{Cleared(cleared)}]}}{playState}}}," +
        $"\"PlayerData\":{{\"studentTotal\":[{students}]{playerData}}}}}";

    public static JsonElement PlayerData(Host host) =>
        JsonDocument.Parse(host.ReadSave("save.json")).RootElement.GetProperty("PlayerData");

    public static int[] Books(Host host) =>
        PlayerData(host).GetProperty("studentTotal").EnumerateArray().Select(x => x.GetProperty("nowBookNumber").GetInt32()).ToArray();
}

// Stand-in for the game's web servers and master server (not the real ones): the data they
// keep. Players, ad click counts and version numbers live in a JSON file; hosts live in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Servers
{
    public sealed class Player
    {
        public string UniqueId { get; set; }
        public string Name { get; set; }
        public int Dna { get; set; }
        public int Pp { get; set; }
        public string Pack { get; set; }
        public string DeviceModel { get; set; }
    }

    public sealed class Host
    {
        public string Guid, GameType, GameName, Comment, Ip;
        public int Port, ConnectedPlayers, PlayerLimit, PasswordProtected;
    }

    public sealed class ServerData
    {
        private static readonly JsonSerializerOptions Json = new JsonSerializerOptions
        {
            WriteIndented = true,
            PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
        };

        public List<Player> Players { get; set; } = new List<Player>();
        public Dictionary<int, int> AdClicks { get; set; } = new Dictionary<int, int>();
        public Dictionary<int, int> AdAfterClicks { get; set; } = new Dictionary<int, int>();
        // Version number per section the version check posts. "rpg" starts at the version the
        // game compares itself against (staticV.thisVersion), so its lobby lets it in.
        public Dictionary<string, string> Versions { get; set; }

        [JsonIgnore] public string FilePath;
        [JsonIgnore] public List<Host> Hosts = new List<Host>();

        public static ServerData Load(string path)
        {
            ServerData data = null;
            if (File.Exists(path))
                data = JsonSerializer.Deserialize<ServerData>(File.ReadAllText(path), Json);
            data = data ?? new ServerData();
            data.Players = data.Players ?? new List<Player>();
            data.Players.RemoveAll(p => p == null || string.IsNullOrEmpty(p.UniqueId));
            data.AdClicks = data.AdClicks ?? new Dictionary<int, int>();
            data.AdAfterClicks = data.AdAfterClicks ?? new Dictionary<int, int>();
            data.Versions = data.Versions ?? new Dictionary<string, string> { { "rpg", "1.19" } };
            data.FilePath = path;
            data.Save();
            return data;
        }

        // Writes a temporary file beside the data file and moves it over, so the file is whole.
        public void Save()
        {
            string dir = Path.GetDirectoryName(FilePath);
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            string temp = FilePath + ".tmp";
            File.WriteAllText(temp, JsonSerializer.Serialize(this, Json));
            File.Move(temp, FilePath, true);
        }
    }

    public static class Ads
    {
        // One house ad a line: id|name|url|info|r|g|b|imageurl. Blank lines and '#' lines skipped.
        public static List<string[]> Load(string path)
        {
            var ads = new List<string[]>();
            int lineNo = 0;
            foreach (string raw in File.ReadAllLines(path))
            {
                lineNo++;
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#", StringComparison.Ordinal)) continue;
                string[] fields = line.Split('|');
                if (fields.Length != 8 || !int.TryParse(fields[0], out _)
                    || !int.TryParse(fields[4], out _) || !int.TryParse(fields[5], out _) || !int.TryParse(fields[6], out _))
                    throw new FormatException(path + " line " + lineNo + ": want id|name|url|info|r|g|b|imageurl");
                ads.Add(fields);
            }
            return ads;
        }
    }
}

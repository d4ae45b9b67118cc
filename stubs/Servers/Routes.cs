// Stand-in for the game's web servers and master server (not the real ones): what each path
// answers. Requests keep the path and form fields of the game's own URLs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;

namespace Servers
{
    public sealed class Routes
    {
        private const int DefaultLimit = 100;
        private readonly object gate = new object();
        private readonly ServerData data;
        private readonly List<string[]> ads;

        public Routes(ServerData data, List<string[]> ads)
        {
            this.data = data;
            this.ads = ads;
        }

        public Reply Handle(string method, string path, Dictionary<string, string> form, HttpListenerRequest request)
        {
            if (path.EndsWith(".png", StringComparison.OrdinalIgnoreCase))
                return new Reply { Status = 200, ContentType = "image/png", Body = Png.Blank };
            lock (gate)
            {
                switch (path.ToLowerInvariant())
                {
                    case "/highscores/scoresrrpg2.php": return Reply.Text(Scores(form));
                    case "/highscores/rrpgpacks.php": return Reply.Text(Packs());
                    case "/versioncontrol/versioncontrol.php": return Reply.Text(Version(form));
                    case "/servers/serverip.php": return Reply.Text(request.LocalEndPoint.Address.ToString());
                    case "/adste/adste.php": return Reply.Text(AdSte(form));
                    case "/masterserver/register": return Reply.Text(Register(form, request));
                    case "/masterserver/unregister": return Reply.Text(Unregister(form));
                    case "/masterserver/list": return Reply.Text(HostList(form));
                    default: return Reply.Text("not found", 404);
                }
            }
        }

        private static string Field(Dictionary<string, string> form, string name)
        {
            return form.TryGetValue(name, out string value) ? value : null;
        }

        // Scores and packs are shown one a line and packs are split on '|', so neither may
        // carry line breaks, tabs or pipes.
        private static string Clean(string text)
        {
            if (text == null) return string.Empty;
            var sb = new StringBuilder(text.Length);
            foreach (char c in text) sb.Append(c == '|' || c == '\t' || c == '\r' || c == '\n' ? ' ' : c);
            return sb.ToString().Trim();
        }

        private static bool IsPackless(string pack)
        {
            return pack.Length == 0 || string.Equals(pack, "Packless", StringComparison.OrdinalIgnoreCase);
        }

        // ScoresRRPG2.php: a form with uniqueID stores that player and answers "done" (fields left
        // out keep their stored values); any other request answers the board, best DNA first, one
        // "name   pack   dna" line a player.
        private string Scores(Dictionary<string, string> form)
        {
            if (form.ContainsKey("uniqueID"))
            {
                string uid = Clean(Field(form, "uniqueID"));
                if (uid.Length == 0) return "error: no uniqueID";
                int dna = 0, pp = 0;
                if (form.ContainsKey("dna") && !int.TryParse(Field(form, "dna"), out dna)) return "error: dna is not a number";
                if (form.ContainsKey("pp") && !int.TryParse(Field(form, "pp"), out pp)) return "error: pp is not a number";
                Player player = data.Players.FirstOrDefault(p => p.UniqueId == uid);
                if (player == null)
                {
                    player = new Player { UniqueId = uid, Name = string.Empty, Pack = "Packless", DeviceModel = string.Empty };
                    data.Players.Add(player);
                }
                if (form.ContainsKey("name")) player.Name = Clean(Field(form, "name"));
                if (form.ContainsKey("dna")) player.Dna = dna;
                if (form.ContainsKey("pp")) player.Pp = pp;
                if (form.ContainsKey("pack")) player.Pack = IsPackless(Clean(Field(form, "pack"))) ? "Packless" : Clean(Field(form, "pack"));
                if (form.ContainsKey("deviceModel")) player.DeviceModel = Clean(Field(form, "deviceModel"));
                data.Save();
                return "done";
            }
            if (!int.TryParse(Field(form, "limit"), out int limit) || limit < 0) limit = DefaultLimit;
            var lines = data.Players
                .OrderByDescending(p => p.Dna).ThenBy(p => p.Name, StringComparer.Ordinal)
                .Take(limit)
                .Select(p => p.Name + "   " + p.Pack + "   " + p.Dna);
            return string.Join("\n", lines);
        }

        // RRPGPacks.php: every pack with members, most pack points first (the first is the dearest
        // to join), each "- Name -\nMembers: N  PP: P" followed by '|'.
        private string Packs()
        {
            var sb = new StringBuilder();
            var packs = data.Players
                .Where(p => !IsPackless(p.Pack ?? string.Empty))
                .GroupBy(p => p.Pack, StringComparer.Ordinal)
                .Select(g => new { Name = g.Key, Members = g.Count(), Points = g.Sum(p => (long)p.Pp) })
                .OrderByDescending(g => g.Points).ThenByDescending(g => g.Members).ThenBy(g => g.Name, StringComparer.Ordinal);
            foreach (var pack in packs)
                sb.Append("- ").Append(pack.Name).Append(" -\nMembers: ").Append(pack.Members)
                  .Append("  PP: ").Append(pack.Points).Append('|');
            return sb.ToString();
        }

        // VersionControl.php: the version kept for the posted section, or nothing if none is kept.
        private string Version(Dictionary<string, string> form)
        {
            string section = Field(form, "section") ?? string.Empty;
            return data.Versions.TryGetValue(section, out string version) ? version : string.Empty;
        }

        // AdSte.php: adNumber 0 gives the number of ads, N gives ad N (1-based line of ads.txt);
        // with a clicks or afterClicks field it counts one for ad N instead.
        private string AdSte(Dictionary<string, string> form)
        {
            if (!int.TryParse(Field(form, "adNumber"), out int number)) return "error: adNumber is not a number";
            bool known = number >= 1 && number <= ads.Count;
            Dictionary<int, int> counter = form.ContainsKey("clicks") ? data.AdClicks
                : form.ContainsKey("afterClicks") ? data.AdAfterClicks : null;
            if (counter != null)
            {
                if (!known) return "error: no ad " + number;
                counter[number] = (counter.TryGetValue(number, out int count) ? count : 0) + 1;
                data.Save();
                return "done";
            }
            if (number == 0) return ads.Count.ToString();
            return known ? string.Join("|", ads[number - 1]) : string.Empty;
        }

        // Master server: hosts by guid, in memory only. A list line holds, TAB-separated:
        // guid, gameType, gameName, comment, ip, port, connectedPlayers, playerLimit, passwordProtected.
        private static string HostField(string text)
        {
            return (text ?? string.Empty).Replace('\t', ' ').Replace('\r', ' ').Replace('\n', ' ');
        }

        private string Register(Dictionary<string, string> form, HttpListenerRequest request)
        {
            var host = new Host
            {
                Guid = HostField(Field(form, "guid")),
                GameType = HostField(Field(form, "gameType")),
                GameName = HostField(Field(form, "gameName")),
                Comment = HostField(Field(form, "comment")),
                Ip = HostField(Field(form, "ip")).Trim(),
            };
            if (host.Guid.Length == 0) return "error: no guid";
            if (!int.TryParse(Field(form, "port"), out host.Port) || host.Port < 0 || host.Port > 65535)
                return "error: bad port";
            if (!int.TryParse(Field(form, "connectedPlayers") ?? "0", out host.ConnectedPlayers))
                return "error: bad connectedPlayers";
            if (!int.TryParse(Field(form, "playerLimit") ?? "0", out host.PlayerLimit))
                return "error: bad playerLimit";
            string password = (Field(form, "passwordProtected") ?? "0").Trim();
            host.PasswordProtected = password == "1" || password.Equals("true", StringComparison.OrdinalIgnoreCase) ? 1 : 0;
            if (host.Ip.Length == 0) host.Ip = request.RemoteEndPoint.Address.ToString();
            int index = data.Hosts.FindIndex(h => h.Guid == host.Guid);
            if (index >= 0) data.Hosts[index] = host;
            else data.Hosts.Add(host);
            return "done";
        }

        private string Unregister(Dictionary<string, string> form)
        {
            string guid = HostField(Field(form, "guid"));
            data.Hosts.RemoveAll(h => h.Guid == guid);
            return "done";
        }

        private string HostList(Dictionary<string, string> form)
        {
            string gameType = Field(form, "gameType");
            var sb = new StringBuilder();
            foreach (Host h in data.Hosts)
            {
                if (gameType != null && h.GameType != gameType) continue;
                sb.Append(string.Join("\t", h.Guid, h.GameType, h.GameName, h.Comment, h.Ip,
                    h.Port, h.ConnectedPlayers, h.PlayerLimit, h.PasswordProtected)).Append('\n');
            }
            return sb.ToString();
        }
    }
}

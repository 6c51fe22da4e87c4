// Stand-in for the game server's player table: one record per device uuid, in memory, saved to a JSON file when --data names one.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

public class UserStore
{
    static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true };
    readonly string file;
    Dictionary<string, UserRecord> users = new Dictionary<string, UserRecord>();

    public UserStore(string file)
    {
        this.file = file;
        if (file != null && File.Exists(file))
        {
            users = JsonSerializer.Deserialize<Dictionary<string, UserRecord>>(File.ReadAllText(file), options);
        }
    }

    public static string Now()
    {
        return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
    }

    public UserRecord Get(string uuid)
    {
        UserRecord r;
        return users.TryGetValue(uuid, out r) ? r : null;
    }

    public UserRecord Create(string uuid, string pid)
    {
        int id = 0;
        foreach (UserRecord u in users.Values)
        {
            id = Math.Max(id, int.Parse(u.user_id));
        }
        UserRecord r = new UserRecord();
        r.user_id = (id + 1).ToString();
        r.pid = pid;
        r.uuid = uuid;
        r.created = r.updated = Now();
        r.energy_time = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        users[uuid] = r;
        return r;
    }

    public bool Remove(string uuid)
    {
        bool removed = users.Remove(uuid);
        Save();
        return removed;
    }

    public void Save()
    {
        if (file != null)
        {
            File.WriteAllText(file, JsonSerializer.Serialize(users, options));
        }
    }
}

public class LevelRecord
{
    public int level;
    public int score;
    public int star;
}

public class UserRecord
{
    // Coins granted by /api/pay per shop_id (the amounts the client adds for each coin pack).
    public static readonly Dictionary<int, int> ShopCoins = new Dictionary<int, int> { { 1, 66 }, { 2, 356 }, { 3, 1506 }, { 4, 3396 } };
    // Item id that the daily reward table uses for coins; the game's Item_Config must give this id the type Gold.
    public const int GoldId = 13;
    // The 7-day login reward table: day -> item id -> count.
    public static readonly Dictionary<int, Dictionary<string, int>> DayPacks = new Dictionary<int, Dictionary<string, int>> {
        { 1, new Dictionary<string, int> { { "13", 50 } } },
        { 2, new Dictionary<string, int> { { "1", 1 } } },
        { 3, new Dictionary<string, int> { { "13", 100 } } },
        { 4, new Dictionary<string, int> { { "2", 1 } } },
        { 5, new Dictionary<string, int> { { "13", 150 } } },
        { 6, new Dictionary<string, int> { { "3", 1 } } },
        { 7, new Dictionary<string, int> { { "13", 300 }, { "4", 1 } } } };

    public string user_id;
    public string nickname = "";
    public string pid = "1";
    public string uuid;
    public string openid = "";
    public string area = "";
    public int score;
    // What a fresh account starts with on the client (ConnectionManager.InitPlayerInfo).
    public int money = 88;
    public int energy = 29;
    public int energy_time;
    public string area_lock = "1_1,2_0,3_0,4_0,5_0";
    public string created;
    public string updated;
    public string tools = "1_1,2_1,3_1,4_1,5_1,6_1,7_1,8_1,9_1,12_1";
    // Coin packs paid for ("shop_id_count,...") and tools bought with coins ("tool_id_count,...").
    public string packs = "";
    public string bought = "";
    public List<LevelRecord> levels = new List<LevelRecord>();
    // Daily reward: today_n is the day of the 7-day run of daily logins, reward_n the next day's reward to take.
    public int today_n;
    public int reward_n = 1;
    public string last_login_date = "";
    public string reward_date = "";

    static string Today(int addDays = 0)
    {
        return DateTime.Now.AddDays(addDays).ToString("yyyy-MM-dd");
    }

    // First login of a day: the next day of the run, or a new run after a missed day or after day 7.
    public void CountLoginDay()
    {
        if (last_login_date == Today())
        {
            return;
        }
        if (last_login_date == Today(-1) && today_n < 7)
        {
            today_n++;
        }
        else
        {
            today_n = 1;
            reward_n = 1;
        }
        last_login_date = Today();
    }

    // Hands out the reward of day reward_n once a day; its coins go to money (the client adds them locally without telling the server).
    public bool TakeDayReward()
    {
        if (reward_date == Today() || !DayPacks.ContainsKey(reward_n))
        {
            return false;
        }
        foreach (KeyValuePair<string, int> item in DayPacks[reward_n])
        {
            if (item.Key == GoldId.ToString())
            {
                money += item.Value;
            }
        }
        reward_n++;
        reward_date = Today();
        return true;
    }

    public void SetLevel(int level, int score, int star)
    {
        LevelRecord lv = levels.Find(l => l.level == level);
        if (lv == null)
        {
            lv = new LevelRecord { level = level };
            levels.Add(lv);
            levels.Sort((a, b) => a.level.CompareTo(b.level));
        }
        lv.score = Math.Max(lv.score, score);
        lv.star = Math.Max(lv.star, star);
    }

    // Adds n to the count of id in an "id_count,id_count" list.
    public static string AddCount(string list, int id, int n)
    {
        List<string> parts = new List<string>();
        bool found = false;
        foreach (string part in list.Split(',', StringSplitOptions.RemoveEmptyEntries))
        {
            string[] idCount = part.Split('_');
            if (idCount[0] == id.ToString())
            {
                parts.Add(id + "_" + (int.Parse(idCount[1]) + n));
                found = true;
            }
            else
            {
                parts.Add(part);
            }
        }
        if (!found)
        {
            parts.Add(id + "_" + n);
        }
        return string.Join(",", parts);
    }

    // The record under the field names ConnectionManager.PlayerInfoFromServer / PlayerLevelDataFromServer read.
    public Dictionary<string, object> LoginData()
    {
        List<object> levelList = new List<object>();
        foreach (LevelRecord lv in levels)
        {
            levelList.Add(new Dictionary<string, object> { { "level", lv.level.ToString() }, { "score", lv.score.ToString() }, { "star", lv.star.ToString() } });
        }
        return new Dictionary<string, object> {
            { "user_id", user_id }, { "nickname", nickname }, { "pid", pid }, { "uuid", uuid }, { "openid", openid }, { "area", area },
            { "score", score }, { "money", money }, { "energy", energy }, { "energy_time", energy_time }, { "area_lock", area_lock },
            { "created", created }, { "updated", updated }, { "tools", tools }, { "packs", packs }, { "levels", levelList } };
    }

    // The reward table as ConnectionManager.GetDailyGiftInfo reads it: day keys "d1".."d7"; login 1 = that day's login is past
    // or today's reward was taken, status 1 = that day's reward was taken.
    public Dictionary<string, object> RewardData()
    {
        Dictionary<string, object> pack = new Dictionary<string, object>();
        foreach (KeyValuePair<int, Dictionary<string, int>> day in DayPacks)
        {
            bool loginUsed = day.Key < today_n || (day.Key == today_n && reward_date == Today());
            pack["d" + day.Key] = new Dictionary<string, object> { { "login", loginUsed ? 1 : 0 }, { "status", day.Key < reward_n ? 1 : 0 }, { "pack", day.Value } };
        }
        return new Dictionary<string, object> { { "today_n", today_n }, { "reward_n", reward_n }, { "pack", pack } };
    }
}

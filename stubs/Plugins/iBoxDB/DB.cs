// Stand-in for iBoxDB (iBoxDB.LocalServer): a small embedded store of keyed tables, one JSON file per database number under the folder DB.Root names; Insert/Update/Delete and the query forms the app uses.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace iBoxDB.LocalServer
{
    public class DB
    {
        static string s_Root = ".";
        static readonly JsonSerializerOptions s_Json = new JsonSerializerOptions { IncludeFields = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        readonly Config m_Config = new Config();
        readonly Dictionary<string, List<JsonObject>> m_Tables = new Dictionary<string, List<JsonObject>>();
        readonly string m_File;

        /// <summary>The folder the database files go in; set before a DB is made.</summary>
        public static void Root(string path) { s_Root = path; }

        public DB(long address)
        {
            m_File = Path.Combine(s_Root, "db" + address + ".box.json");
        }

        public Config GetConfig() { return m_Config; }

        /// <summary>The store keeps everything in memory and has no cache to size.</summary>
        public Config MinConfig() { return m_Config; }

        /// <summary>Reads the file written by earlier runs and gives the handle all reads and writes go through.</summary>
        public AutoBox Open()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(m_File)));
            if (File.Exists(m_File))
                foreach (var table in JsonNode.Parse(File.ReadAllText(m_File)).AsObject())
                    m_Tables[table.Key] = table.Value.AsArray().Select(r => r.AsObject()).ToList();
            foreach (string name in m_Config.m_Keys.Keys)
                if (!m_Tables.ContainsKey(name)) m_Tables[name] = new List<JsonObject>();
            return new AutoBox(this);
        }

        void Save()
        {
            var all = new JsonObject();
            foreach (var table in m_Tables) all[table.Key] = new JsonArray(table.Value.Select(r => r.DeepClone()).ToArray());
            string temp = m_File + ".tmp";
            File.WriteAllText(temp, all.ToJsonString(s_Json));
            File.Move(temp, m_File, true);
        }

        // Rows and values go through JSON text, so rows read back from the file and fresh ones compare alike.
        static JsonNode Node(object value) { return JsonNode.Parse(JsonSerializer.Serialize(value, s_Json)); }
        static string KeyText(JsonNode node) { return node == null ? "null" : node.ToJsonString(s_Json); }

        List<JsonObject> Table(string name)
        {
            if (!m_Config.m_Keys.ContainsKey(name)) throw new ArgumentException("table " + name + " is not ensured");
            return m_Tables[name];
        }

        string KeyOf(string table, JsonObject row) { return string.Join("\u0001", m_Config.m_Keys[table].Select(k => KeyText(row[k]))); }

        int IndexOf(string table, string key)
        {
            List<JsonObject> rows = Table(table);
            return rows.FindIndex(r => KeyOf(table, r) == key);
        }

        public class Config
        {
            internal readonly Dictionary<string, string[]> m_Keys = new Dictionary<string, string[]>();

            /// <summary>Declares a table of T rows whose key is made of the named fields.</summary>
            public Config EnsureTable<T>(string tableName, params string[] keyNames)
            {
                if (keyNames == null || keyNames.Length == 0) throw new ArgumentException("a table needs a key");
                m_Keys[tableName] = keyNames;
                return this;
            }
        }

        public class AutoBox
        {
            static readonly Regex s_Query = new Regex(@"^\s*from\s+(\w+)(?:\s+where\s+(\w+)\s*==\s*\?)?(?:\s+order\s+by\s+(\w+)(?:\s+(asc|desc))?)?\s*$", RegexOptions.IgnoreCase);
            readonly DB m_Db;

            internal AutoBox(DB db) { m_Db = db; }

            /// <summary>Adds the row; false when a row with its key is there already.</summary>
            public bool Insert<T>(string tableName, T obj)
            {
                JsonObject row = Node(obj).AsObject();
                if (m_Db.IndexOf(tableName, m_Db.KeyOf(tableName, row)) >= 0) return false;
                m_Db.Table(tableName).Add(row);
                m_Db.Save();
                return true;
            }

            /// <summary>Replaces the row with the same key; false when there is none.</summary>
            public bool Update<T>(string tableName, T obj)
            {
                JsonObject row = Node(obj).AsObject();
                int i = m_Db.IndexOf(tableName, m_Db.KeyOf(tableName, row));
                if (i < 0) return false;
                m_Db.Table(tableName)[i] = row;
                m_Db.Save();
                return true;
            }

            /// <summary>Deletes the row whose key fields hold these values; false when there is none.</summary>
            public bool Delete(string tableName, params object[] key)
            {
                int i = m_Db.IndexOf(tableName, string.Join("\u0001", key.Select(v => KeyText(Node(v)))));
                if (i < 0) return false;
                m_Db.Table(tableName).RemoveAt(i);
                m_Db.Save();
                return true;
            }

            /// <summary>"from T", "from T where f==?" and either with "order by f [asc|desc]".</summary>
            public List<T> Select<T>(string ql, params object[] args)
            {
                Match m = s_Query.Match(ql);
                if (!m.Success) throw new ArgumentException("unsupported query: " + ql);
                IEnumerable<JsonObject> rows = m_Db.Table(m.Groups[1].Value);
                if (m.Groups[2].Success)
                {
                    string field = m.Groups[2].Value, wanted = KeyText(Node(args[0]));
                    rows = rows.Where(r => KeyText(r[field]) == wanted);
                }
                if (m.Groups[3].Success)
                {
                    string field = m.Groups[3].Value;
                    var order = Comparer<JsonNode>.Create(Compare);
                    rows = m.Groups[4].Value.Equals("desc", StringComparison.OrdinalIgnoreCase)
                        ? rows.OrderByDescending(r => r[field], order) : rows.OrderBy(r => r[field], order);
                }
                return rows.Select(r => r.Deserialize<T>(s_Json)).ToList();
            }

            // Numbers by value, strings by ordinal, anything else by its JSON text; null first.
            static int Compare(JsonNode a, JsonNode b)
            {
                if (a == null || b == null) return (a == null ? 0 : 1) - (b == null ? 0 : 1);
                double x, y;
                string s, t;
                if (a is JsonValue va && b is JsonValue vb)
                {
                    if (va.TryGetValue(out x) && vb.TryGetValue(out y)) return x.CompareTo(y);
                    if (va.TryGetValue(out s) && vb.TryGetValue(out t)) return string.CompareOrdinal(s, t);
                }
                return string.CompareOrdinal(a.ToJsonString(), b.ToJsonString());
            }
        }
    }
}

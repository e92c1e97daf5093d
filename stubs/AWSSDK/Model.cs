// Stand-in for the AWS SDK for Unity: a table kept as a JSON file (Amazon.DynamoDBv2.Model).
// The file is <TableName>.json, a JSON array of items, in the folder that DYNAMODB_TABLES_PATH
// names (default: "dynamodb-tables" in the working directory).

using System;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Amazon.DynamoDBv2.DocumentModel;

namespace Amazon.DynamoDBv2.Model
{
    /// <summary>Reads and writes the JSON files that hold the tables.</summary>
    internal static class TableFile
    {
        private static readonly object Gate = new object();
        private static readonly Regex TableName = new Regex("^[A-Za-z0-9_.-]{3,255}$");
        private static readonly JsonSerializerOptions Indented = new JsonSerializerOptions { WriteIndented = true };

        /// <summary>The folder that holds the table files.</summary>
        public static string Folder()
        {
            string folder = Environment.GetEnvironmentVariable("DYNAMODB_TABLES_PATH");
            if (string.IsNullOrEmpty(folder))
            {
                folder = Path.Combine(Directory.GetCurrentDirectory(), "dynamodb-tables");
            }
            return folder;
        }

        /// <summary>Puts the item into its table, replacing the item with the same hash and range keys.</summary>
        public static void Put(ItemDocument item)
        {
            if (!TableName.IsMatch(item.TableName))
            {
                throw new ArgumentException($"Invalid table name: {item.TableName}.");
            }
            lock (Gate)
            {
                string folder = Folder();
                Directory.CreateDirectory(folder);
                string path = Path.Combine(folder, item.TableName + ".json");
                JsonArray items = Load(path);

                JsonNode key = item.Attributes[item.HashKeyName];
                JsonNode rangeKey = item.RangeKeyName == null ? null : item.Attributes[item.RangeKeyName];
                int index = -1;
                for (int i = 0; i < items.Count && index < 0; i++)
                {
                    if (items[i] is JsonObject existing && JsonNode.DeepEquals(existing[item.HashKeyName], key)
                        && (rangeKey == null || JsonNode.DeepEquals(existing[item.RangeKeyName], rangeKey)))
                    {
                        index = i;
                    }
                }
                if (index >= 0)
                {
                    items[index] = item.Attributes;
                }
                else
                {
                    items.Add(item.Attributes);
                }

                string temporary = path + ".tmp";
                File.WriteAllText(temporary, items.ToJsonString(Indented));
                File.Move(temporary, path, true);
            }
        }

        /// <summary>The items in the file, or none when it does not exist yet.</summary>
        private static JsonArray Load(string path)
        {
            if (!File.Exists(path))
            {
                return new JsonArray();
            }
            string text = File.ReadAllText(path);
            if (string.IsNullOrWhiteSpace(text))
            {
                return new JsonArray();
            }
            return JsonNode.Parse(text) as JsonArray
                ?? throw new InvalidDataException($"Table file {path} does not hold a JSON array.");
        }
    }
}

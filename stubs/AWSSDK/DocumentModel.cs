// Stand-in for the AWS SDK for Unity: an item as a JSON document (Amazon.DynamoDBv2.DocumentModel).

using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;
using Amazon.DynamoDBv2.DataModel;

namespace Amazon.DynamoDBv2.DocumentModel
{
    /// <summary>An item made from an object: its table, its keys and its attributes.</summary>
    internal sealed class ItemDocument
    {
        private ItemDocument(string tableName, string hashKeyName, string rangeKeyName, JsonObject attributes)
        {
            TableName = tableName;
            HashKeyName = hashKeyName;
            RangeKeyName = rangeKeyName;
            Attributes = attributes;
        }

        /// <summary>The table named by the class's DynamoDBTable.</summary>
        public string TableName { get; }

        /// <summary>The name of the hash key attribute.</summary>
        public string HashKeyName { get; }

        /// <summary>The name of the range key attribute, or null when the class declares none.</summary>
        public string RangeKeyName { get; }

        /// <summary>The attributes, hash key first; null members are left out.</summary>
        public JsonObject Attributes { get; }

        /// <summary>Makes the item from the object's DynamoDBHashKey, DynamoDBRangeKey and DynamoDBProperty members.</summary>
        public static ItemDocument From(object value)
        {
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value), "The item to save is null.");
            }
            Type type = value.GetType();
            DynamoDBTableAttribute table = type.GetCustomAttribute<DynamoDBTableAttribute>(true);
            if (table == null || string.IsNullOrEmpty(table.TableName))
            {
                throw new InvalidOperationException($"Type {type.Name} has no DynamoDBTable attribute.");
            }

            string hashKeyName = null;
            string rangeKeyName = null;
            JsonNode hashKey = null;
            var others = new List<KeyValuePair<string, JsonNode>>();
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            foreach (MemberInfo member in type.GetMembers(flags))
            {
                bool isHashKey = member.IsDefined(typeof(DynamoDBHashKeyAttribute), true);
                bool isRangeKey = member.IsDefined(typeof(DynamoDBRangeKeyAttribute), true);
                // Only members marked DynamoDBHashKey, DynamoDBRangeKey or DynamoDBProperty are
                // stored, each under its member name. The SDK's DynamoDBContext also stores public
                // properties that carry none of these attributes, and it uses an attribute name
                // when one of the attributes gives it.
                if (!isHashKey && !isRangeKey && !member.IsDefined(typeof(DynamoDBPropertyAttribute), true))
                {
                    continue;
                }
                object memberValue;
                Type memberType;
                if (member is PropertyInfo property && property.GetIndexParameters().Length == 0 && property.CanRead)
                {
                    memberValue = property.GetValue(value);
                    memberType = property.PropertyType;
                }
                else if (member is FieldInfo field)
                {
                    memberValue = field.GetValue(value);
                    memberType = field.FieldType;
                }
                else
                {
                    continue;
                }
                JsonNode node = memberValue == null ? null : JsonSerializer.SerializeToNode(memberValue, memberType);

                if ((isHashKey || isRangeKey) && (memberValue == null || memberValue is string text && text.Length == 0))
                {
                    throw new InvalidOperationException(
                        $"Missing the key {member.Name} in the item for table {table.TableName}.");
                }
                if (isHashKey)
                {
                    if (hashKeyName != null)
                    {
                        throw new InvalidOperationException($"Type {type.Name} has more than one DynamoDBHashKey.");
                    }
                    hashKeyName = member.Name;
                    hashKey = node;
                }
                else if (node != null)
                {
                    rangeKeyName = isRangeKey ? member.Name : rangeKeyName;
                    others.Add(new KeyValuePair<string, JsonNode>(member.Name, node));
                }
            }
            if (hashKeyName == null)
            {
                throw new InvalidOperationException($"Type {type.Name} has no DynamoDBHashKey.");
            }

            var attributes = new JsonObject { [hashKeyName] = hashKey };
            foreach (KeyValuePair<string, JsonNode> pair in others)
            {
                attributes[pair.Key] = pair.Value;
            }
            return new ItemDocument(table.TableName, hashKeyName, rangeKeyName, attributes);
        }
    }
}

// Stand-in for the AWS SDK for Unity: the object persistence model (Amazon.DynamoDBv2.DataModel).
// SaveAsync writes the item into the table's JSON file before it returns, then calls back.

using System;
using Amazon.DynamoDBv2.DocumentModel;
using Amazon.DynamoDBv2.Model;
using Amazon.Runtime;

namespace Amazon.DynamoDBv2.DataModel
{
    /// <summary>Names the table that a class's objects are stored in.</summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, Inherited = true)]
    public sealed class DynamoDBTableAttribute : Attribute
    {
        /// <summary>Stores the class in the named table.</summary>
        public DynamoDBTableAttribute(string tableName)
        {
            TableName = tableName;
        }

        /// <summary>The table's name.</summary>
        public string TableName { get; }
    }

    /// <summary>Marks the member that is the item's hash (partition) key.</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, Inherited = true)]
    public sealed class DynamoDBHashKeyAttribute : Attribute
    {
    }

    /// <summary>Marks the member that is the item's range (sort) key.</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, Inherited = true)]
    public sealed class DynamoDBRangeKeyAttribute : Attribute
    {
    }

    /// <summary>Marks a member that is stored as an attribute of the item.</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, Inherited = true)]
    public sealed class DynamoDBPropertyAttribute : Attribute
    {
    }

    /// <summary>Saves objects into their tables through a client.</summary>
    public class DynamoDBContext
    {
        private readonly IAmazonDynamoDB client;

        /// <summary>A context that works through the given client.</summary>
        public DynamoDBContext(IAmazonDynamoDB client)
        {
            this.client = client ?? throw new ArgumentNullException(nameof(client));
        }

        /// <summary>Puts the object into its table, replacing the item with the same keys, then calls back.</summary>
        public void SaveAsync<T>(T value, Action<AmazonResult> callback)
        {
            Exception error = null;
            try
            {
                TableFile.Put(ItemDocument.From(value));
            }
            catch (Exception e)
            {
                error = e;
            }
            callback?.Invoke(new AmazonResult(error));
        }
    }
}

// Stand-in for the AWS SDK for Unity: the DynamoDB client (Amazon.DynamoDBv2).
// The tables are JSON files; see DataModel.cs and Model.cs.

using System;
using Amazon.CognitoIdentity;

namespace Amazon.DynamoDBv2
{
    /// <summary>A DynamoDB service client.</summary>
    public interface IAmazonDynamoDB
    {
    }

    /// <summary>A DynamoDB client that signs its calls with the given credentials.</summary>
    public class AmazonDynamoDBClient : IAmazonDynamoDB
    {
        private readonly CognitoAWSCredentials credentials;
        private readonly RegionEndpoint region;

        /// <summary>A client for the given region.</summary>
        public AmazonDynamoDBClient(CognitoAWSCredentials credentials, RegionEndpoint region)
        {
            this.credentials = credentials ?? throw new ArgumentNullException(nameof(credentials));
            this.region = region ?? throw new ArgumentNullException(nameof(region));
        }
    }
}

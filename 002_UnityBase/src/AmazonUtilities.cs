using UnityEngine;

using Amazon;
using Amazon.Runtime;
using Amazon.CognitoIdentity;
using Amazon.DynamoDBv2;
using Amazon.DynamoDBv2.Model;
using Amazon.DynamoDBv2.DataModel;
using Amazon.DynamoDBv2.DocumentModel;

namespace UnityBase
{
    /// <summary>
    /// Static holder for the Cognito credentials, the DynamoDB client and the context built on
    /// them. All three stay null until UnauthenticatedLogin runs.
    /// </summary>
    public static class AmazonUtilities
    {
        private const string identityPoolID = "YOUR_IDENTITY_POOL_ID";
        private static RegionEndpoint Region = RegionEndpoint.APSoutheast2;

        private static IAmazonDynamoDB _ddbClient;
        private static DynamoDBContext _context;
        private static CognitoAWSCredentials _credentials;


        /// <summary>
        /// Method to set up cognito credentials for user
        /// source - https://github.com/aws/aws-sdk-net/blob/master/sdk/src/Services/CognitoIdentity/custom/CognitoAWSCredentials.cs
        /// </summary>
        private static void SetUpCredentials()
        {
            // The credentials, the client and the context must share one Region, and they are
            // built in this order because each one wraps the one before it.
            _credentials = new CognitoAWSCredentials(identityPoolID, Region);

            _ddbClient = new AmazonDynamoDBClient(_credentials, Region);

            _context = new DynamoDBContext(_ddbClient);
        }

        /// <summary>
        /// Unauthenticated log in session for users.
        /// </summary>
        /// <returns>Returns true if connected and the credential request was sent</returns>
        public static bool UnauthenticatedLogin()
        {
            // The objects are rebuilt on every call, even when offline, so a later save uses a
            // fresh context whatever the connection state was.
            SetUpCredentials();

            if (NetworkUtilities.CheckConnection())
            {
                // This returns at once and the result arrives in CredentialsCallback, so true only
                // means the request was sent, not that sign-in worked.
                _credentials.GetCredentialsAsync(CredentialsCallback);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Callback function for checking validity of credentials
        /// </summary>
        /// <param name="result">credential result</param>
        private static void CredentialsCallback(AmazonCognitoIdentityResult<ImmutableCredentials> result)
        {
            // A failed sign-in is only logged, and nothing is retried or signalled back to the
            // caller.
            if (result.Exception != null)
            {
                Debug.LogException(result.Exception);
            }
            else
            {
                Debug.Log("Log in success");
            }
        }

        /// <summary>
        /// Creates an in-game item and stores it into the amazon table
        /// </summary>
        /// <param name="table">Item to store in the table</param>
        public static void CreateTableData<T>(ref T table)
        {
            // CreateTableData needs UnauthenticatedLogin to have run first, otherwise _context is
            // null. When offline, the item is dropped without any log.
            if (NetworkUtilities.CheckConnection())
            {
                // The save is asynchronous, and its outcome is only logged inside this callback.
                _context.SaveAsync(table, (result) =>
                {
                    if (result.Exception == null)
                    {
                        Debug.Log("save");
                    }
                    else
                    {
                        Debug.Log(result.Exception);
                    }
                });
            }
        }
    }
}

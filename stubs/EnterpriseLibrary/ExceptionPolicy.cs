// Stand-in for Enterprise Library's Microsoft.Practices.EnterpriseLibrary.ExceptionHandling, which no
// registry serves: the post-handling action of a policy named in the app config.
using System;
using System.Collections.Specialized;
using System.Configuration;

namespace Microsoft.Practices.EnterpriseLibrary.ExceptionHandling
{
    public enum PostHandlingAction
    {
        None,
        NotifyRethrow
    }

    public static class ExceptionPolicy
    {
        /// <summary>
        /// Reads the policy's action from the app config's "exceptionHandling" section (key the
        /// policy name); true when it recommends a rethrow. Throws when the policy is not configured.
        /// </summary>
        public static bool HandleException(Exception exceptionToHandle, string policyName)
        {
            NameValueCollection section = ConfigurationManager.GetSection("exceptionHandling") as NameValueCollection;
            string action = section == null ? null : section[policyName];
            if (action == null)
            {
                throw new ConfigurationErrorsException("The exception policy '" + policyName + "' is not configured.", exceptionToHandle);
            }
            return (PostHandlingAction)Enum.Parse(typeof(PostHandlingAction), action) == PostHandlingAction.NotifyRethrow;
        }
    }
}

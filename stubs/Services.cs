// Stand-in for Unity Gaming Services (a sign-in and cloud service): initialization reaches no server; it fails when
// no environment name is set and otherwise logs the environment it would use.
using System;
using System.Threading.Tasks;
using UnityEngine;

namespace Unity.Services.Core
{
    public class InitializationOptions
    {
        internal string environmentName;
    }

    public static class UnityServices
    {
        public static Task InitializeAsync(InitializationOptions options)
        {
            if (string.IsNullOrEmpty(options.environmentName))
            {
                return Task.FromException(new InvalidOperationException("no environment name is set"));
            }
            Debug.Log("Unity Services initialized in environment " + options.environmentName);
            return Task.CompletedTask;
        }
    }
}

namespace Unity.Services.Core.Environments
{
    public static class EnvironmentOptions
    {
        public static InitializationOptions SetEnvironmentName(this InitializationOptions options, string environmentName)
        {
            options.environmentName = environmentName;
            return options;
        }
    }
}

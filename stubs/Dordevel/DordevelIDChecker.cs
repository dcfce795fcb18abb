// Stand-in for Dordevel's ID checker (Dordevel.IDChecker): service tokens come from the environment.
using System;

namespace Dordevel.IDChecker
{
    public enum TokenType
    {
        Amplitude
    }

    public static class DordevelIDChecker
    {
        /// <summary>
        /// The environment variable named after the type, e.g. AMPLITUDE_TOKEN; null when it is not set.
        /// </summary>
        public static string GetTokenByType(TokenType type) =>
            Environment.GetEnvironmentVariable(type.ToString().ToUpperInvariant() + "_TOKEN");
    }
}

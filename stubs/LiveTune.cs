// Stand-in for the remote-settings/A-B testing service: not rebuilt; answers offline as described in README.

using System;

namespace Unity.LiveTune
{
    public class LiveTune
    {
        public enum Endpoint
        {
            Production
        }

        /// <summary>
        /// Answers at once as the service does offline: no settings, baseline, no segment.
        /// </summary>
        public static void Init(string version, bool flag, object options, Action<string, bool, string> callback, Endpoint endpoint)
        {
            if (callback != null)
            {
                callback("{}", true, string.Empty);
            }
        }
    }
}

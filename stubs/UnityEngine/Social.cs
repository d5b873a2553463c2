// Stand-in for UnityEngine.Social and UnityEngine.SocialPlatforms. The default platform is Local:
// its user is not signed in until the host sets Local.signedIn; reports are recorded in
// Local.reports, never sent, and answer with whether the user is signed in.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        public static ISocialPlatform Active { get; set; } = new Local();
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ReportScore(long score, string board, Action<bool> callback);
    }

    public class Local : ISocialPlatform, ILocalUser
    {
        /// <summary>Host side: signs the local user in.</summary>
        public bool signedIn;
        /// <summary>Host side: every report, as "progress &lt;id&gt; &lt;value&gt;" or "score &lt;board&gt; &lt;value&gt;".</summary>
        public readonly List<string> reports = new List<string>();

        public bool authenticated { get { return signedIn; } }
        public ILocalUser localUser { get { return this; } }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            reports.Add("progress " + achievementID + " " + progress);
            if (callback != null) callback(signedIn);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            reports.Add("score " + board + " " + score);
            if (callback != null) callback(signedIn);
        }
    }
}

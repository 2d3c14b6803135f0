// Stand-in for the Google Play Games plug-in: sign-in gives a local player at once, and the
// leaderboard keeps the best score reported to it in memory.
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        static PlayGamesPlatform instance;
        readonly Dictionary<string, long> best = new();

        /// <summary>
        /// The configuration is ignored, and only the first call creates the instance.
        /// </summary>
        public static void InitializeInstance(PlayGamesClientConfiguration configuration) => instance ??= new PlayGamesPlatform();

        public static PlayGamesPlatform Activate() => (PlayGamesPlatform)(Social.Active = instance);

        public ILocalUser localUser => this;
        public bool authenticated { get; private set; }

        /// <summary>
        /// Unlike the plug-in, which signs in through Play services and can fail, this always
        /// succeeds at once and calls back before returning.
        /// </summary>
        public void Authenticate(Action<bool, string> callback)
        {
            authenticated = true;
            Console.WriteLine("Play Games: signed in as the local player");
            callback(true, null);
        }

        /// <summary>
        /// Nothing leaves the process: only the highest score for each board is kept in memory, and
        /// the callback always gets true.
        /// </summary>
        public void ReportScore(long score, string board, Action<bool> callback)
        {
            best[board] = Math.Max(score, best.GetValueOrDefault(board));
            Console.WriteLine($"Play Games: score {score} reported to {board}");
            callback(true);
        }

        /// <summary>
        /// This prints the kept best instead of opening the leaderboard screen.
        /// </summary>
        public void ShowLeaderboardUI(string board) =>
            Console.WriteLine($"Play Games: leaderboard {board}, best " + (best.TryGetValue(board, out long score) ? score : "none"));
    }
}

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build() => new();
        }
    }
}

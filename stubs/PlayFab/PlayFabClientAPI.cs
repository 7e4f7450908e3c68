// Stand-in for the online game service's client (PlayFab), whose server can't be had here: a
// plain in-memory service that answers each call at once. Each title keeps its own players; the
// last login is the signed-in player.
using System;
using System.Collections.Generic;
using System.Linq;
using PlayFab.ClientModels;

namespace PlayFab
{
    public class PlayFabError
    {
        public string ErrorMessage;
        public string GenerateErrorReport() => "PlayFab error: " + ErrorMessage;
    }

    public static class PlayFabClientAPI
    {
        private class Player
        {
            public string PlayFabId, DisplayName;
            public LoginIdentityProvider Origination;
            public readonly Dictionary<string, int> Statistics = new Dictionary<string, int>();
            public readonly Dictionary<string, string> Data = new Dictionary<string, string>();
        }

        // Title id -> (login kind and id -> player).
        private static readonly Dictionary<string, Dictionary<string, Player>> Titles = new Dictionary<string, Dictionary<string, Player>>();
        private static Dictionary<string, Player> _title;
        private static Player _player;

        public static void LoginWithCustomID(LoginWithCustomIDRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback) =>
            Login(request.TitleId, LoginIdentityProvider.CustomId, request.CustomId, request.CreateAccount, resultCallback, errorCallback);

        public static void LoginWithAndroidDeviceID(LoginWithAndroidDeviceIDRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback) =>
            Login(request.TitleId, LoginIdentityProvider.AndroidDevice, request.AndroidDeviceId, request.CreateAccount, resultCallback, errorCallback);

        public static void LoginWithGameCenter(LoginWithGameCenterRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback) =>
            Login(request.TitleId, LoginIdentityProvider.GameCenter, request.PlayerId, request.CreateAccount, resultCallback, errorCallback);

        private static void Login(string titleId, LoginIdentityProvider kind, string id, bool createAccount, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            if (string.IsNullOrEmpty(titleId))
            {
                errorCallback(new PlayFabError { ErrorMessage = "A title id is required" });
                return;
            }
            if (!Titles.TryGetValue(titleId, out var players)) Titles[titleId] = players = new Dictionary<string, Player>();
            bool created = !players.TryGetValue(kind + ":" + id, out var player);
            if (created && !createAccount)
            {
                errorCallback(new PlayFabError { ErrorMessage = "User not found" });
                return;
            }
            if (created) players[kind + ":" + id] = player = new Player { PlayFabId = Guid.NewGuid().ToString("N").Substring(0, 16).ToUpperInvariant(), Origination = kind };
            _title = players;
            _player = player;
            resultCallback(new LoginResult { PlayFabId = player.PlayFabId, NewlyCreated = created });
        }

        private static bool SignedIn(Action<PlayFabError> errorCallback)
        {
            // Without a sign-in this stub calls the error callback, whereas the service's client
            // SDK throws an exception with this message.
            if (_player == null) errorCallback(new PlayFabError { ErrorMessage = "Must be logged in to call this method" });
            return _player != null;
        }

        private static Player Find(string playFabId, Action<PlayFabError> errorCallback)
        {
            var player = playFabId == null ? _player : _title.Values.FirstOrDefault(p => p.PlayFabId == playFabId);
            if (player == null) errorCallback(new PlayFabError { ErrorMessage = "Player not found" });
            return player;
        }

        public static void UpdatePlayerStatistics(UpdatePlayerStatisticsRequest request, Action<UpdatePlayerStatisticsResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            if (!SignedIn(errorCallback)) return;
            // Each posted value simply replaces the stored one with no check, whereas the service
            // refuses client-posted statistics unless the title's settings allow them.
            foreach (var s in request.Statistics) _player.Statistics[s.StatisticName] = s.Value;
            resultCallback(new UpdatePlayerStatisticsResult());
        }

        /// <summary>The title's players that have the statistic, highest first; null when nobody has it.</summary>
        public static void GetLeaderboard(GetLeaderboardRequest request, Action<GetLeaderboardResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            if (!SignedIn(errorCallback)) return;
            var ranked = _title.Values.Where(p => p.Statistics.ContainsKey(request.StatisticName))
                .OrderByDescending(p => p.Statistics[request.StatisticName])
                .Select((p, i) => new PlayerLeaderboardEntry
                {
                    PlayFabId = p.PlayFabId,
                    Position = i,
                    StatValue = p.Statistics[request.StatisticName],
                    Profile = new PlayerProfileModel { DisplayName = p.DisplayName, Origination = p.Origination }
                }).ToList();
            resultCallback(new GetLeaderboardResult
            {
                Leaderboard = ranked.Count == 0 ? null : ranked.Skip(request.StartPosition).Take(request.MaxResultsCount).ToList()
            });
        }

        public static void UpdateUserData(UpdateUserDataRequest request, Action<UpdateUserDataResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            if (!SignedIn(errorCallback)) return;
            foreach (var item in request.Data) _player.Data[item.Key] = item.Value;
            resultCallback(new UpdateUserDataResult());
        }

        /// <summary>With no PlayFabId, the signed-in player's data; with no Keys, every key.</summary>
        public static void GetUserData(GetUserDataRequest request, Action<GetUserDataResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            if (!SignedIn(errorCallback)) return;
            var player = Find(request.PlayFabId, errorCallback);
            if (player == null) return;
            resultCallback(new GetUserDataResult
            {
                Data = player.Data.Where(d => request.Keys == null || request.Keys.Contains(d.Key))
                    .ToDictionary(d => d.Key, d => new UserDataRecord { Value = d.Value })
            });
        }

        public static void UpdateUserTitleDisplayName(UpdateUserTitleDisplayNameRequest request, Action<UpdateUserTitleDisplayNameResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            if (!SignedIn(errorCallback)) return;
            if (request.DisplayName == null || request.DisplayName.Length < 3 || request.DisplayName.Length > 25)
            {
                errorCallback(new PlayFabError { ErrorMessage = "Display names are 3 to 25 characters" });
                return;
            }
            // Any name of valid length is accepted here, even one another player uses, whereas the
            // service rejects a display name already taken in the title.
            _player.DisplayName = request.DisplayName;
            resultCallback(new UpdateUserTitleDisplayNameResult());
        }

        public static void GetPlayerProfile(GetPlayerProfileRequest request, Action<GetPlayerProfileResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            if (!SignedIn(errorCallback)) return;
            var player = Find(request.PlayFabId, errorCallback);
            if (player == null) return;
            resultCallback(new GetPlayerProfileResult
            {
                PlayerProfile = new PlayerProfileModel { DisplayName = player.DisplayName, Origination = player.Origination }
            });
        }
    }
}

// Stand-in for the online game service's client models (PlayFab.ClientModels), which can't be
// had here: the requests and results the scripts build and read, with only the fields they use.
using System.Collections.Generic;

namespace PlayFab.ClientModels
{
    /// <summary>
    /// The service's own enum lists many more login kinds than these three.
    /// </summary>
    public enum LoginIdentityProvider { CustomId, AndroidDevice, GameCenter }

    public class LoginWithCustomIDRequest
    {
        public string TitleId, CustomId;
        public bool CreateAccount;
    }

    public class LoginWithAndroidDeviceIDRequest
    {
        public string TitleId, AndroidDeviceId, AndroidDevice, OS;
        public bool CreateAccount;
    }

    public class LoginWithGameCenterRequest
    {
        public string TitleId, PlayerId;
        public bool CreateAccount;
    }

    public class LoginResult
    {
        public string PlayFabId;
        public bool NewlyCreated;
    }

    public class StatisticUpdate
    {
        public string StatisticName;
        public int Value;
    }

    public class UpdatePlayerStatisticsRequest
    {
        public List<StatisticUpdate> Statistics;
    }

    public class UpdatePlayerStatisticsResult { }

    public class PlayerProfileViewConstraints
    {
        public bool ShowDisplayName, ShowOrigination;
    }

    public class GetLeaderboardRequest
    {
        public string StatisticName;
        public int StartPosition, MaxResultsCount;
        public PlayerProfileViewConstraints ProfileConstraints;
    }

    public class PlayerProfileModel
    {
        public string DisplayName;
        public LoginIdentityProvider? Origination;
    }

    public class PlayerLeaderboardEntry
    {
        public string PlayFabId;
        public int Position, StatValue;
        public PlayerProfileModel Profile;
    }

    public class GetLeaderboardResult
    {
        public List<PlayerLeaderboardEntry> Leaderboard;
    }

    public class UpdateUserDataRequest
    {
        public Dictionary<string, string> Data;
    }

    public class UpdateUserDataResult { }

    public class GetUserDataRequest
    {
        public string PlayFabId;
        public List<string> Keys;
    }

    public class UserDataRecord
    {
        public string Value;
    }

    public class GetUserDataResult
    {
        public Dictionary<string, UserDataRecord> Data;
    }

    public class UpdateUserTitleDisplayNameRequest
    {
        public string DisplayName;
    }

    public class UpdateUserTitleDisplayNameResult { }

    public class GetPlayerProfileRequest
    {
        public string PlayFabId;
        public PlayerProfileViewConstraints ProfileConstraints;
    }

    public class GetPlayerProfileResult
    {
        public PlayerProfileModel PlayerProfile;
    }
}

/*
 * Holds one leaderboard row that GetLeaderboard fills from a PlayFab entry.
 */
using PlayFab.ClientModels;

public class PlayerData
{
    public string DisplayName;
    public string PlayFabId;
    public int Position;
    public int Score;
    public LoginIdentityProvider Origination;
}

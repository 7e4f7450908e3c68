/*
 * Drives the online services manager through login, player stat, leaderboard, user data and
 * display name calls, and records what each raises. The constructor gives each test a new random
 * title id and subscribes to the event hub. Every outcome event appends a short label to _seen,
 * while the leaderboard-ready event keeps its rows in _rows. Asserts read _seen right after the
 * calls, so each call's events have fired by the time it returns, and the label order is checked
 * exactly.
 */
using System;
using System.Collections.Generic;
using PlayFab.ClientModels;
using Xunit;

public class OnlineServicesTests : SceneTest
{
    private readonly OnlineServicesManager _online = Make<OnlineServicesManager>("OnlineServicesManager");
    private readonly List<string> _seen = new List<string>();
    private List<PlayerData> _rows;

    public OnlineServicesTests()
    {
        // A new title id per test, so the first login in each test is expected to create a fresh
        // account.
        _online.TitleID = Guid.NewGuid().ToString();
        Events.OnNewUserCreatedEvent.AddListener(() => _seen.Add("new"));
        Events.OnUserAlreadyExistEvent.AddListener(() => _seen.Add("returning"));
        Events.OnLoginFailedEvent.AddListener(() => _seen.Add("failed"));
        Events.OnUpdateStatSucessEvent.AddListener(() => _seen.Add("stat"));
        Events.OnLeaderboardCallEvent.AddListener(() => _seen.Add("board called"));
        Events.OnLeaderboardEmptyEvent.AddListener(() => _seen.Add("board empty"));
        Events.OnLeaderboardReadyEvent.AddListener((stat, rows) => _rows = rows);
        Events.OnUserCustomDataSendSuccesEvent.AddListener(() => _seen.Add("saved"));
        Events.OnUserCustomDataEmptyEvent.AddListener(() => _seen.Add("no data"));
        Events.OnGetUserCustomDataRecievingSuccesEvent.AddListener(data => _seen.Add("data " + data));
        Events.OnUpdateDisplayName.AddListener(name => _seen.Add("name " + name));
    }

    [Fact]
    public void TheFirstLoginMakesTheAccountAndTheSecondFindsIt()
    {
        // The second editor login on the same title is expected to find the account the first one
        // made.
        _online.LoginInEditor();
        _online.LoginInEditor();
        Assert.Equal(new[] { "new", "returning" }, _seen);
        Assert.True(_online.IsLogin);
    }

    [Fact]
    public void AndroidDeviceAndGameCenterSignIn()
    {
        _online.LoginWithAndroidDeviceId();
        Assert.True(_online.IsLogin);
        _online.SignInWithGameCenter();
        // Both sign-ins report a new account, so the Android device login and the Game Center
        // login do not share an account.
        Assert.Equal(new[] { "new", "new" }, _seen);
    }

    [Fact]
    public void AnEmptyTitleIdFailsAndNothingIsSentBeforeLogin()
    {
        // An empty title id makes the login fail. The stat, leaderboard and data calls that follow
        // must raise nothing, since no login holds.
        _online.TitleID = "";
        _online.LoginInEditor();
        _online.UpdatePlayerStat("Jumps", 1);
        _online.GetLeaderboard("Jumps");
        _online.SaveUserCustomData("coins", "5");
        _online.GetUserCustomData("coins");
        Assert.Equal(new[] { "failed" }, _seen);
        Assert.False(_online.IsLogin);
    }

    [Fact]
    public void TheLeaderboardListsPlayersHighestFirstAndAStatNobodyHasIsEmpty()
    {
        _online.LoginInEditor();
        _online.LoginInEditor();
        // The editor player posts 3, then the Android device player posts 7. The board reads 7
        // then 3 with positions from 0, row 0 came from the Android device, and the editor player
        // shows as Guest Runner.
        _online.UpdatePlayerStat("Jumps", 3);
        _online.LoginWithAndroidDeviceId();
        _online.UpdatePlayerStat("Jumps", 7);
        _online.GetLeaderboard("Jumps");
        Assert.True(_online.IsLeaderboardReady);
        Assert.Equal(new[] { 7, 3 }, _rows.ConvertAll(r => r.Score));
        Assert.Equal(new[] { 0, 1 }, _rows.ConvertAll(r => r.Position));
        Assert.Equal(LoginIdentityProvider.AndroidDevice, _rows[0].Origination);
        Assert.Equal("Guest Runner", _rows[1].DisplayName);

        // For a stat nobody posted, the call event and then the empty event are the last two
        // labels, and the ready flag drops back to false.
        _online.GetLeaderboard("Cheese");
        Assert.False(_online.IsLeaderboardReady);
        Assert.Equal(new[] { "board called", "board empty" }, _seen.GetRange(_seen.Count - 2, 2));
    }

    [Fact]
    public void SavedUserDataComesBackAndNoDataIsEmpty()
    {
        _online.LoginInEditor();
        // Reading before any save gives the no-data event; after saving "5" the read returns that
        // value.
        _online.GetUserCustomData("coins");
        _online.SaveUserCustomData("coins", "5");
        _online.GetUserCustomData("coins");
        Assert.Equal(new[] { "new", "no data", "saved", "data 5" }, _seen);
    }

    [Fact]
    public void ADisplayNameComesBackAtTheNextAndroidLogin()
    {
        _online.LoginWithAndroidDeviceId();
        // The name set after the first Android login is expected back through OnUpdateDisplayName
        // at the next one, after the returning event.
        _online.UpdatePlayerDisplayName("Whiskers");
        _online.LoginWithAndroidDeviceId();
        Assert.Equal(new[] { "new", "returning", "name Whiskers" }, _seen);
    }
}

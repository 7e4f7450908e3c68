/*
 * Wraps PlayFab client calls for login, statistics, leaderboards, user data and display names, and
 * reports each outcome by invoking an EventManager event instead of returning a value. A login
 * path sets _isLogin: a custom device ID, an Android device ID, or Game Center through Unity's
 * Social API. The stat, leaderboard and user data methods do nothing until _isLogin is true. Every
 * PlayFab call is asynchronous, so results arrive later in callbacks, and callers learn of them
 * through the events or by polling IsLogin and IsLeaderboardReady. A single instance persists
 * across scenes through the static Instance.
 */
using UnityEngine;
using PlayFab.ClientModels;
using PlayFab;
using System.Collections.Generic;
using Assets.Scripts;

public class OnlineServicesManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake by the first instance; other scripts reach this manager through it.
    /// </summary>
    public static OnlineServicesManager Instance;


    [Header("Play fab Title Id")]
    public string TitleID;


    /// <summary>
    /// Gates UpdatePlayerStat, GetLeaderboard, SaveUserCustomData and GetUserCustomData; while it
    /// is false those calls return without sending anything or raising any event.
    /// </summary>
    public bool _isLogin;
    /// <summary>
    /// Set by the custom ID login and by an Android login that creates an account;
    /// GetUserCustomData sends it as the PlayFabId to read.
    /// </summary>
    private string _playFabUserIdentifier;
    /// <summary>
    /// Cleared at the start of each GetLeaderboard call and set only after a non-empty leaderboard
    /// has been delivered, so it stays false after an empty or failed load.
    /// </summary>
    private bool _isLeaderboardReady;
    private string _photonAuth;
    private string _displayName;
    private string _accessToken;


    public string PhotonAuthCode
    {
        get
        {
            return _photonAuth;
        }
    }

    public bool IsLogin
    {
        get
        {
            return _isLogin;
        }
    }

    public bool IsLeaderboardReady {
        get {return _isLeaderboardReady;}
    }

    public string DisplayName
    {
        get
        {
            return _displayName;
        }
    }

    /// <summary>
    /// The first instance keeps itself and survives scene loads; any later copy destroys its own
    /// GameObject, so Instance keeps pointing at the first one.
    /// </summary>
    public void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            DestroyObject(gameObject);
        }
    }

    #region login Methods

    /// <summary>
    /// Logs in with the device's unique identifier as a custom ID and creates the account if none
    /// exists. A new account only raises its event, while an existing one also has its display name
    /// set to "Guest Runner".
    /// </summary>
    public void LoginInEditor()
    {
        var request = new LoginWithCustomIDRequest
        {
            TitleId = TitleID,
            CreateAccount = true,
            CustomId = SystemInfo.deviceUniqueIdentifier
        };
        PlayFabClientAPI.LoginWithCustomID(request, result =>
        {
            // _isLogin is set before the events fire, so listeners of the created or existing
            // events already see IsLogin as true.
            _isLogin = true;
            _playFabUserIdentifier = result.PlayFabId;
            if (result.NewlyCreated)
            {
                EventManager.Instance.OnNewUserCreatedEvent.Invoke();
            }
            else
            {
                EventManager.Instance.OnUserAlreadyExistEvent.Invoke();
                UpdatePlayerDisplayName("Guest Runner");
            }
        }, error =>
        {
            EventManager.Instance.OnLoginFailedEvent.Invoke();
        })
        ;
    }

    /// <summary>
    /// Fills the shared AndroidDeviceRequest from the device and then logs in. Both success
    /// branches set _isLogin and then fetch the profile, which raises OnUpdateDisplayName when a
    /// non-empty display name is stored.
    /// </summary>
    public void LoginWithAndroidDeviceId()
    {
        GetDeviceID_Name();
        AndroidIdRequestParameterSettings();

        PlayFabClientAPI.LoginWithAndroidDeviceID(AndroidDeviceRequest, (result) =>
        {


            if (result.NewlyCreated)
            {
                _isLogin = true;
                _playFabUserIdentifier = result.PlayFabId;
                EventManager.Instance.OnNewUserCreatedEvent.Invoke();

            }
            else
            {
                _isLogin = true;
                EventManager.Instance.OnUserAlreadyExistEvent.Invoke();

            }

            GetPlayerProfile(result.PlayFabId);


        },
       (error) =>
       {
           // A failure clears _isLogin, so a failed retry does not leave an earlier login state
           // reported as current.
           _isLogin = false;
           Debug.Log($"Error is {error.ErrorMessage}");
           EventManager.Instance.OnLoginFailedEvent.Invoke();

       }
       );

    }

    string DeviceId;
    string DeviceName;

    string OS;
    /// <summary>
    /// Must run before AndroidIdRequestParameterSettings, which copies these three fields into the
    /// request.
    /// </summary>
    private void GetDeviceID_Name()
    {
        DeviceId=SystemInfo.deviceUniqueIdentifier;
        DeviceName= SystemInfo.deviceName;
        OS=SystemInfo.operatingSystem;
    }



    private void AndroidIdRequestParameterSettings()
    {
        AndroidDeviceRequest.AndroidDeviceId = DeviceId;
        AndroidDeviceRequest.AndroidDevice = DeviceName;
        AndroidDeviceRequest.OS = OS;

        AndroidDeviceRequest.CreateAccount = true;
        AndroidDeviceRequest.TitleId = TitleID;
    }

    /// <summary>
    /// One request object is reused, so each Android login overwrites its fields in place.
    /// </summary>
    LoginWithAndroidDeviceIDRequest AndroidDeviceRequest = new LoginWithAndroidDeviceIDRequest();

    #endregion

    #region Stat Methods
    /// <summary>
    /// Sends one statistic as a single-element list; the success and failure events carry no data
    /// about which stat was sent.
    /// </summary>
    public void UpdatePlayerStat(string nameOfStat, int value)
    {
        if (_isLogin)
        {
            var statistics = new StatisticUpdate
            {
                Value = value,
                StatisticName = nameOfStat,
            };


            var listOfStatistics = new List<StatisticUpdate> { statistics };


            var request = new UpdatePlayerStatisticsRequest
            {
                Statistics = listOfStatistics
            };

            PlayFabClientAPI.UpdatePlayerStatistics(request,
            (result) =>
            {
                Debug.Log("OnUpdateStatSucessEvent Call...");
                EventManager.Instance.OnUpdateStatSucessEvent.Invoke();

            },
            (error) =>
            {
                Debug.Log(error.ErrorMessage);
                EventManager.Instance.OnUpdateStatFailedEvent.Invoke();

            });

        }
    }

    /// <summary>
    /// Asks for the first 100 rows from position 0 of the named statistic, including each player's
    /// display name and origination. OnLeaderboardCallEvent fires before the request goes out, so
    /// listeners can react before any result arrives.
    /// </summary>
    public void GetLeaderboard(string stat)
    {
        if (_isLogin)
        {
            _isLeaderboardReady = false;


            EventManager.Instance.OnLeaderboardCallEvent.Invoke();


            var playersdata = new List<PlayerData>();

            var request = new GetLeaderboardRequest
            {
                MaxResultsCount = 100,
                StatisticName = stat,
                StartPosition = 0,
                ProfileConstraints = new PlayerProfileViewConstraints()
                {
                    ShowOrigination = true,
                    ShowDisplayName = true

                }

            };
            PlayFabClientAPI.GetLeaderboard(request,
                (result) =>
                {
                    // A null leaderboard raises only the empty event and leaves IsLeaderboardReady
                    // false.
                    if (result.Leaderboard == null)
                    {
                        EventManager.Instance.OnLeaderboardEmptyEvent.Invoke();
                    }
                    else
                    {
                        // Each entry becomes a PlayerData in the order returned, reading the
                        // display name and origination from the entry's profile.
                        foreach (var entry in result.Leaderboard)
                        {
                            PlayerData player = new PlayerData();
                            player.DisplayName = entry.Profile.DisplayName;
                            player.Position = entry.Position;
                            player.PlayFabId = entry.PlayFabId;
                            player.Origination = entry.Profile.Origination.Value;
                            player.Score = entry.StatValue;
                            playersdata.Add(player);
                        }
                        // The ready event fires before the flag is set, so a listener running
                        // inside the event still sees IsLeaderboardReady as false.
                        EventManager.Instance.OnLeaderboardReadyEvent.Invoke(stat, playersdata);
                        _isLeaderboardReady = true;
                    }

                },
                (error) =>
                {
                    EventManager.Instance.OnLeaderboardFailedToLoadEvent.Invoke();


                });
        }
    }

    #endregion

    #region userData Methods
    /// <summary>
    /// Writes a single key/value pair; other keys are not included in the request.
    /// </summary>
    public void SaveUserCustomData(string key, string value)
    {
        if (_isLogin)
        {
            var request = new UpdateUserDataRequest
            {
                Data = new Dictionary<string, string> { { key, value } }
            };

            PlayFabClientAPI.UpdateUserData(request,
                (result) =>
                {

                    EventManager.Instance.OnUserCustomDataSendSuccesEvent.Invoke();
                },
                (error) =>
                {
                    EventManager.Instance.OnUserCustomDataSendFailedEvent.Invoke();

                });
        }
    }




    public void GetUserCustomData(string key)
    {


        if(_isLogin)
        {


            // The request names no keys, so the match for key is found below by scanning whatever
            // result.Data holds.
            var request = new GetUserDataRequest
            {
                PlayFabId = _playFabUserIdentifier,
                Keys = null
            };
            PlayFabClientAPI.GetUserData(request,
            (result) =>
            {
                // No data raises the empty event, but data without a matching key raises no event
                // at all.
                if (result.Data == null || result.Data.Count == 0)
                {
                    EventManager.Instance.OnUserCustomDataEmptyEvent.Invoke();


                }
                else
                {
                    foreach (var item in result.Data)
                    {
                        if (item.Key == key)
                        {
                            // Each entry's value is a record, and only its string Value is passed
                            // to the success event.
                            string data = item.Value.Value;
                            EventManager.Instance.OnGetUserCustomDataRecievingSuccesEvent.Invoke(data);
                            break;
                        }

                    }
                }
            },
           (error) =>
           {
               EventManager.Instance.OnUserCustomDataRecievingFailedEvent.Invoke();
           });

        }
    }

    #endregion

    #region player profile method 

    /// <summary>
    /// A null name is skipped. Both outcomes are ignored, so callers get no event, and the call is
    /// not gated by _isLogin.
    /// </summary>
    public void UpdatePlayerDisplayName(string name)
    {
        if (name != null)
        {
            var request = new UpdateUserTitleDisplayNameRequest { DisplayName = name };

            PlayFabClientAPI.UpdateUserTitleDisplayName(request,
              (result) =>
              {


              },
              (error) =>
              {


              }
              );

        }
    }

    /// <summary>
    /// Requests only the display name. A missing or empty name raises nothing, and errors are only
    /// logged.
    /// </summary>
    private void GetPlayerProfile(string playFabId)
    {
        var request = new GetPlayerProfileRequest
        {
            PlayFabId = playFabId,
            ProfileConstraints = new PlayerProfileViewConstraints()
            {
                ShowDisplayName = true,


            }
        };

        PlayFabClientAPI.GetPlayerProfile(request,
        (result) =>
        {

            if (!string.IsNullOrEmpty(result.PlayerProfile.DisplayName))
            {
                EventManager.Instance.OnUpdateDisplayName.Invoke(result.PlayerProfile.DisplayName);
            }




        },
        (error) =>
        {

            Debug.LogError(error.GenerateErrorReport());

        }
        );

    }

    #endregion
    #region Game Center
    /// <summary>
    /// Runs Unity Social authentication first and continues to the PlayFab login if the callback
    /// reports success or the local user is already authenticated; otherwise it raises the
    /// login-failed event.
    /// </summary>
    public void SignInWithGameCenter()
    {

        Social.localUser.Authenticate((success) =>
        {


            if (success || Social.localUser.authenticated)
            {
                LoginWithGameCenter(Social.localUser.id);
            }
            else
            {
                EventManager.Instance.OnLoginFailedEvent.Invoke();
            }


        });



    }
    /// <summary>
    /// Uses the Social user id as the Game Center PlayerId and creates the account if needed. An
    /// existing account gets the Social user name as its display name.
    /// </summary>
    private void LoginWithGameCenter(string id)
    {
        var request = new LoginWithGameCenterRequest
        {
            TitleId = TitleID,
            CreateAccount = true,
            PlayerId = id,
        };


        PlayFabClientAPI.LoginWithGameCenter(request,
            (result) =>
            {


                if (result.NewlyCreated)
                {
                    EventManager.Instance.OnNewUserCreatedEvent.Invoke();
                }
                else
                {
                    EventManager.Instance.OnUserAlreadyExistEvent.Invoke();
                    UpdatePlayerDisplayName(Social.localUser.userName);
                }
                // _isLogin is set only after the events fire, so listeners of
                // OnNewUserCreatedEvent or OnUserAlreadyExistEvent still see IsLogin as false.
                _isLogin = true;


            },
            (error) =>
            {

                EventManager.Instance.OnLoginFailedEvent.Invoke();

            }
            );
    }

    #endregion
}

using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.Host;
using UnityEngine.UI;
using Xunit;

// The splash, the login against the server stand-in and the loading scene.
public class StartTests
{
    [Fact]
    public void TheGameStartsLogsInAndReachesTheMenuThroughLoading()
    {
        using var w = new World(withServer: true);
        Engine.LoadScene(Scenes.First);
        Engine.Step(0.1f);
        Assert.True(Social.Active is GooglePlayGames.PlayGamesPlatform);
        // The login moves the game to Loading within 20 s. After 0.3 s more Loading's first image
        // is off, and Menu follows within 10 s.
        Assert.True(World.RunUntil(() => Application.loadedLevelName == "Loading", 20));
        UTB_LoadingScript loading = Object.FindObjectOfType<UTB_LoadingScript>();
        Engine.Run(0.3f, 0.05f);
        Assert.False(loading.LoadingImages[0].activeSelf);
        Assert.True(World.RunUntil(() => Application.loadedLevelName == "Menu", 10));
        // The player's name and 2500 cash come from the login reply. The first recorded call is
        // the login, and it leaves a session id set.
        Assert.Equal(UTB_Constants.SCENES.USERBASE, UTB_Constants.CurrentScene);
        Assert.Equal("Commander", UTB_PlayerController.getPlayerInfo().name);
        Assert.Equal(2500, UTB_PlayerController.getPlayerInfo().current_cash);
        Assert.Equal("login", w.Server.Calls[0].Action);
        Assert.NotEqual("", UTB_ServerConstants.SessionID);
        // The splash's objects live on, and their sync loop with them.
        Assert.NotNull(Object.FindObjectOfType<UTB_GameState>());
        Assert.NotNull(Object.FindObjectOfType<UTB_LoginManager>());
    }

    [Fact]
    public void WithoutAConnectionTheSplashShowsItsMessageAndQuits()
    {
        // With the server stopped the message shows at once and no call is recorded. Quit is not
        // requested at 4.9 s (0.1 + 4.8) but is at 5.2 s.
        using var w = new World(withServer: true);
        w.Server.Stop();
        Engine.LoadScene(Scenes.First);
        Engine.Step(0.1f);
        Assert.True(GameObject.Find("NoInternetMessage").activeSelf);
        Engine.Run(4.8f);
        Assert.False(Engine.QuitRequested);
        Engine.Run(0.3f);
        Assert.True(Engine.QuitRequested);
        Assert.Empty(w.Server.Calls);
    }

    /// <summary>
    /// Adds a transport and a login manager with its version label, and sets Version to 2.1, all in
    /// one Engine.Build callback.
    /// </summary>
    static UTB_LoginManager LoginScreen()
    {
        UTB_LoginManager login = null;
        Engine.Build(() =>
        {
            World.Add<UTB_DataTransmissionController>();
            login = World.Add<UTB_LoginManager>();
            login.version = World.Add<Text>("Version");
            login.Version = "2.1";
        });
        return login;
    }

    [Fact]
    public void GoogleSignInTakesTheNameAndEmailAndLogsInWithThem()
    {
        using var w = new World(withServer: true);
        // The stored email is emptied so the one sent can only come from the sign-in.
        UTB_GPGSManager.PlayerEmail = "";
        UTB_GPGSManager.InitGPGS();
        UTB_LoginManager login = LoginScreen();
        Engine.Step(0.1f);
        // With sign-in refused, no call reaches the server in 2 s. The flag is static, so finally
        // turns it off again even when an assert fails.
        GooglePlayGames.PlayGamesPlatform.RefuseSignIn = true;
        try
        {
            login.LoginWithGPlus();
            Engine.Run(2f);
            Assert.Empty(w.Server.Calls);
        }
        finally
        {
            GooglePlayGames.PlayGamesPlatform.RefuseSignIn = false;
        }
        // A successful sign-in posts the Google name and email, and the email is kept in
        // preferences.
        login.LoginWithGPlus();
        Assert.True(World.RunUntil(() => w.Server.Calls.Count > 0));
        JObject request = JObject.Parse(w.Server.Calls[0].Request);
        Assert.Equal(("Player", "player@example.com"), ((string)request["name"], (string)request["email"]));
        Assert.Equal("player@example.com", UTB_PreferneceManager.GetEmailFromPref());
    }

    [Fact]
    public void LocalLoginOpensTheMenuThroughLoadingAndShowsTheVersion()
    {
        using var w = new World();
        UTB_LoginManager login = LoginScreen();
        Engine.Step(0.1f);
        Assert.Equal("Version: 2.1", login.version.text);
        // The TargetScene set here must show up as UTB_SceneManager.LastScene once Menu is reached
        // through Loading.
        UTB_SwitchSceneScript.TargetScene = "Splash";
        login.LoginLocal();
        Engine.Step(0.1f);
        Assert.Equal("Loading", Application.loadedLevelName);
        Assert.True(World.RunUntil(() => Application.loadedLevelName == "Menu", 5));
        Assert.Equal("Splash", UTB_SceneManager.LastScene);
    }

    [Fact]
    public void AFirstStartSignsInWithGoogleAndTheNextLoginSendsAndKeepsThatEmail()
    {
        using var w = new World(withServer: true);
        // The second login is expected to carry this variable's value. finally clears it so later
        // tests don't see it.
        System.Environment.SetEnvironmentVariable("GPGS_USER_EMAIL", "driver@example.org");
        try
        {
            World.StartGame();
            // A first start logs in twice. The first request carries a different email, the second
            // one this value, which is also stored in preferences. No third login follows within 2
            // s of reaching the menu.
            Assert.True(World.RunUntil(() => w.Server.Calls.Count(c => c.Action == "login") == 2));
            string[] emails = w.Server.Calls.Where(c => c.Action == "login").Select(c => (string)JObject.Parse(c.Request)["email"]).ToArray();
            Assert.Equal("driver@example.org", emails[1]);
            Assert.NotEqual(emails[1], emails[0]);
            Assert.Equal("driver@example.org", UTB_PreferneceManager.GetEmailFromPref());
            Assert.True(World.RunUntil(() => Application.loadedLevelName == "Menu" && Object.FindObjectOfType<UTB_MainHud>() != null, 10));
            Engine.Run(2f);
            Assert.Equal(2, w.Server.Calls.Count(c => c.Action == "login"));
        }
        finally
        {
            System.Environment.SetEnvironmentVariable("GPGS_USER_EMAIL", null);
        }
    }

    [Fact]
    public void ARefusedLoginShowsTheServersMessageOnTheSplash()
    {
        using var w = new World(withServer: true);
        w.Server.Data.Seed["game_settings"]["min_build_number"] = 2;
        Engine.LoadScene(Scenes.First);
        UTB_LoginManager login = null;
        // login is assigned inside the condition, so once the wait ends it holds the manager whose
        // forceupdate panel is shown.
        Assert.True(World.RunUntil(() => (login = Object.FindObjectOfType<UTB_LoginManager>()) != null && login.forceupdate.gameObject.activeSelf));
        Assert.Equal("This version of the game is out of date: please update it to play.", login.forceupdate.t_message.text);
        Assert.Equal("Splash", Application.loadedLevelName);
    }
}

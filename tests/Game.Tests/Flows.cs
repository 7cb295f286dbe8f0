using System;
using System.Diagnostics;
using Xunit;

namespace Game.Tests
{
    /// <summary>What a user does on the way into the game, as player commands.</summary>
    public static class Flows
    {
        /// <summary>Runs the game until the screen shows this text; fails after the given seconds.</summary>
        public static string WaitFor(this GameSession game, string text, double seconds = 30)
        {
            return game.WaitUntil(screen => screen.Contains(text), seconds, "the screen did not show \"" + text + "\"");
        }

        /// <summary>Runs the game until the screen passes the test; fails after the given seconds.</summary>
        public static string WaitUntil(this GameSession game, Func<string, bool> test, double seconds = 30, string failure = "the screen did not change")
        {
            Stopwatch watch = Stopwatch.StartNew();
            string screen;
            while (!test(screen = game.Run("show")))
            {
                if (watch.Elapsed.TotalSeconds > seconds)
                {
                    throw new Xunit.Sdk.XunitException(failure + ":\n" + screen + "\n--- log ---\n" + game.Log);
                }
                game.Run("wait 0.3");
            }
            return screen;
        }

        /// <summary>The "wds" login button, answered by the Android side with the account.</summary>
        public static void YoLogin(this GameSession game, string name, string password)
        {
            game.WaitFor("panelYoLogin");
            game.Run("send Prefab_Load(Clone) OnClickMelderiaLoginButton");
            game.Run("send Andorid_Manager YoLogin " + name + ":" + password);
        }

        /// <summary>Types the account into the login screen of a channel other than "wds" and logs in.</summary>
        public static void TypedLogin(this GameSession game, string name, string password)
        {
            game.WaitFor("input_password");
            game.Run("type Prefab_Load(Clone)/input_name " + name);
            game.Run("send Prefab_Load(Clone) OnChangeName");
            game.Run("type Prefab_Load(Clone)/input_password " + password);
            game.Run("send Prefab_Load(Clone) OnChangePassword");
            game.Run("send Prefab_Load(Clone) OnClickLoginButton");
        }

        /// <summary>Fills the register screen (register or bind) and submits it.</summary>
        public static void Register(this GameSession game, string name, string password, string confirm)
        {
            game.WaitFor("input_confirmPwd");
            game.Run("type Prefab_register(Clone)/input_name " + name);
            game.Run("send Prefab_register(Clone) OnChangeName");
            game.Run("type Prefab_register(Clone)/input_password " + password);
            game.Run("send Prefab_register(Clone) OnChangePassword");
            game.Run("type Prefab_register(Clone)/input_confirmPwd " + confirm);
            game.Run("send Prefab_register(Clone) OnChangeConfirmPwd");
            game.Run("send Prefab_register(Clone) OnClickRegisterButton");
        }

        /// <summary>Accepts the agreement, closes the notice, and takes the resource update, after which the app restarts.</summary>
        public static void TakeUpdate(this GameSession game)
        {
            game.WaitFor("点击同意用户协议");
            game.Run("tap mask");
            game.Run("tap mask");
            game.WaitFor("首次进入游戏需要下载");
            game.Run("send Prefab_Messager(Clone) ClickNot");
            game.WaitFor("资源更新完成");
            game.Run("send Prefab_Messager(Clone) ClickNot");
            game.WaitFor("panelYoLogin");
        }

        /// <summary>Picks the named server from the list and starts the game on it.</summary>
        public static void StartOn(this GameSession game, string server)
        {
            game.WaitFor("label_noticeContent");
            game.Run("tap mask");
            // The list opens with what has arrived of the server list; until it has, it is empty.
            for (int i = 0; i < 60 && !game.Run("show").Contains("item(Clone)"); i++)
            {
                game.Run("send Prefab_SelectServiece(Clone) OnClickSelectButton");
                game.Run("wait 0.3");
            }
            game.Run("tap " + server);
            game.Run("send Prefab_SelectServiece(Clone) OnClickStartGameButton");
        }

        /// <summary>From the first start to the main screen, with an account that has a player.</summary>
        public static string EnterMain(this GameSession game, string name, string password)
        {
            game.YoLogin(name, password);
            game.TakeUpdate();
            game.YoLogin(name, password);
            game.StartOn("一区 冰雪之城");
            return game.WaitFor("Prefab_MainPage(Clone)", 20);
        }
    }
}

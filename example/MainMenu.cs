// Host side: builds the "MainMenu" scene (login). Not part of the game.
using UnityEngine;
using B = Build;

static class MainMenuScene
{
    public static void Build()
    {
        var auth = B.Add<UserAuthController>("Login");
        var t = auth.transform;
        var versionWrong = B.Obj("VersionWrongPanel", t, false);
        B.Tmp("VersionWrongText", versionWrong.transform, "Wrong version: please update the application");
        auth.Set("UserText", B.Input("UserName", t))
            .Set("PasswordText", B.Input("Password", t))
            .Set("DisplyMsg", B.Tmp("Message", t))
            .Set("VersionWrongPannel", versionWrong);
        B.Button("LoginButton", t, auth, "GameLogin");
        B.Button("CloseButton", t, auth, "GameClose");

        var quit = B.Add<GameQuit>("GameQuit");
        var panel = B.Obj("QuitPanel", quit.transform, false);
        B.Button("QuitYes", panel.transform, quit, "Game_Quit");
        B.Button("QuitNo", panel.transform, panel, "SetActive", false);
        quit.QuitPannel = panel;
        quit.target = panel.transform;
        quit.StartPlace = B.Obj("QuitStart", quit.transform).transform;
        quit.StartPlace.position = new Vector3(0, -600, 0);
        quit.pathPoints = new Transform[3];
        for (int i = 0; i < 3; i++)
        {
            quit.pathPoints[i] = B.Obj("QuitPath" + i, quit.transform).transform;
            quit.pathPoints[i].position = new Vector3(0, -300 + 150 * i, 0);
        }
        quit.duration = 1f;
        quit.stopDuration = 0.5f;
    }
}

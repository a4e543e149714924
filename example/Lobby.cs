// Host side: builds the "Lobby" scene (user, balance, game slots, change password, agent report). Not part of the game.
using System.Collections.Generic;
using UnityEngine;
using B = Build;

static class LobbyScene
{
    public static void Build()
    {
        var lobby = B.Add<LobbyManager>("Lobby");
        var t = lobby.transform;

        var voice = B.Obj("WelcomeVoice", t, false);
        voice.AddComponent<AudioSource>().playOnAwake = true;
        var ad = B.Image("Ad", t).gameObject;
        B.Button("AdClose", ad.transform, lobby, "JetAdCountIncrease");

        var games = new List<LobbyGameEntry>();
        string[,] slots = { { "tr_ti", "TripleChance", "TripleChanceSlot" }, { "lc_ti", "Lucky_Card", "LuckyCardSlot" }, { "sp_97_ti", "Spin_95_Timer", "Spin95Slot" } };
        for (int i = 0; i < 3; i++)
        {
            var slot = B.Button(slots[i, 2], t);
            slot.GetComponent<RectTransform>().anchoredPosition = new Vector2(-600 + 600 * i, 0);
            games.Add(new LobbyGameEntry { gameId = slots[i, 0], sceneName = slots[i, 1], slot = slot.gameObject, icon = B.Sprite(slots[i, 1] + "_icon") });
        }

        var cp = B.Obj("ChangePasswordPanel", t, false);
        var cpt = cp.transform;
        var cpName = B.Input("CP_UserName", cpt);
        lobby.Set("username", B.Tmp("UserName", t))
             .Set("balance", B.Tmp("Balance", t))
             .Set("Version", B.Tmp("Version", t))
             .Set("WelcomeText", B.Tmp("WelcomeText", t))
             .Set("lobbyVoice", voice)
             .Set("GameEntrance", B.Add<AudioSource>("GameEntrance", t))
             .Set("SelvaTorAd", ad)
             .Set("PlayerName", cpName)
             .Set("userNameInputField", cpName)
             .Set("oldPasswordInputField", B.Input("OldPassword", cpt))
             .Set("newPasswordInputField", B.Input("NewPassword", cpt))
             .Set("confirmPasswordInputField", B.Input("ConfirmPassword", cpt))
             .Set("warningText", B.Tmp("CP_Message", cpt))
             .Set("changePasswordPanel", cp)
             .Set("Games", games);
        B.Button("CP_Submit", cpt, lobby, "ForgetValidation");
        B.Button("CP_Close", cpt, cp, "SetActive", false);
        B.Button("ChangePasswordButton", t, cp, "SetActive", true);
        B.Button("LogoutButton", t, lobby, "Logout");
        B.Button("FullScreenButton", t, B.Add<FullScreen>("FullScreen", t), "Change");
        B.Button("MinimizeButton", t, B.Add<WindowMinimizer>("WindowMinimizer", t), "Minimize");

        B.Button("ReportButton", t, BuildReport(), "Open");
        // the info page in report-only mode: Report tab only, dates reset to today on each open, game_name "all"
        B.Button("InfoButton", t, B.InfoPage(B.Add<InfoPageController>("InfoController"), "all", "", "", "", reportOnly: true), "Open");
    }

    // Agent report: the controller builds its two DatePickers under "cale" and wires these buttons itself.
    static LobbyReportController BuildReport()
    {
        var report = B.Add<LobbyReportController>("LobbyReport");
        var page = B.Obj("ReportPage", report.transform).transform;
        report.Set("ReportPage", page.gameObject)
              .Set("Close_Btn", B.Button("ReportClose", page))
              .Set("SDate_txt", B.Tmp("StartDate", page))
              .Set("EDate_txt", B.Tmp("EndDate", page))
              .Set("SDate_Btn", B.Button("StartDateButton", page))
              .Set("EDate_Btn", B.Button("EndDateButton", page))
              .Set("cale", (RectTransform)B.Obj("cale", page).transform)
              .Set("Refresh_Btn", B.Button("ReportRefresh", page))
              .Set("Values_txt", B.Tmp("Totals", page))
              .Set("Loading_go", B.Obj("ReportLoading", page, false));
        return report;
    }
}

// Host side: builds the "Lucky_Card" scene (what its Unity scene file would hold): the ticket desk
// (LuckyCardScanController) and the info page (InfoPageController, gameId lc). The desk and info-page
// parts are shared with the Spin 95 scene, whose controllers read the same field names.
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using B = Build;

static class LuckyCardScene
{
    public static void Build()
    {
        var root = B.Obj("LuckyCardCanvas").transform;
        var desk = B.Add<LuckyCardScanController>("TicketDesk", root);
        TicketDesk(desk, root);
        desk.Set("rankSprites", B.Sprites("rank", 3)).Set("suitSprites", B.Sprites("suit", 4));

        // report: the two date boxes (their text is what SendReport reads), send, and the result popup
        B.Button("ReportButton", root, desk, "OpenReportSend");
        var send = B.Obj("Report_Send", root, false).transform;
        desk.Set("Report_Send", send.gameObject)
            .Set("SDate_txt", DateBox("ReportStartDate", send)).Set("EDate_txt", DateBox("ReportEndDate", send));
        B.Button("ReportSendButton", send, desk, "SendReport");
        B.Button("ReportSendCloseButton", send, desk, "CloseReportSend");
        var det = B.Obj("Report_Det", root, false).transform;
        desk.Set("Report_Det", det.gameObject).Set("Rep_txt", B.Tmp("Rep_txt", det));
        B.Button("ReportDetCloseButton", det, desk, "CloseReportDet");

        var info = InfoPage(root, "lc", "GiveLuckyResult", "GiveLuckyGameDetails", "LuckyCardAutoCliam");
        info.Set("rankSprites", B.Sprites("rank", 3)).Set("suitSprites", B.Sprites("suit", 4));
    }

    // A date box: an input the user types into, whose text component is the label the script reads.
    static TextMeshProUGUI DateBox(string name, Transform parent)
    {
        var box = B.Input(name, parent);
        box.text = System.DateTime.Now.ToString("yyyy-MM-dd");
        var label = B.Tmp(name + "Text", box.transform);
        box.textComponent = label;
        return label;
    }

    // Scan / claim / cancel / reprint desk with its popups and the two toggles; the Lucky Card and Spin 95
    // scan controllers share these field and method names. Returns the buttons the game locks between rounds.
    public static Button[] TicketDesk(MonoBehaviour desk, Transform root)
    {
        desk.Set("AckNoInput", B.Input("AckNoInput", root));
        var scan = B.Button("ScanButton", root, desk, "OpenScanPanel");
        var claim = B.Button("ClaimButton", root, desk, "ClaimByAckNo");

        var entry = B.Obj("Scan_Detail", root, false).transform;
        var box = B.Input("BarCodeInput", entry);
        box.gameObject.AddComponent<BarcodeInputFocus>();
        desk.Set("Scan_Detail", entry.gameObject).Set("BarCodeInput", box).Set("AckNoText", B.Tmp("AckNoText", entry));
        B.Button("ScanOkButton", entry, desk, "SendScan");
        B.Button("ScanCloseButton", entry, desk, "CloseScanPanel");

        var rec = B.Obj("Scan_Rec_Details", root, false).transform;
        desk.Set("Scan_Rec_Details", rec.gameObject)
            .Set("RecAckNo", B.Tmp("RecAckNo", rec)).Set("RecWinAmt", B.Tmp("RecWinAmt", rec))
            .Set("RecClaimMsg", B.Tmp("RecClaimMsg", rec))
            .Set("Claim_mc", B.Button("Claim_mc", rec, desk, "SendClaim").gameObject)
            .Set("Cancel_mc", B.Button("Cancel_mc", rec, desk, "SendTicketCancel").gameObject)
            .Set("Reprint_mc", B.Button("Reprint_mc", rec, desk, "SendReprint").gameObject)
            .Set("scont", (RectTransform)B.Obj("scont", rec).transform);
        B.Button("RecCloseButton", rec, desk, "CloseScanRec");

        var msg = B.Obj("Scan_Msg", root, false).transform;
        desk.Set("Scan_Msg", msg.gameObject).Set("Scan_Msg_Text", B.Tmp("Scan_Msg_Text", msg));
        B.Button("ScanMsgOkButton", msg, desk, "CloseScanMsg");

        var err = B.Obj("Response_Error", root, false).transform;
        desk.Set("Response_Error", err.gameObject).Set("Disc_Msg", B.Tmp("Disc_Msg", err));
        B.Button("ErrorOkButton", err, desk, "CloseResponseError");

        var print = B.Button("PrintCheck", root, desk, "TogglePrintCheck");
        var auto = B.Button("AutoClaimCheck", root, desk, "ToggleAutoClaim");
        B.Text("Tick", print.transform, "ON");   // the check mark, shown while on
        B.Text("Tick", auto.transform, "ON");
        desk.Set("Print_Check", print.GetComponent<Image>()).Set("AC_Check", auto.GetComponent<Image>());
        return new[] { claim, scan, print };
    }

    // The info page: controller on an always-active holder, the page itself hidden until InfoButton opens it.
    // Its buttons are hooked by the controller in code; only Open is wired here.
    public static InfoPageController InfoPage(Transform root, string gameId, string resultMsg, string historyMsg, string allClaimMsg)
    {
        var info = B.Add<InfoPageController>("InfoPage", root);
        var page = B.Obj("Info_page", info.transform, false).transform;
        info.Set("gameId", gameId).Set("resultMsg", resultMsg).Set("historyMsg", historyMsg).Set("allClaimMsg", allClaimMsg)
            .Set("Info_page", page.gameObject).Set("Info_Msg", B.Tmp("Info_Msg", page))
            .Set("Result_Btn", B.Button("ResultTab", page)).Set("GameHistory_Btn", B.Button("GameHistoryTab", page))
            .Set("Rules_Btn", B.Button("RulesTab", page)).Set("Report_Btn", B.Button("ReportTab", page))
            .Set("Unclaim_Btn", B.Button("UnclaimedTab", page)).Set("Close_mc", B.Button("InfoCloseButton", page));

        var hist = B.Obj("History_Details", page, false).transform;
        B.Tmp("SDate_txt", hist); B.Tmp("EDate_txt", hist);
        info.Set("History_Details", hist.gameObject)
            .Set("SDate_Btn", B.Button("SDate_Btn", hist)).Set("EDate_Btn", B.Button("EDate_Btn", hist))
            .Set("History_View", B.Button("History_View", hist));
        var res = B.Obj("Result_Details", page, false).transform;
        B.Tmp("SDate_txt", res); B.Tmp("EDate_txt", res);
        B.Button("SDate_Btn", res); B.Button("Result_View", res);
        var rep = B.Obj("Report_Details", page, false).transform;
        B.Tmp("SDate_txt", rep); B.Tmp("EDate_txt", rep);
        B.Button("SDate_Btn", rep); B.Button("EDate_Btn", rep); B.Button("Report_View", rep); B.Button("Print_Report", rep);
        B.Image("HeaderRow", rep).rectTransform.sizeDelta = new Vector2(1920, 76);
        info.Set("Result_Details", res.gameObject).Set("Report_Details", rep.gameObject);

        var table = B.Obj("Table", page, false);
        ((RectTransform)table.transform).sizeDelta = new Vector2(1920, 1080);
        var loader = B.Obj("Info_Loader", page, false).transform;
        B.Image("Loader", loader);
        info.Set("Table", table).Set("Info_Loader", loader.gameObject).Set("loaderFrames", B.Sprites("loader", 4))
            .Set("cale", (RectTransform)B.Obj("cale", page).transform).Set("calendarSprite", B.Sprite())
            .Set("AllClaim_mc", B.Button("AllClaim_mc", page)).Set("Claim_mc", B.Button("InfoClaim_mc", page))
            .Set("Cancel_mc", B.Button("InfoCancel_mc", page)).Set("Details_mc", B.Button("Details_mc", page))
            .Set("Reprint_mc", B.Button("InfoReprint_mc", page));
        B.Button("InfoButton", root, info, "Open");
        return info;
    }
}

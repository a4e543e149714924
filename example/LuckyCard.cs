// Host side: builds the "Lucky_Card" scene (what its Unity scene file would hold): the felt's manager
// (Lucky_Card_BetManager; the felt itself is not in the project), the ticket desk (LuckyCardScanController)
// and the info page (InfoPageController, gameId lc, built by Build.InfoPage). The desk part is shared with
// the Spin 95 scene, whose controller reads the same field names.
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using B = Build;

static class LuckyCardScene
{
    public static void Build()
    {
        var root = B.Obj("LuckyCardCanvas").transform;
        B.Add<Lucky_Card_BetManager>("BetManager", root);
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

        var info = B.InfoPage(B.Add<InfoPageController>("InfoController", root), "lc", "GiveLuckyResult", "GiveLuckyGameDetails", "LuckyCardAutoCliam");
        info.Set("rankSprites", B.Sprites("rank", 3)).Set("suitSprites", B.Sprites("suit", 4));
        B.Button("InfoButton", root, info, "Open");
    }

    // A date box: an input the user types into, whose text component is the label the script reads.
    static TextMeshProUGUI DateBox(string name, Transform parent)
    {
        var box = B.Input(name, parent);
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
}

using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// Accepts a keyboard-wedge barcode scanner: keystrokes are read straight off the
// input buffer, and when one burst ends it is treated as a complete scan and
// forwarded.
//
// A scanner fires its keys back-to-back, while a person types with a gap between
// each key, so the spacing of the keystrokes tells the two apart.
public class BarcodeAutoScanner
{
    const float ScanCharGap     = 0.3f;  // chars this close belong to one scan
    const float ScanBurstEnd    = 0.35f; // burst this quiet = scanner finished
    const float ScanAvgPerChar  = 0.05f; // a slower average per char is typing, not a scan
    const int   ScanMinLength   = 10;    // below this is noise, not a scan

    float firstKey;          // when this scan started
    float lastKey;           // when the last key in the current burst arrived
    string lastScan;         // what we sent last — so a re-scan can't act twice
    TMP_InputField box;      // the box we last saw focused
    InputField boxLegacy;    // ...both flavours — a box is one or the other, never both
    string boxText;          // what it held — written back before the scan is sent
    public void Tick(System.Action<string> sendScan)
    {
        // Drop the focus when it sits on something that is not an input field,
        // so it does not catch the scanner's keystrokes.
        var es = EventSystem.current;
        if (es != null && es.currentSelectedGameObject != null
            && es.currentSelectedGameObject.GetComponent<TMP_InputField>() == null
            && es.currentSelectedGameObject.GetComponent<InputField>() == null)
        {
            es.SetSelectedGameObject(null);
        }

        float now = Time.unscaledTime;
        string typed = Input.inputString;

        // Only between scans: remember which box is focused and what it holds.
        if (buffer.Length == 0 && string.IsNullOrEmpty(typed))
        {
            RememberFocusedBox();
        }

        if (!string.IsNullOrEmpty(typed))
        {
            // A newline or return ends a burst — the keyboard-wedge's terminator.
            foreach (var c in typed)
            {
                if (c == '\n' || c == '\r')
                {
                    Finish(sendScan);
                    continue;
                }

                // Ignore control chars; a gap longer than ScanCharGap starts a new burst.
                if (char.IsControl(c)) { continue; }
                if (buffer.Length > 0 && now - lastKey > ScanCharGap) { buffer.Length = 0; }
                if (buffer.Length == 0) { firstKey = now; }
                buffer.Append(c);
                lastKey = now;
            }
        }
        else if (buffer.Length > 0 && now - lastKey > ScanBurstEnd)
        {
            Finish(sendScan);
        }
    }

    // A burst finished — decide whether it was a scan, and if so, send it.
    void Finish(System.Action<string> sendScan)
    {
        string scan = buffer.ToString().Trim();
        buffer.Length = 0;

        // Too short = a person tapping keys quickly. A real scan is 10+ chars —
        // anything shorter is noise.
        if (scan.Length < ScanMinLength) { return; }

        // Fell short of the scanner's pace — a person typing, not the wedge
        // pushing a barcode. Either way, not a scan.
        if ((lastKey - firstKey) / (scan.Length - 1) > ScanAvgPerChar) { return; }

        // Only codes with one of the known prefixes count; anything else may be a
        // stray barcode off a product.
        if (!scan.StartsWith("lc") && !scan.StartsWith("tr") && !scan.StartsWith("sp")) { return; }
        RestoreFocusedBox();

        // The same code again within 2s is a re-scan and is ignored.
        if (scan == lastScan && Time.unscaledTime - lastScanTime < 2f) { return; }
        lastScan = scan;
        lastScanTime = Time.unscaledTime;

        Debug.Log("Auto scan: " + scan);
        sendScan(scan);
    }

    // Remember which box is focused while nothing is being typed, on either
    // flavour of box, together with what it holds. When no box is focused
    // everything stays null.
    void RememberFocusedBox()
    {
        box = null;
        boxLegacy = null;
        boxText = null;

        var es = EventSystem.current;
        GameObject selected = es != null ? es.currentSelectedGameObject : null;
        if (selected == null) { return; }

        box = selected.GetComponent<TMP_InputField>();
        if (box != null) { boxText = box.text; return; }

        boxLegacy = selected.GetComponent<InputField>();
        if (boxLegacy != null) { boxText = boxLegacy.text; }
    }

    // Write the remembered contents back into the remembered box and put the
    // caret at the end. No-op when nothing was focused.
    void RestoreFocusedBox()
    {
        if (boxText == null) { return; }

        if (box != null)
        {
            box.text = boxText;
            box.caretPosition = boxText.Length;
        }
        else if (boxLegacy != null)
        {
            boxLegacy.text = boxText;
            boxLegacy.caretPosition = boxText.Length;
        }
    }

    readonly StringBuilder buffer = new StringBuilder();
    float lastScanTime = -10f;          // when we last acted on a scan (for duplicate suppression — see Finish)
}

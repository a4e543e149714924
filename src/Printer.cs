/*
 * Composes the shop's paper receipts (bet tickets of the three timer games and the agent report)
 * and hands each one to the receipt printer. A ticket shows the game, REPRINT when it is one, the
 * ticket number and barcode (Globe.Barcode, set from the server's reply before printing), the
 * ticket's date and time, the draw, every bet and the total.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

/// <summary>
/// Builds each receipt as plain text, 32 columns wide, in a StringBuilder and passes the finished
/// text to ReceiptPrinter.Print. The three ticket methods share one path: Header writes the top
/// block, the caller adds its draw lines and bet rows, and Finish adds the total and barcode footer
/// and then prints. ReportPrint builds its own layout from the agent name and the given figures.
/// Pair and Center lay out the columns, and Money and Two format the numbers, always with the
/// invariant culture.
/// </summary>
public static class Printer
{
    /// <summary>
    /// One Triple Chance bet. TripleSection pads its number to the digit count of its section.
    /// </summary>
    public class TripleBet
    {
        public int number;
        public double amount;

        public TripleBet(int number, double amount)
        {
            this.number = number;
            this.amount = amount;
        }
    }

    /// <summary>
    /// Pair pads every labelled line to this width, and Center uses it to indent titles. Line is a
    /// rule exactly this wide.
    /// </summary>
    const int Width = 32;
    static readonly string Line = new string('-', Width);

    // Lucky Card cards in slot order: card n = rank n/4, suit n%4.
    static readonly string[] LuckyRanks = { "Jack", "Queen", "King" };
    static readonly string[] LuckySuits = { "Heart", "Spade", "Diamond", "Club" };

    public static void TriplePrint(string title, List<TripleBet> singles, List<TripleBet> doubles, List<TripleBet> triples,
        double total, string ticketNo, string date, double hour, double minute, double second, string drawTime)
    {
        StringBuilder sb = Header("TRIPLE CHANCE TIMER", title, ticketNo, date, hour, minute, second);
        sb.AppendLine(Pair("Draw Time", drawTime));
        sb.AppendLine(Line);
        // The sections print in a fixed order. An empty list adds no heading at all.
        TripleSection(sb, "SINGLE", singles, 1);
        TripleSection(sb, "DOUBLE", doubles, 2);
        TripleSection(sb, "TRIPLE", triples, 3);
        Finish(sb, total);
    }

    public static void Spin95Print(string title, double[] bets, double total, string ticketNo, string date,
        double hour, double minute, double second, string drawTime, string drawNo)
    {
        StringBuilder sb = Header("SPIN 95 TIMER", title, ticketNo, date, hour, minute, second);
        sb.AppendLine(Pair("Draw Time", drawTime));
        sb.AppendLine(Pair("Draw No", drawNo));
        sb.AppendLine(Line);
        sb.AppendLine(Pair("NUMBER", "AMOUNT"));
        // The array index is the number played, so bets[7] = 10 prints "7" and "10.00". Only
        // positive stakes get a row.
        for (int n = 0; n < bets.Length; n++)
            if (bets[n] > 0) sb.AppendLine(Pair(n.ToString(CultureInfo.InvariantCulture), Money(bets[n])));
        Finish(sb, total);
    }

    public static void LuckyPrint(string title, List<double> amounts, double total, string ticketNo, string date,
        double hour, double minute, double second, string drawTime)
    {
        StringBuilder sb = Header("LUCKY CARD TIMER", title, ticketNo, date, hour, minute, second);
        sb.AppendLine(Pair("Draw Time", drawTime));
        sb.AppendLine(Line);
        sb.AppendLine(Pair("CARD", "AMOUNT"));
        for (int i = 0; i < amounts.Count; i++)
            if (amounts[i] > 0) sb.AppendLine(Pair(LuckyRanks[i / 4] + " " + LuckySuits[i % 4], Money(amounts[i])));
        Finish(sb, total);
    }

    public static void ReportPrint(string title, string fromDate, string toDate, string salePoint, string winPoint,
        string endPoint, string operatorPoint, string commiPoint, string ntpPoint)
    {
        StringBuilder sb = new StringBuilder();
        sb.AppendLine(Center(title));
        sb.AppendLine(Line);
        sb.AppendLine(Pair("Agent", Globe.userName));
        sb.AppendLine(Pair("From", fromDate));
        sb.AppendLine(Pair("To", toDate));
        sb.AppendLine(Line);
        sb.AppendLine(Pair("Sale Point", salePoint));
        sb.AppendLine(Pair("Win Point", winPoint));
        sb.AppendLine(Pair("End Point", endPoint));
        sb.AppendLine(Pair("Commi Point", commiPoint));
        sb.AppendLine(Pair("NTP Point", ntpPoint));
        sb.AppendLine(Pair("Operator Point", operatorPoint));
        sb.AppendLine(Line);
        // The printed time comes from the device clock, unlike a ticket's time, which the caller
        // passes in.
        sb.AppendLine(Pair("Printed", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)));
        ReceiptPrinter.Print(sb.ToString());
    }

    /// <summary>
    /// Returns the builder before anything is printed. The caller must finish it with Finish, or
    /// nothing reaches the printer.
    /// </summary>
    static StringBuilder Header(string game, string title, string ticketNo, string date, double hour, double minute, double second)
    {
        StringBuilder sb = new StringBuilder();
        sb.AppendLine(Center(game));
        if (!string.IsNullOrEmpty(title)) sb.AppendLine(Center("*** " + title + " ***"));
        sb.AppendLine(Line);
        sb.AppendLine(Pair("Agent", Globe.userName));
        sb.AppendLine(Pair("Ticket No", ticketNo));
        // When Globe.Barcode is null or empty, both this line and the footer barcode in Finish are
        // left out.
        if (!string.IsNullOrEmpty(Globe.Barcode)) sb.AppendLine(Pair("Barcode", Globe.Barcode));
        sb.AppendLine(Pair("Date", date));
        sb.AppendLine(Pair("Time", Two(hour) + ":" + Two(minute) + ":" + Two(second)));
        return sb;
    }

    static void Finish(StringBuilder sb, double total)
    {
        sb.AppendLine(Line);
        sb.AppendLine(Pair("TOTAL", Money(total)));
        sb.AppendLine(Line);
        if (!string.IsNullOrEmpty(Globe.Barcode)) sb.AppendLine(Center("*" + Globe.Barcode + "*"));
        ReceiptPrinter.Print(sb.ToString());
    }

    // Numbers keep their leading zeros: single 0-9, double 00-99, triple 000-999.
    static void TripleSection(StringBuilder sb, string name, List<TripleBet> bets, int digits)
    {
        if (bets.Count == 0) return;
        sb.AppendLine(name);
        foreach (TripleBet b in bets)
            sb.AppendLine(Pair("  " + b.number.ToString(new string('0', digits), CultureInfo.InvariantCulture), Money(b.amount)));
    }

    static string Pair(string label, string value)
    {
        value = value ?? "";
        // Worked example: "TOTAL" (5 chars) and "125.00" (6 chars) get a gap of 32 - 5 - 6 = 21,
        // filling the line exactly. When the label and value together are too long, the gap stays
        // at one space and the line runs past Width.
        int gap = Math.Max(1, Width - label.Length - value.Length);
        return label + new string(' ', gap) + value;
    }

    static string Center(string s)
    {
        s = s ?? "";
        // Only the left side is padded. "SPIN 95 TIMER" (13 chars) gets (32 - 13) / 2 = 9 spaces,
        // and any text of 32 or more characters is returned unchanged.
        return s.Length >= Width ? s : new string(' ', (Width - s.Length) / 2) + s;
    }

    static string Money(double v) { return v.ToString("F2", CultureInfo.InvariantCulture); }

    /// <summary>
    /// The value is rounded to the nearest integer and then zero-padded to two digits, so 7.6
    /// prints as "08" and 5 prints as "05".
    /// </summary>
    static string Two(double v) { return ((int)Math.Round(v)).ToString("00", CultureInfo.InvariantCulture); }
}

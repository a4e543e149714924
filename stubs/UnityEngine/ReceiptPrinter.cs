// Stand-in for the shop's receipt printer device (not a real printer): each receipt becomes a text file under
// <persistentDataPath>/receipts/.
using System;
using System.IO;
using System.Threading;
using UnityEngine;

public static class ReceiptPrinter
{
    static int count;

    // Writes the receipt to receipts/receipt-<yyyyMMdd-HHmmss-fff>-<n>.txt.
    public static void Print(string receiptText)
    {
        int n = Interlocked.Increment(ref count);
        string dir = Path.Combine(Application.persistentDataPath, "receipts");
        Directory.CreateDirectory(dir);
        string path = Path.Combine(dir, $"receipt-{DateTime.Now:yyyyMMdd-HHmmss-fff}-{n}.txt");
        File.WriteAllText(path, receiptText ?? "");
        Debug.Log("Receipt printed: " + path);
    }
}

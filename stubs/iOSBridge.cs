// Stand-in for the iOS share sheet: prints what the sheet would be given.
using System;

public static class iOSBridge
{
    public static void AddSharing(string message, string url) { Console.WriteLine("Share sheet: " + message + " " + url); }
}

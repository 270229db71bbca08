// TapCard: the phone's part and no more. Starts the Pop card checker (its Application, then
// ScanCardActivity) on the stand-in Android host and prints the screen; then, for each word on
// the command line: a card file is tapped, "next"/"back" press those buttons, and the screen is
// printed again. "nfc-off", as the first word, starts with NFC turned off.
using System;
using System.IO;
using System.Linq;
using Android.App;
using Selleno.Android.Xamarin.PopcardChecker;
using Selleno.Android.Xamarin.PopcardChecker.Activities;

var host = new ActivityThread();
var words = args;
if (words.Length > 0 && words[0] == "nfc-off")
{
    host.NfcEnabled = false;
    words = words[1..];
}
var wrong = words.FirstOrDefault(w => w != "next" && w != "back" && !File.Exists(w));
if (wrong != null)
{
    Console.Error.WriteLine($"'{wrong}' is not a card file. Usage: TapCard [nfc-off] (card-file | next | back)...");
    return 2;
}

host.Start(typeof(PopcardCheckerApplication), typeof(ScanCardActivity));
Print(host.NfcEnabled ? "start" : "start with NFC off", null);

foreach (var word in words)
{
    if (word == "next" || word == "back")
    {
        try
        {
            host.Press(word == "next" ? "nextProductButton" : "previousProductButton");
            Print("press " + word, null);
        }
        catch (InvalidOperationException e)
        {
            Print("press " + word, "not pressed: " + e.Message);
        }
        continue;
    }
    bool answered;
    try
    {
        answered = host.Tap(word);
    }
    catch (FormatException e)
    {
        Console.Error.WriteLine(e.Message);
        return 2;
    }
    Print("tap " + word, answered ? null : host.NfcEnabled ? "the app did not answer the tap" : "NFC is off: the tap is not read");
}
return 0;

void Print(string what, string note)
{
    Console.WriteLine($"===== {what}: {host.ForegroundActivity?.GetType().Name} =====");
    if (note != null)
        Console.WriteLine($"({note})");
    Console.WriteLine(host.Screen());
    Console.WriteLine();
}

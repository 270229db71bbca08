// TapCard: the phone's part and no more. Starts the Pop card checker (its Application, then
// ScanCardActivity) on the stand-in Android host and prints the screen; then, for each word on
// the command line: a card file is tapped, "next"/"back" press those buttons, and the screen is
// printed again. "nfc-off", as the first word, starts with NFC turned off.
using System;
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
    var answered = host.Tap(word);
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

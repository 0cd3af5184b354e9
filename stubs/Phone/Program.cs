// Stand-in for the phone that runs the app: starts VideokeSB.App on the phone's platform and
// screen stand-ins, prints the screen, and takes a person's touches as commands, one a line.
using System;
using System.Globalization;
using VideokeSB.Phone;
using Xamarin.Forms;

PhonePlatform.Init();
var app = new VideokeSB.App();
Application.Current = app;
var screen = new Screen(app);
screen.Settle();
// On a phone the lifecycle comes from the activity; here start is sent once by hand, sleep by
// 'sleep', an unhandled 'back' or the end of input, and resume by 'resume'.
app.SendStart();
screen.Settle();
Console.WriteLine(screen.Print());

bool sleeping = false;
string line;
while ((line = Console.ReadLine()) != null)
{
    var words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
    var command = words.Length > 0 ? words[0] : "";
    var target = !sleeping && words.Length > 1 && int.TryParse(words[1], out var number) ? screen[number] : null;
    Console.WriteLine("> " + line);
    if (command == "quit")
    {
        break;
    }
    else if (command == "tap" && target?.Tap != null)
    {
        target.Tap();
    }
    else if (command == "type" && target?.Type != null)
    {
        target.Type(words.Length > 2 ? words[2] : "");
    }
    else if (command == "swipe" && target?.Swipe != null && words.Length > 2 && double.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out var dx))
    {
        target.Swipe(dx);
    }
    else if (command == "menu" && !sleeping && app.MainPage is FlyoutPage flyout)
    {
        flyout.IsPresented = true;
    }
    else if (command == "back" && !sleeping)
    {
        if (!screen.Back())
        {
            sleeping = true;
            app.SendSleep();
        }
    }
    else if (command == "sleep" && !sleeping)
    {
        sleeping = true;
        app.SendSleep();
    }
    else if (command == "resume" && sleeping)
    {
        sleeping = false;
        app.SendResume();
    }
    else
    {
        Console.WriteLine($"(nothing happens: '{line}' is not a command for what is on the screen)");
        continue;
    }

    screen.Settle();
    Console.WriteLine(sleeping ? "(the app is in the background: 'resume' brings it back)" : screen.Print());
}

app.SendSleep();

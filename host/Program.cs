// The start: does the phone platform's part headless and starts the app. Alerts and action
// sheets are answered by a line of standard input naming the button (the cancel button at its end).
using System;
using System.Threading;

BrisaTec.Host.BrisaTecHost.Start((title, message, buttons) =>
{
    Console.WriteLine($"  buttons: {string.Join(" / ", buttons)}");
    return Console.ReadLine();
}, Console.WriteLine);
Thread.Sleep(Timeout.Infinite);

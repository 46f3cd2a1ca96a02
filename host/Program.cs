using System;
using UnityEngine;

/// <summary>
/// The example host: registers everything, opens the main menu and runs the typed commands read
/// from standard input, one a line, echoing each; end of input quits.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Console.WriteLine(Commands.Help);
        // The stand-in logs only an exception's message; its stack trace follows it here.
        Application.logMessageReceived += (condition, stackTrace, type) =>
        {
            if (type == LogType.Exception)
                Console.WriteLine(stackTrace);
        };
        HostSetup.RegisterAll();
        HostSetup.Start();
        string line;
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            var output = Commands.Run(line);
            if (output.Length > 0)
                Console.WriteLine(output);
        }
        if (!Application.quitRequested)
            Application.Quit();
    }
}

// The console start: settings from the environment, Title, then the commands of standard input.
using System;
using System.Globalization;

public static class Program
{
    public static int Main()
    {
        string lang = Environment.GetEnvironmentVariable("LANG") ?? "";
        if (lang.StartsWith("ko", StringComparison.OrdinalIgnoreCase))
            SetCulture(new CultureInfo("ko-KR"));
        else if (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "ko")
            SetCulture(new CultureInfo("en-US"));

        string prefs = Environment.GetEnvironmentVariable("PLAYERPREFS");
        if (string.IsNullOrEmpty(prefs)) prefs = "playerprefs.txt";
        string seedText = Environment.GetEnvironmentVariable("SEED");
        int seed = string.IsNullOrEmpty(seedText) ? Environment.TickCount : int.Parse(seedText, CultureInfo.InvariantCulture);

        GameHost.Boot(prefs, seed);
        GameHost.Run(Console.In);
        return 0;
    }

    static void SetCulture(CultureInfo c)
    {
        CultureInfo.CurrentCulture = CultureInfo.CurrentUICulture = c;
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.DefaultThreadCurrentUICulture = c;
    }
}

/*
 * Runs SaveWrapper outside the engine from the command line. The --steam flag picks the platform,
 * and Start is then sent by hand because the stub GameObject has no engine loop. Each remaining
 * argument sets, deletes or prints one key. Ten simulated frames, a scene load and a disable
 * follow, and then the prefs are written to disk. With --steam, the whole stored document is
 * printed at the end.
 */
using System;
using System.Globalization;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

/// <summary>
/// Does Unity's part for SaveWrapper from the command line: starts the component, applies the
/// arguments in order, runs the frames, loads a scene and quits.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        // Set before the component exists, because the tests show Start behaving differently on
        // each platform: the host is kept across scene loads only on Steam.
        Platform.steam = Array.IndexOf(args, "--steam") >= 0;
        GameObject host = new GameObject("SaveWrapper");
        host.AddComponent<SaveWrapper>();
        host.SendMessage("Start");

        foreach (string arg in args) {
            int equals = arg.IndexOf('=');
            if (arg == "--steam") {
                continue;
            } else if (equals > 0) {
                string name = arg.Substring(0, equals), value = arg.Substring(equals + 1);
                // Tries int, then float, then string: "score=12" stores an int, "speed=2.5" a
                // float, and "name=Zoe" or "x=" (empty value) a string.
                if (int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) {
                    SaveWrapper.SetInt(name, i);
                } else if (float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out float f)) {
                    SaveWrapper.SetFloat(name, f);
                } else {
                    SaveWrapper.SetString(name, value);
                }
            } else if (arg.StartsWith("-")) {
                // A leading dash deletes the key after it, so "-score" removes score and "-3"
                // removes the key "3".
                SaveWrapper.DeleteKey(arg.Substring(1));
            } else {
                Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0}: has={1} int={2} float={3} string={4}",
                    arg, SaveWrapper.HasKey(arg), SaveWrapper.GetInt(arg), SaveWrapper.GetFloat(arg), SaveWrapper.GetString(arg)));
            }
        }

        // Ten frames at 0.5 s steps give Time.time values from 0.5 to 5.0, which is enough elapsed
        // time for a delayed save like the one the component test checks.
        for (int frame = 1; frame <= 10; frame++) {
            Time.time = frame * 0.5f;
            host.SendMessage("Update");
        }
        host.SendMessage("OnLevelWasLoaded", 1);
        host.SendMessage("OnDisable");
        // Writes the stub's values to its file, so the next run starts from them.
        ObscuredPrefs.Save();

        if (Platform.steam) {
            Console.WriteLine(SaveWrapper.wrapperSaveName + ": " + ObscuredPrefs.GetString(SaveWrapper.wrapperSaveName));
        }
    }
}

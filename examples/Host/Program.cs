// The example host: does Unity's part for the game's scripts on the stand-in engine. It builds the
// scene's root objects that the scripts look up by name, runs a bounded number of frames and
// prints the engine's log. Prefabs and scenes are engine assets that are not in this repository,
// so a screen whose prefab is missing is reported in the log as Unity would, and the run still ends.
using System;
using ElnoDex;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

static class Program
{
    static int Main(string[] args)
    {
        int frames = args.Length > 0 ? int.Parse(args[0]) : 60;
        Debug.output = Console.Out;

        var script = new GameObject(Consts.ScriptAttachmentObjectName);
        script.AddComponent<CanvasManager>();
        script.AddComponent<SerifManager>();
        script.AddComponent<ScreenManager>();
        script.AddComponent<SoundManager>();
        script.AddComponent<MouseCursorManager>();
        script.AddComponent<GameStarter>();

        var eventSystem = new GameObject("EventSystem");
        eventSystem.AddComponent<EventSystem>();
        eventSystem.AddComponent<CustomInputModule>();

        var changeEffect = new GameObject(ChangeCanvasEffect.canvasName);
        changeEffect.AddComponent<CanvasScaler>();
        changeEffect.AddComponent<CanvasChangeEffect>();

        int run = EngineLoop.Run(frames);
        Console.WriteLine("Ran {0} frames{1}.", run, EngineLoop.quitRequested ? " (quit)" : "");
        return 0;
    }
}

using System;
using Installers;
using UnityEngine;
using Zenject;

namespace Example
{
    /// <summary>
    /// The engine's part only: loads the Game scene (its scene context with the project's
    /// installers), runs 20 seconds of frames, pauses and resumes the application, then quits.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            Console.WriteLine("[host] loading the Game scene");
            StartScene();
            Console.WriteLine("[host] running 20 s of frames");
            FrameDriver.Run(20f);
            Console.WriteLine("[host] pause");
            FrameDriver.Pause(true);
            Console.WriteLine("[host] resume");
            FrameDriver.Pause(false);
            FrameDriver.Run(1f);
            Console.WriteLine("[host] quit");
            FrameDriver.Quit();
        }

        /// <summary>
        /// What Unity does when it loads the Game scene: its scene context runs the installers.
        /// </summary>
        public static SceneContext StartScene()
        {
            var context = new GameObject("SceneContext").AddComponent<SceneContext>();
            context.ScriptableObjectInstallers.Add(Resources.Load<LocalPushSettingsInstaller>("LocalPushSettings"));
            context.Installers.Add(new GameObject("SurvivalInstaller").AddComponent<SurvivalInstaller>());
            context.Run();
            return context;
        }
    }
}

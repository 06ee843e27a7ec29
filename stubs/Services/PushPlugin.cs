// Stand-in for the native local-push plug-in (sdk.push.local.PushManager): keeps the scheduled notifications.
using System;
using System.Collections.Generic;

namespace StandIns
{
    public class ScheduledPush
    {
        public int Id;
        public string Title;
        public string Message;
        public long Delay;
        public long RepeatDelay;
        public int RepeatCount;
    }

    public static class PushPlugin
    {
        public const string ClassName = "sdk.push.local.PushManager";

        private static readonly List<ScheduledPush> _scheduled = new List<ScheduledPush>();

        public static IReadOnlyList<ScheduledPush> Scheduled => _scheduled;

        /// <summary>Handles a bridge call: startPush(id, startDelay, repeatDelay, title, message, repeatCount), stopPush(id), stopAll.</summary>
        internal static void Call(string method, object[] args)
        {
            switch (method)
            {
                case "startPush":
                    Stop(Convert.ToInt32(args[0]));
                    // This stub only records the push, whereas the native plug-in shows the
                    // notification.
                    _scheduled.Add(new ScheduledPush
                    {
                        Id = Convert.ToInt32(args[0]),
                        Delay = Convert.ToInt64(args[1]),
                        RepeatDelay = Convert.ToInt64(args[2]),
                        Title = (string)args[3],
                        Message = (string)args[4],
                        RepeatCount = Convert.ToInt32(args[5])
                    });
                    break;
                case "stopPush":
                    Stop(Convert.ToInt32(args[0]));
                    break;
                case "stopAll":
                    _scheduled.Clear();
                    break;
            }
        }

        /// <summary>For tests.</summary>
        public static void Clear() => _scheduled.Clear();

        private static void Stop(int id) => _scheduled.RemoveAll(p => p.Id == id);
    }
}

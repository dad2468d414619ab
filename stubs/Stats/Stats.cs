// Stand-in for the statistics server client (Assets.Script.Utils.Stats): each line sent is recorded and logged.
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Script.Utils
{
    public static class Stats
    {
        public static readonly List<string> sent = new List<string>();

        static Stats()
        {
            EngineHost.OnReset += sent.Clear;
        }

        public static void sendStats(string line)
        {
            sent.Add(line);
            Debug.Log("[Stats] " + line);
        }
    }
}

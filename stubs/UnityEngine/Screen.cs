// Stand-in for UnityEngine.Screen, UnityEngine.Resolution and UnityEngine.SystemInfo (Unity engine):
// a 1280x720 screen and a stable device identifier.
using System;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public struct Resolution
    {
        public int width;
        public int height;
        public int refreshRate;
    }

    public static class Screen
    {
        public static int width => 1280;
        public static int height => 720;
        public static Resolution currentResolution => new Resolution { width = width, height = height, refreshRate = 60 };
    }

    public static class SystemInfo
    {
        // A hex hash that stays the same on one machine, as Unity's does on one device.
        public static string deviceUniqueIdentifier =>
            Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName))).ToLowerInvariant();
    }
}

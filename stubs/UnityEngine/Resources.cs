// Stand-in for UnityEngine.Resources (Unity engine): Load gives the asset the host registered at that
// path (Resources.Register), else null. The registry is cleared when the world is reset.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        // Host: the asset that Resources.Load(path) gives.
        public static void Register(string path, Object asset)
        {
            assets[path] = asset;
        }

        internal static void Clear()
        {
            assets.Clear();
        }

        public static Object Load(string path)
        {
            return assets.TryGetValue(path, out Object asset) ? asset : null;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Object asset = Load(path);
            return asset != null && systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
        }
    }
}

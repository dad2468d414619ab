/*
 * Formats a time in seconds as text and draws red or custom-colored X marks in the scene with
 * Debug.DrawLine. All members are static and keep no state between calls.
 */
using System;
using UnityEngine;

namespace Assets.Script.Utils
{
    /// <summary>
    /// Class containing generic tools.
    /// </summary>
    public class Tools
    {
        /// <summary>
        /// Converts a float to a timecode (ie mm:ss:cc)
        /// </summary>
        /// <param name="t"></param>
        /// <returns></returns>
        public static String floatToTime(float t)
        {

            //In order to display a well formatted time
            int minutes = (int)t / 60;
            // The cast applies before the operators and truncates toward zero, so 65.5 gives
            // minutes 1 and seconds 5. Minutes are neither padded nor capped.
            int seconds = (int)t % 60;
            // The fraction is multiplied by 100 and truncated, so 65.5 yields 50 and the whole
            // result reads 1:05:50.
            int centiSeconds = (int)((t - (int)t) * 100);

            return minutes + ":" + ((seconds < 10) ? ("0" + seconds) : ("" + seconds)) + ":" + ((centiSeconds < 10) ? ("0" + centiSeconds) : ("" + centiSeconds));
        }

        /// <summary>
        /// Draw a cross in 3D at position pos, with size t, of color Red.
        /// </summary>
        /// <param name="pos"></param>
        /// <param name="t"></param>
        internal static void DrawDebugCross(Vector3 pos, float t = 0.5f)
        {
            // Two diagonals in the plane z = pos.z, each running from -t to +t on x and y, so t is
            // half the cross width. With no duration passed, each line shows for one frame.
            Debug.DrawLine(new Vector3(pos.x - t, pos.y - t, pos.z), new Vector3(pos.x + t, pos.y + t, pos.z), Color.red);
            Debug.DrawLine(new Vector3(pos.x - t, pos.y + t, pos.z), new Vector3(pos.x + t, pos.y - t, pos.z), Color.red);
        }

        /// <summary>
        /// Draw a cross in 3D at position pos, with size t, of color Color.
        /// </summary>
        /// <param name="pos"></param>
        /// <param name="t"></param>
        internal static void DrawDebugCross(Vector3 pos, Color color, float t = 0.5f)
        {
            // Same shape as the red overload, only the color differs.
            Debug.DrawLine(new Vector3(pos.x - t, pos.y - t, pos.z), new Vector3(pos.x + t, pos.y + t, pos.z), color);
            Debug.DrawLine(new Vector3(pos.x - t, pos.y + t, pos.z), new Vector3(pos.x + t, pos.y - t, pos.z), color);
        }

    }
}

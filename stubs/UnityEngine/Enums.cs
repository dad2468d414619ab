// Stand-in for the UnityEngine enums (Unity engine) the scripts and the other stand-ins use:
// KeyCode, TouchPhase, Space, SystemLanguage, TextureFormat, WrapMode, QueueMode, PlayMode, ForceMode.
// Values are Unity's.
namespace UnityEngine
{
    /// <summary>
    /// Only some of Unity's key codes are defined here (no function keys or keypad, for instance),
    /// though the values given match Unity's, so Input cannot parse names like "f1", which Unity
    /// accepts.
    /// </summary>
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308,
        Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6
    }

    public enum TouchPhase
    {
        Began, Moved, Stationary, Ended, Canceled
    }

    public enum Space
    {
        World, Self
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English,
        Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian,
        Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian,
        Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, Unknown
    }

    public enum TextureFormat
    {
        RGB24 = 3
    }

    public enum WrapMode
    {
        Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8
    }

    public enum QueueMode
    {
        CompleteOthers = 0, PlayNow = 2
    }

    public enum PlayMode
    {
        StopSameLayer = 0
    }

    public enum ForceMode
    {
        Force = 0, Impulse = 1, Acceleration = 5
    }
}

// Stand-in for UnityEngine.Rect (Unity engine): x, y, width, height with the xMin/xMax/yMin/yMax
// edges (setting an edge keeps the opposite one) and center.
using System;
using System.Globalization;

namespace UnityEngine
{
    [Serializable]
    public struct Rect
    {
        private float m_x;
        private float m_y;
        private float m_width;
        private float m_height;

        /// <summary>
        /// The parameters are named left and top here, while Unity's constructor names them x and
        /// y, so a call that passes them by name as x: and y: compiles against Unity but not
        /// against this stub.
        /// </summary>
        public Rect(float left, float top, float width, float height)
        {
            m_x = left;
            m_y = top;
            m_width = width;
            m_height = height;
        }

        public float x { get { return m_x; } set { m_x = value; } }
        public float y { get { return m_y; } set { m_y = value; } }
        public float width { get { return m_width; } set { m_width = value; } }
        public float height { get { return m_height; } set { m_height = value; } }

        public float xMin
        {
            get { return m_x; }
            set { float max = xMax; m_x = value; m_width = max - value; }
        }

        public float yMin
        {
            get { return m_y; }
            set { float max = yMax; m_y = value; m_height = max - value; }
        }

        public float xMax { get { return m_x + m_width; } set { m_width = value - m_x; } }
        public float yMax { get { return m_y + m_height; } set { m_height = value - m_y; } }

        public Vector2 center
        {
            get { return new Vector2(m_x + m_width / 2f, m_y + m_height / 2f); }
            set { m_x = value.x - m_width / 2f; m_y = value.y - m_height / 2f; }
        }

        public static bool operator ==(Rect a, Rect b)
        {
            return a.m_x == b.m_x && a.m_y == b.m_y && a.m_width == b.m_width && a.m_height == b.m_height;
        }

        public static bool operator !=(Rect a, Rect b) { return !(a == b); }

        public override bool Equals(object other)
        {
            return other is Rect r && this == r;
        }

        public override int GetHashCode()
        {
            return m_x.GetHashCode() ^ (m_width.GetHashCode() << 2) ^ (m_y.GetHashCode() >> 2) ^ (m_height.GetHashCode() >> 1);
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})",
                m_x, m_y, m_width, m_height);
        }
    }
}

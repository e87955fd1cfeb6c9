using System.Windows;

namespace SyroMex
{
    /// <summary>
    /// Margins used when extending the glass frame into the client area
    /// </summary>
    public struct Margins
    {
        private int left;
        private int right;
        private int top;
        private int bottom;

        /// <summary>
        /// Build the margins from a WPF thickness
        /// </summary>
        /// <param name="thickness">Thickness to convert</param>
        public Margins(Thickness thickness)
        {
            left = (int)thickness.Left;
            right = (int)thickness.Right;
            top = (int)thickness.Top;
            bottom = (int)thickness.Bottom;
        }

        /// <summary>
        /// Left margin
        /// </summary>
        public int Left
        {
            get { return left; }
            set { left = value; }
        }

        /// <summary>
        /// Right margin
        /// </summary>
        public int Right
        {
            get { return right; }
            set { right = value; }
        }

        /// <summary>
        /// Top margin
        /// </summary>
        public int Top
        {
            get { return top; }
            set { top = value; }
        }

        /// <summary>
        /// Bottom margin
        /// </summary>
        public int Bottom
        {
            get { return bottom; }
            set { bottom = value; }
        }
    }
}

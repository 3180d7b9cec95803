/*
 * Contract for painting an item's value into a rectangle using Graphics.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace DalsaVio._Types
{
    public interface IDisplayControl
    {
        void PaintValue(Object item, Graphics graphics, Rectangle Rect);
    }
}

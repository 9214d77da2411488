namespace DeskScape;

using System;
using System.Windows.Forms;
using DS = System.Drawing.Drawing2D;

[Flags]
internal enum AnimOptions
{
    AWHide = 65536,
    AWShow = 131072,
    AWSlide = 262144,
    AWBlend = 524288,
    VertPositive = 1,
    VertNegative = 2,
    HorzPositive = 4,
    HorzNegative = 8,
    Center = 16
}

internal enum GradMode : byte
{
    Horizontal,
    Vertical,
    Diagonal
}

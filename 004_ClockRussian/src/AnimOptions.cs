/*
 * Declares a combinable set of show, hide, slide, blend, direction and centre flags, and a
 * byte-sized choice of gradient direction.
 */
namespace DeskScape;

using System;
using System.Windows.Forms;

[Flags]
internal enum AnimOptions
{
    AWHide = 65536,
    AWShow = 131072,
    AWSlide = 262144,
    AWBlend = 524288,
    VertPositive = 4,
    VertNegative = 8,
    HorzPositive = 1,
    HorzNegative = 2,
    Center = 16
}

internal enum GradMode : byte
{
    Horizontal,
    Vertical,
    Diagonal
}

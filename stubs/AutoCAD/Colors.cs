// Stand-in for AutoCAD's Autodesk.AutoCAD.Colors (not the real product).
namespace Autodesk.AutoCAD.Colors
{
    public enum ColorMethod { ByLayer = 192, ByBlock = 193, ByAci = 195 }

    public sealed class Color
    {
        public ColorMethod ColorMethod { get; private set; } = ColorMethod.ByLayer;
        public short ColorIndex { get; private set; } = 256;
        public static Color FromColorIndex(ColorMethod colorMethod, short colorIndex) => new Color { ColorMethod = colorMethod, ColorIndex = colorIndex };
    }
}

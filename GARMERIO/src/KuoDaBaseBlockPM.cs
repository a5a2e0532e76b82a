/*
 * Draws nested rectangles centred on StartPoint, one per step listed in DX2 and DY2, plus a
 * labelled vertical centre line at x = -OffsetToRoad.
 */
using System.Collections.Generic;

using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.DatabaseServices;

namespace GARMERIO
{
    internal class KuoDaBaseBlockPM : BaseBlock
    {
        internal double X = 5000;
        internal double Y = 3000;
        internal List<double> DX2 = new List<double>();
        internal List<double> DY2 = new List<double>();
        internal bool IsDrawGeneral = true;

        internal double OffsetToRoad = 0;

        internal string TopLevel = "基顶标高";
        internal string DownLevel = "基底标高";

        internal Point3d StartPoint = new Point3d();
        /// <summary>
        /// The lists are copied so that editing a clone's steps leaves the original's untouched.
        /// </summary>
        internal object Clone()
        {
            KuoDaBaseBlockPM item = (KuoDaBaseBlockPM)this.MemberwiseClone();

            item.DX2 = new List<double>(this.DX2);
            item.DY2 = new List<double>(this.DY2);
            return item;
        }

        public override void Draw(DatabaseToAcad block)
        {
            double x = X;
            double y = Y;
            block.AddCenterSquare(StartPoint, x, y, CommonLayer.gz1layer);

            // Entry 0 is skipped and each later entry widens both sides, for example X = 5000 with
            // DX2 = {0, 500, 300} gives widths 5000, 6000 and 6600. DY2 needs at least as many
            // entries as DX2.
            for (int i = 1; i < DX2.Count; i++)
            {
                x = x + DX2[i] * 2;
                y = y + DY2[i] * 2;

                block.AddCenterSquare(StartPoint, x, y, CommonLayer.gz1layer);
            }

            // The line spans ±DimThirdLayer in y, so its length follows the dimension style rather
            // than the rectangles.
            Line line = new Line(new Point3d(-OffsetToRoad, block.style.DimThirdLayer, 0), new Point3d(-OffsetToRoad, -block.style.DimThirdLayer, 0));
            block.AddLine(line, CommonLayer.cenlayer);

            block.AddTextDim(line.StartPoint, "道路设计中心线", 1);
        }
    }
}

/*
 * Draws the outline of a stepped base centered on StartPoint.X. The top block is X wide and H
 * high, and each later step widens by DX2 and drops by DH2. A closing bottom line and a labelled
 * vertical road-center line at X = -OffsetToRoad finish it.
 */
using System.Collections.Generic;

using System.Windows.Forms;


using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace GARMERIO
{
    /// <summary>
    /// 拓宽段底板信息框
    /// </summary>
    internal class KuoDaBaseBlockLM:BaseBlock
    {
        internal double OffsetToRoad = 0;
        internal Point3d StartPoint;

        #region 样
        /// <summary>
        /// Top width, split evenly on both sides of StartPoint.X.
        /// </summary>
        internal double X = 1000;
        internal double H = 200;
        internal List<double> DX2 = new List<double>();
        internal List<double> DH2 = new List<double>();

        internal           bool IsDrawGeneral = true;    //画上下标高框
        internal           string TopLevel = "基顶标高";
        internal           string DownLevel = "基底标高";

        #endregion

        internal KuoDaBaseBlockLM()
        {
            
        }

        /// <summary>
        /// The two lists are copied so a clone's steps can change without touching the original's.
        /// </summary>
        internal object Clone()
        {
            KuoDaBaseBlockLM kb = (KuoDaBaseBlockLM)this.MemberwiseClone();
            kb.DX2 = new List<double>(DX2);
            kb.DH2 = new List<double>(DH2);            
            return kb;
        }

        /// <summary>
        /// 绘制线框
        /// </summary>
        public override void Draw(DatabaseToAcad block)
        {

            //绘制线框
            Point3d pt1 = new Point3d(StartPoint.X-0.5*X, StartPoint.Y, 0);
            Point3d pt2 = new Point3d(StartPoint.X+0.5*X, StartPoint.Y, 0);
            block.AddLine(pt1, pt2, CommonLayer.gz1layer);          
            block.AddLine(pt1, pt1 - Vector3d.YAxis * H, CommonLayer.gz1layer);
            block.AddLine(pt2, pt2 - Vector3d.YAxis * H, CommonLayer.gz1layer);

            // Each step widens by DX2[i] on both sides and sits lower by the previous DH2 entry,
            // so DX2 gives the step widths and DH2 the step heights.
            for (int i = 1; i < DH2.Count; i++)
            {
                // DX2[0] is never read, and DX2 needs at least DH2.Count entries. Example:
                // StartPoint (0,0), X 1000, H 200, DX2 [0,300] and DH2 [200,400] put the step line
                // from -800 to 800 at Y -200 and the bottom at -600.
                pt1 = new Point3d(pt1.X -DX2[i], pt1.Y-DH2[i-1], 0);
                pt2 = new Point3d(pt2.X +DX2[i], pt2.Y-DH2[i-1], 0);              
                block.AddLine(pt1, pt2, CommonLayer.gz1layer);          
                block.AddLine(pt1, pt1 - Vector3d.YAxis * DH2[i], CommonLayer.gz1layer);
                block.AddLine(pt2, pt2 - Vector3d.YAxis * DH2[i], CommonLayer.gz1layer);
            }

            // DH2 must have at least one entry.
            block.AddLine(pt1 - Vector3d.YAxis * DH2[DH2.Count-1], pt2 - Vector3d.YAxis * DH2[DH2.Count-1], CommonLayer.gz1layer);       
       

           // Placed by OffsetToRoad and the dimension layer only, not by StartPoint.
           Line line1Stb = new Line(new Point3d(-OffsetToRoad, block.style.DimThirdLayer, 0), new Point3d(-OffsetToRoad, -block.style.DimThirdLayer, 0));

            block.AddLine(line1Stb, CommonLayer.cenlayer);
            block.AddTextDim(line1Stb.StartPoint, "道路设计中心线", 1);

        }
    }
}

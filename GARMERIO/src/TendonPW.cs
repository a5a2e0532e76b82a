/*
 * Keeps the plan-bend parameters of one tendon and computes its sideways offset at a position
 * along x between two control points. Angles are stored in radians, while the two _360 properties
 * expose degrees. Degrees are the form GetOffsetToCenter hands to AcadAssist.makePWCurve.
 */
using System;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.EditorInput;


using System.Windows;
using System.Windows.Forms;

using Acap = Autodesk.AutoCAD.ApplicationServices;


namespace GARMERIO
{
    class TendonPW
    {
        internal string tendonName = "";

        internal double PWStartToX1 = 0.0;      //平弯线 起点控制点到X1的直线距离 
        internal double PWStartOffset = 0.0;    //平弯线 起点控制点的偏移量
        internal double PWEndToX2 = 0.0;        //平弯线 终点控制点到X2的直线距离 
        internal double PWEndOffset = 0.0;      //平弯线 终点控制点的偏移量

        internal double PWRadiu = 6000;         //平弯线  转弯半径
        /// <summary>
        /// Default of 3 degrees stored as radians, about 0.0524; read back through PWAngle1_360 it
        /// gives 3.
        /// </summary>
        internal double PWAngle1 = 3 * Math.PI / 180;     //平弯线起点切线和路线法线夹角
        internal double PWAngle2 = 3 * Math.PI / 180;     //平弯线终点切线和路线法线夹角

        /// <summary>
        /// PWAngle1 holds radians. This property converts to and from degrees.
        /// </summary>
        internal double PWAngle1_360
        {
            get
            {
                return PWAngle1 * 180.0 / Math.PI;
            }
            set
            {
                // Setting 7 stores 7*pi/180, about 0.1222 radians.
                PWAngle1 = value / 180.0 * Math.PI;
            }
        }
        internal double PWAngle2_360
        {
            get
            {
                return PWAngle2 * 180.0 / Math.PI;
            }
            set
            {
                PWAngle2 = value / 180.0 * Math.PI;
            }
        }

        internal double GetOffsetToCenter(double sumL, double PointX1, double PointX2, double Lx)
        {
            // Positions outside PointX1..PointX2 throw instead of extrapolating.
            if (Lx < PointX1 || Lx > PointX2)       //Lx 必须在点X1和X2之间
            {
                throw new Exception("aa");
            }

            // The road line runs along x from 0 to sumL + 10000, and the tendon base line spans
            // exactly PointX1 to PointX2, with zero offset between them; GetCoordY then reads the
            // curve at Lx with tolerance 10.0.
            Line roadCenter = new Line(new Point3d(0, 0, 0), new Point3d(sumL+10000, 0, 0));
            Line lineTenPM = new Line(new Point3d(PointX1, 0, 0), new Point3d(PointX2, 0, 0));

            Polyline lineTen = AcadAssist.makePWCurve(roadCenter, lineTenPM, 0.0, PointX1, PointX2, PWStartToX1, PWStartOffset, PWAngle1_360, PWEndToX2, PWEndOffset, PWAngle2_360, PWRadiu);
            double offsetY = AcadAssist.GetCoordY(lineTen, Lx, 10.0);

            return offsetY;
        }
    }
}

/*
 * Draws vertical curve annotation for a profile sketch. It covers each interior control point of a
 * CircleCurveF whose range overlaps startMile to endMile. For each, it draws a bracket on the
 * baseline dimY.Y, the E, R and T values, leader lines, and rotated chainage and elevation labels.
 * X positions are shifted so startMile maps to zero.
 */
using System;
using CalveFen;
using CalveFen.GeoObject;
using Autodesk.AutoCAD.Geometry;


namespace GARMERIO
{
	//竖曲线纵断示意块
	class RouteSQX : BaseBlock
	{
		public double startMile;
		public double endMile;
		public Point3d dimY = new Point3d();
		internal CircleCurveF curve=new CircleCurveF();
		public RouteSQX()
			: base()
		{

		}

		public override void Draw(DatabaseToAcad block)
		{

			//根据里程计算标高
			double ff = curve.GetCoordY(startMile);
			// Only ps.X is used below, as the origin that turns chainages into local X.
			Point3d ps = new Point3d(startMile, ff, 0);

			// The first and last control points are skipped, so only interior points are
			// annotated.
			for (int i = 1; i < curve.controlPoint.Count - 1; i++)
			{
                //可见终断面桩
				if (curve.controlPoint[i].m_P2.X > startMile && curve.controlPoint[i].m_0.X < endMile)
				{
					Point3d p1 = new Point3d(curve.controlPoint[i].m_P1.X - ps.X, dimY.Y, 0);
					Point3d p2 = new Point3d(curve.controlPoint[i].m_P2.X - ps.X, dimY.Y, 0);
					Point3d p3 = new Point3d(curve.controlPoint[i].m_X.X - ps.X, dimY.Y, 0);
					double n = 1;
					double y = curve.GetCoordY(curve.controlPoint[i].m_0.X);
					// n becomes -1 when m_0 lies below the curve elevation at its own chainage,
					// flipping the tick directions.
					if (curve.controlPoint[i].m_0.Y < y)
						n = -1;
					Point3d d1 = new Point3d(p1.X, dimY.Y + n * block.style.BlockScale, 0);
					Point3d d2 = new Point3d(p2.X, dimY.Y + n * block.style.BlockScale, 0);
					// The tick at p3 points opposite to the end ticks at p1 and p2.
					Point3d d3 = new Point3d(p3.X, dimY.Y - n * block.style.BlockScale, 0);

					block.AddLine(p1, p2, CommonLayer.dimlayer);
					block.AddLine(p1, d1, CommonLayer.dimlayer);
					block.AddLine(p2, d2, CommonLayer.dimlayer);
					block.AddLine(p3, d3, CommonLayer.dimlayer);
					// The E label shows m_X elevation minus the curve elevation at m_0.X. The R
					// label shows m_R, and T is the distance from m_P1 to m_X.
					double hg = curve.controlPoint[i].m_X.Y - y;
					double T = CalveFen.Math2.distance(curve.controlPoint[i].m_P1, curve.controlPoint[i].m_X);
					double E = curve.controlPoint[i].m_R;
					block.AddText(p1 - Vector3d.YAxis * block.style.RealTextHeigth, String.Format("E={0:F3}", hg), block.style.RealTextHeigth, 0, CommonLayer.dimlayer, true);
					block.AddText(p2 - Vector3d.YAxis * block.style.RealTextHeigth, String.Format("R={0:F3}", E), block.style.RealTextHeigth, 0, CommonLayer.dimlayer, true);
					block.AddText(p3 - Vector3d.YAxis * block.style.RealTextHeigth, String.Format("T={0:F3}", T), block.style.RealTextHeigth, 0, CommonLayer.dimlayer, true);

					// Leaders span from 2 to 6 text heights below each mark; for example, text
					// height 3 gives a leader from 6 to 18 below.
					var yd1 = Vector3d.YAxis*block.style.RealTextHeigth*2;
					var yd2=Vector3d.YAxis * block.style.RealTextHeigth * 6;
					block.AddLine(p1-yd1,p1-yd2,CommonLayer.dimlayer);
					block.AddLine(p2-yd1,p2-yd2,CommonLayer.dimlayer);
					block.AddLine(p3-yd1,p3-yd2,CommonLayer.dimlayer);

					var xd1 = Vector3d.XAxis * block.style.RealTextHeigth*0.7;
					// xd2 is the leader's mid depth, so each rotated pair centers on its leader,
					// with chainage 0.7 text height to the right and elevation to the left.
					var xd2 = (yd1 + yd2) * 0.5;
					block.AddText(p1+xd1-xd2, CalveFen.ParseString.ParaseToMile(curve.controlPoint[i].m_P1.X), block.style.RealTextHeigth, -Math.PI / 2, CommonLayer.dimlayer, true);
					block.AddText(p1-xd1-xd2, String.Format("{0:F3}", curve.controlPoint[i].m_P1.Y), block.style.RealTextHeigth, -Math.PI / 2, CommonLayer.dimlayer, true);
					block.AddText(p2 + xd1 - xd2, CalveFen.ParseString.ParaseToMile(curve.controlPoint[i].m_P2.X), block.style.RealTextHeigth, -Math.PI / 2, CommonLayer.dimlayer, true);
					block.AddText(p2 - xd1 - xd2, String.Format("{0:F3}", curve.controlPoint[i].m_P2.Y), block.style.RealTextHeigth, -Math.PI / 2, CommonLayer.dimlayer, true);
					// The third pair shows m_0's chainage with the curve elevation y, not m_0.Y.
					block.AddText(p3 + xd1 - xd2, CalveFen.ParseString.ParaseToMile(curve.controlPoint[i].m_0.X), block.style.RealTextHeigth, -Math.PI / 2, CommonLayer.dimlayer, true);
					block.AddText(p3 - xd1 - xd2, String.Format("{0:F3}",y), block.style.RealTextHeigth, -Math.PI / 2, CommonLayer.dimlayer, true);

				}
			}

		}
	}
}

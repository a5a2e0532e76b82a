/*
 * Draws a bridge plan sketch into the block wrapper from a road design curve and the deck layout
 * offsets. When isDrawCenterBorderLine is set, Draw outputs the cloned center line plus offset
 * curves at the outermost deck positions and returns. Otherwise it trims every nonzero offset
 * curve at a cross line through the middle of the drawn length. It then labels the strips between
 * neighbouring offsets along a second cross line near the start, dimensions the trim points and
 * adds a labelled span center line. Deck offsets are divided by 1000 before use.
 */
using System;
using System.Collections.Generic;


namespace GARMERIO
{
	//桥梁平曲线示意图
	class RoutePQX : BaseBlock
	{
        //桥面布置数据
		public DeckData deck = new DeckData();
		//道路线设计线,不允许是闭合的线条
		public Autodesk.AutoCAD.DatabaseServices.Curve roadCurve = new Autodesk.AutoCAD.DatabaseServices.Line();
		//道路中线出图的长度
		public double roadCurveLen = 100.0;
		//伸出起点桩的长度
		public double firstTextLen = 20;
		//第一个文字的偏转角度
		public double fisrtTextRotate = 0.0;
		public Route.PlanCurve dataPmCurve =new Route.PlanCurve();
		//为真只绘出中线和左右两条边线
		public bool isDrawCenterBorderLine = true;
		public RoutePQX()
			: base()
		{

		}

		public override void Draw(DatabaseToAcad blockWrap)
		{
			//只绘出平纵线
			if (isDrawCenterBorderLine)
			{
				//(一)绘出中线
				var roadCenterLine = AcadAssist.CloneCurve(roadCurve);
				blockWrap.AddCurve(roadCenterLine, CommonLayer.cenlayer);
				//(二)绘出左右的两条线

				List<double> offsetlocation = deck.GetDeckPosition();
				// Only the first and last deck positions are drawn here, as the two border lines;
				// an empty position list throws on index 0.
				var offsetCurveleft = AcadAssist.GetOffsetCurveToRight(roadCurve, offsetlocation[0] / 1000);
				var offsetCurveRight = AcadAssist.GetOffsetCurveToRight(roadCurve, offsetlocation[offsetlocation.Count - 1] / 1000);
				var resultCurve = offsetCurveleft;
				var anotherlinecurve = offsetCurveRight;
				blockWrap.AddCurve(resultCurve, CommonLayer.gz3layer);
				blockWrap.AddCurve(anotherlinecurve, CommonLayer.gz3layer);
				return;
			}
            //开始绘图
			//（一）设置模块的目的，它要表达出难道下的桥墩桥台设计线号，以及偏移角度

			var roadCenterLine0 = AcadAssist.CloneCurve(roadCurve);
			blockWrap.AddCurve(roadCenterLine0, CommonLayer.cenlayer);
			//第一步计算道路两侧的设计线
			List<double> offsetlocation0 = deck.GetDeckPosition();
            //(1)道路中线
			Autodesk.AutoCAD.Geometry.Point3d midPoint = roadCurve.GetPointAtDist(0.5 * roadCurveLen);
			// The tangent turned 90 degrees about Z gives the normal, so the cross line is
			// perpendicular to the curve at the mid point.
			Autodesk.AutoCAD.Geometry.Vector3d midNormal = roadCurve.GetFirstDerivative(midPoint).RotateBy(Math.PI / 2.0, Autodesk.AutoCAD.Geometry.Vector3d.ZAxis).GetNormal();
			// Half length is total deck width plus 2000, scaled by 1/1000; for example,
			// DeckSumWidth 12000 gives 14 units each side, wide enough for every deck offset curve
			// to cross it.
			Autodesk.AutoCAD.DatabaseServices.Line clipLine = new Autodesk.AutoCAD.DatabaseServices.Line(midPoint + midNormal * (deck.DeckSumWidth() + 2000.0) / 1000.0,
				midPoint - midNormal * (deck.DeckSumWidth() + 2000.0) / 1000.0);
            //(2)开始指示直线
			double printangle = fisrtTextRotate;
			Autodesk.AutoCAD.Geometry.Point3d firstPoint = roadCurve.GetPointAtDist(firstTextLen);
			// Adding fisrtTextRotate to the 90 degree turn skews this second cross line, which
			// sets where the strip labels land.
			Autodesk.AutoCAD.Geometry.Vector3d firstNormal = roadCurve.GetFirstDerivative(firstPoint).RotateBy(Math.PI / 2.0 + printangle, Autodesk.AutoCAD.Geometry.Vector3d.ZAxis).GetNormal();
			Autodesk.AutoCAD.DatabaseServices.Line clipLine2 = new Autodesk.AutoCAD.DatabaseServices.Line(firstPoint + firstNormal * (deck.DeckSumWidth() + 2000.0) / 1000.0,
				firstPoint - firstNormal * (deck.DeckSumWidth() + 2000.0) / 1000.0);
			List<Autodesk.AutoCAD.Geometry.Point3d> p3dlist = new List<Autodesk.AutoCAD.Geometry.Point3d>();
			//（二）绘制三条直线
			for (int i = 0; i < offsetlocation0.Count; i++)
			{
				//绘出中线，偏移距离==0就是中线自己
				var tmpCurve0 = AcadAssist.GetOffsetCurveToRight(roadCurve, offsetlocation0[i] / 1000);
				// A zero offset is the center line, already drawn whole above; its dimension point
				// is appended after the loop instead.
				if (offsetlocation0[i] != 0)
				{
					Autodesk.AutoCAD.Geometry.Point3d p3 = AcadAssist.GetIntersectionPoint(tmpCurve0, clipLine);

					// The trimmed curve is drawn, and the cross point is kept in order for the
					// dimension chain.
					var tmpClipCurve = AcadAssist.TrimCurveGetFront(tmpCurve0, p3);
					blockWrap.AddCurve(tmpClipCurve, CommonLayer.gz3layer);
					p3dlist.Add(p3);
				}
				// The last position has no neighbour, so only the Count-1 strips between
				// consecutive offsets get labels, and deckName needs at least that many entries.
				if (i != offsetlocation0.Count - 1)
				{
					//绘出设计线名字
					double midlocation = (offsetlocation0[i] + offsetlocation0[i + 1]) / 2.0 / 1000.0;
					var midCurve = AcadAssist.GetOffsetCurveToRight(roadCurve, midlocation);
					Autodesk.AutoCAD.Geometry.Point3d p10 = AcadAssist.GetIntersectionPoint(midCurve, clipLine2);
					var dirmid = midCurve.GetFirstDerivative(p10);
					// Label rotation follows the midline tangent at the label point, measured on
					// the plane of the current offset curve.
					var radian = dirmid.AngleOnPlane(tmpCurve0.GetPlane());

					// Strips named with either of these two marker strings get no label.
					if (deck.deckName[i] != "空白内容" && deck.deckName[i] != "道路设计线")
					{
						blockWrap.AddText(p10, deck.deckName[i], blockWrap.style.RealTextHeigth, radian, CommonLayer.dimlayer, true);
					}


				}


			}
			//(三)
			p3dlist.Add(AcadAssist.GetIntersectionPoint(roadCenterLine0, clipLine));//最后加入一个中心桩
			// The center point comes last, after all nonzero offset points, and the whole list
			// becomes one aligned continuous dimension chain.
			blockWrap.AddDimContinueAlign(p3dlist, blockWrap.style.DimFirstLayer);
			// The span center line runs along the mid cross line, from DL on one side to DR on the
			// other, with the same 1/1000 scaling.
			Autodesk.AutoCAD.DatabaseServices.Line dkLine = new Autodesk.AutoCAD.DatabaseServices.Line(midPoint + midNormal * deck.DL / 1000.0,
					midPoint - midNormal * deck.DR / 1000.0);


			// Both ends grow by 10 block-scale units, and the label sits 4 units along the line
			// from the new start.
			dkLine = AcadAssist.ExtendLineBoth(dkLine, 10 * blockWrap.style.BlockScale);
			var tmpVector0 = dkLine.StartPoint.GetVectorTo(dkLine.EndPoint);
			var tmpVector1 = tmpVector0.GetNormal();


			blockWrap.AddCurve(dkLine, CommonLayer.cenlayer);
			blockWrap.AddTextDim(dkLine.StartPoint + tmpVector1 * 4 * blockWrap.style.BlockScale, "跨径中心线", 1);
		}
	}
}

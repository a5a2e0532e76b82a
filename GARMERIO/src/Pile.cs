/*
 * Draws a pile as an elevation or a plan into a DatabaseToAcad block. The elevation is built
 * downward from StartPoint: an optional embedded head, the upper shaft, two bulged break marks,
 * the lower shaft, the bottom edge and a centreline, plus an optional level mark and diameter
 * note. DrawLMArray draws a row of these through one shallow copy, spaced by a distance list, and
 * dimensions the row. Pile lengths in DrawLM and DrawDM are multiplied by drawScale, which
 * SetDrawMile sets to 0.001 or 1000.
 */
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using CalveFen;

namespace GARMERIO
{
    class Pile : ICloneable
    {
        internal double D = 800.0;
        internal double L = 30000.0;
        internal double PileDrawL = 10000.0;
        internal Point3d StartPoint;
        internal double DownLevel ;
        internal double InSideL = 150.0;
        internal bool IsInside = true;
        internal bool IsDrawLevel = false;
        internal string PileName = "灌注桩";
        double drawScale = 1.0;
        internal double rotateAngle=0.0;
        internal Point3d defPoint;
        internal void SetDrawMile(bool isMile)
        {
            drawScale = isMile ? 0.001 : 1000.0;
        }
        public object Clone()
        {
            // A shallow copy is enough here because every field is a value type or a string, so
            // editing the copy's StartPoint or D leaves the original unchanged.
            return this.MemberwiseClone();
        }

        internal static void DrawLM(DatabaseToAcad block, Point3d StartPoint, double DrawL, double D, double inL)
        {
            Pile pile = new Pile();
            pile.D = D;
            pile.PileDrawL = DrawL;
            pile.StartPoint = StartPoint;
            // Only the head flag follows inL: zero gives the embedded head and any other value
            // gives a flat top. InSideL keeps its default, so the head is 150 high.
            pile.IsInside = inL == 0 ? true : false;

            pile.DrawLM(block, false);
        }
        internal void DrawLM(DatabaseToAcad block, bool haveDimText)
        {
            // With the defaults (D 800, drawScale 1, InSideL 150) and StartPoint at the origin,
            // in_1 and in_2 are (-400,150) and (400,150), and in_3 and in_4 are (-400,0) and
            // (400,0).
            Point3d in_1 = new Point3d(StartPoint.X - D * drawScale * 0.5
                , StartPoint.Y + InSideL * drawScale, 0.0);
            Point3d in_2 = new Point3d(StartPoint.X + D * drawScale * 0.5
                , StartPoint.Y + InSideL * drawScale, 0.0);
            Point3d in_3 = new Point3d(StartPoint.X - D * drawScale * 0.5
                , StartPoint.Y + 0.0, 0.0);
            Point3d in_4 = new Point3d(StartPoint.X + D * drawScale * 0.5
                , StartPoint.Y + 0.0, 0.0);

            // The shaft is broken halfway down its drawn length. With PileDrawL 10000, p5 and p6
            // lie at y -5000, p7 and p8 a further D/2 lower at -5400, and p9 and p10 close the
            // bottom at -10000.
            Point3d p5 = new Point3d(in_3.X, in_3.Y - PileDrawL * drawScale * 0.5, 0.0);
            Point3d p6 = new Point3d(in_4.X, in_4.Y - PileDrawL * drawScale * 0.5, 0.0);
            Point3d mid5 = AcadAssist.Mid(p5, p6);
            Point3d p7 = new Point3d(p5.X, p5.Y - D * drawScale * 0.5, 0.0);
            Point3d p8 = new Point3d(p6.X, p6.Y - D * drawScale * 0.5, 0.0);
            Point3d mid7 = AcadAssist.Mid(p7, p8);

            Point3d p9 = new Point3d(in_3.X, in_3.Y - PileDrawL * drawScale, 0.0);
            Point3d p10 = new Point3d(in_4.X, in_4.Y - PileDrawL * drawScale, 0.0);

            if (IsInside)
            {
                block.AddLine(in_1, in_2, CommonLayer.gz2layer);
                block.AddLine(in_1, in_3, CommonLayer.gz2layer);
                block.AddLine(in_2, in_4, CommonLayer.gz2layer);
            }
            else
            {
                block.AddLine(in_3, in_4, CommonLayer.gz1layer);
            }
            block.AddLine(in_3, p5, CommonLayer.gz1layer
                ); block.AddLine(in_4, p6, CommonLayer.gz1layer
                );

            // Each vertex has bulge 0.5, so every segment is an arc. The path runs mid5, p5, mid5,
            // p6 and forms the break mark at the end of the upper shaft.
            Polyline cur1 = new Polyline(4);
            cur1.AddVertexAt(0, new Point2d(mid5.X, mid5.Y), 0.5, 0.0, 0.0);
            cur1.AddVertexAt(1, new Point2d(p5.X, p5.Y), 0.5, 0.0, 0.0);
            cur1.AddVertexAt(2, new Point2d(mid5.X, mid5.Y), 0.5, 0.0, 0.0);
            cur1.AddVertexAt(3, new Point2d(p6.X, p6.Y), 0.5, 0.0, 0.0);
            // The second mark is the first one moved down D/2 to the p7-p8 level and turned half a
            // turn about mid7, so its arcs face the opposite way.
            Polyline cur2 = (Polyline)cur1.Clone();
            cur2.TransformBy(Matrix3d.Displacement(new Vector3d(0.0, -D * drawScale * 0.5, 0.0)));
            cur2.TransformBy(Matrix3d.Rotation(Math.PI
                , Vector3d.ZAxis, mid7));
            block.AddPolyline(cur1, CommonLayer.gz3layer
                ); block.AddPolyline(cur2, CommonLayer.gz3layer
                );

            block.AddLine(p7, p9, CommonLayer.gz1layer
                ); block.AddLine(p8, p10, CommonLayer.gz1layer
                ); block.AddLine(p9, p10, CommonLayer.gz1layer
                );

            // InSideL is multiplied by drawScale here, like the head outline, so with a
            // non-unit scale the centreline top follows the head.
            Point3d p11 = new Point3d(StartPoint.X, StartPoint.Y + InSideL * drawScale + 0.5 * drawScale + block.style.BlockScale, 0.0);
            Point3d p12 = new Point3d(StartPoint.X, StartPoint.Y - PileDrawL * drawScale - block.style.BlockScale, 0.0);
            block.AddLine(p11, p12, CommonLayer.cenlayer
                );
            if (IsDrawLevel)
            {
                // The level mark sits to the right of the bottom edge. With the defaults and a
                // BlockScale of 1, its x is 400 + 800 + 1.5 = 1201.5 from StartPoint.
                block.AddLevel(new Point3d(p10.X + D * drawScale + 1.5 * drawScale * block.style.BlockScale, p10.Y, 0.0), DownLevel);
            }
            if (haveDimText)
            {
                // CommonLayer.dimlayer is shared static state. It is switched to the text layer so
                // that the note and arrow are placed there, then restored so that later dimensions
                // keep their layer.
                string oldLayer = CommonLayer.dimlayer;
                CommonLayer.dimlayer = CommonLayer.txtlayer;
                // %%c is AutoCAD's diameter-symbol code, so with D 800 the note shows the diameter
                // sign, 800 and then PileName.
                string text = string.Format("%%c{0}{1}", D, PileName);
               
                // PileDrawL and D in the note position are scaled as in the outline.
                Point3d p13 = new Point3d(StartPoint.X, StartPoint.Y - PileDrawL * drawScale + block.style.DimSecondLayer, 0.0);
               
                block.AddTextDimAngle(p13, text, 0.0,
                    (D * drawScale * 0.5) + block.style.DimFirstLayer, 0.0);
                
                block.AddArrow(p13, Vector3d.XAxis);
                CommonLayer.dimlayer = oldLayer;
            }
        }
        internal void DrawLMArray(DatabaseToAcad block
            , Point3d StartPoint, List<double> distToBorder
            , double cursionH,bool dimPileDist )
        {
            // The list holds the gap to the first pile, the gaps between piles and the gap after
            // the last pile, so two entries are needed to draw even one pile.
            if (distToBorder.Count == 0 || distToBorder.Count == 1)
            { return; }

            Pile pile = (Pile)this.MemberwiseClone();
            pile.StartPoint = StartPoint;
            // The last entry never places a pile. For example, [500, 2000, 2000, 500] from x 0
            // places piles at x 500, 2500 and 4500.
            for (int i = 0; i < distToBorder.Count - 1; i++)
            {
                pile.StartPoint = new Point3d(
                    pile.StartPoint.X + distToBorder[i], pile.StartPoint.Y, 0);
                pile.DrawLM(block, false);
            }

            if (dimPileDist)
            {
                Point3d p1 = new Point3d(StartPoint.X, StartPoint.Y - cursionH - block.style.DimOffset, 0);
                // The first row dimensions each gap, and the second row dimensions their sum,
                // which is 5000 in the example.
                block.AddDimContinueHori(p1, -block.style.DimFirstLayer, distToBorder);
                block.AddDimContinueHori(p1, -block.style.DimSecondLayer, new double[] { Math2.sum(distToBorder) });
            }

            List<double> Dists = new List<double>(distToBorder);
            // Removing the first and last entries leaves only the pile-to-pile spacings, [2000,
            // 2000] in the example. With two entries, the list becomes empty.
            Dists.RemoveAt(0);
            Dists.RemoveAt(Dists.Count - 1);
            block.AddDimPileText(pile.D, pile.PileName, new Point3d(StartPoint.X + distToBorder[0],
                StartPoint.Y, 0), Dists, pile.PileDrawL);

            if (distToBorder.Count > 0)
            {

                Point3d p1 = new Point3d(StartPoint.X + distToBorder[0], StartPoint.Y, 0);
                block.AddDimRotatedVerti(p1, new Point3d(p1.X, p1.Y + pile.InSideL, 0),
                    block.style.DimFirstLayer, Math.PI * 0.25, null);
            }
        }
        internal void DrawDM(DatabaseToAcad block)
        {

            block.AddCircle(new Point3d(defPoint.X, defPoint.Y, 0), D * drawScale * 0.5,
                CommonLayer.gz1layer);
            // Each cross arm reaches 0.3 D past the circle. With D 800 and a scale of 1, the
            // radius is 400 and each arm ends 640 from the centre.
            double centreCrossExtend = D * drawScale * 0.3;
            Line Line1 = new Line(new Point3d(defPoint.X,defPoint.Y-D*drawScale*0.5-centreCrossExtend,0)
                ,new Point3d(defPoint.X,defPoint.Y+D*drawScale*0.5+centreCrossExtend,0));
            Line Line2 = new Line(new Point3d(defPoint.X-D*drawScale*0.5-centreCrossExtend,defPoint.Y,0)
                ,new Point3d(defPoint.X+D*drawScale*0.5+centreCrossExtend,defPoint.Y,0));
            // Only the cross is rotated, because the circle looks the same at any angle.
            Line1.TransformBy(Matrix3d.Rotation(rotateAngle, Vector3d.ZAxis, defPoint));
            Line2.TransformBy(Matrix3d.Rotation(rotateAngle, Vector3d.ZAxis, defPoint));
            block.AddCurve(Line1,CommonLayer.cenlayer);
            block.AddCurve(Line2,CommonLayer.cenlayer);
        }
        internal static void DrawDM(DatabaseToAcad block,Point3d defPoint,double PileD,double rotateAngle,string layer,double drawScale)
        {
            double centreCrossExtend = PileD * drawScale * 0.3;
            Circle circle = new Circle(new Point3d(defPoint.X,defPoint.Y, 0), Vector3d.ZAxis, PileD * drawScale * 0.5);
            circle.Layer = layer;
            Line Line1 = new Line(new Point3d(defPoint.X, defPoint.Y - PileD * drawScale * 0.5 - centreCrossExtend, 0)
                , new Point3d(defPoint.X, defPoint.Y + PileD * drawScale * 0.5 + centreCrossExtend, 0));
            Line Line2 = new Line(new Point3d(defPoint.X - PileD * drawScale * 0.5 - centreCrossExtend, defPoint.Y, 0)
                , new Point3d(defPoint.X + PileD * drawScale * 0.5 + centreCrossExtend, defPoint.Y, 0));
            Line1.TransformBy(Matrix3d.Rotation(rotateAngle, Vector3d.ZAxis, circle.Center));
            Line2.TransformBy(Matrix3d.Rotation(rotateAngle, Vector3d.ZAxis, circle.Center));
            block.AddCurve(circle, CommonLayer.gz1layer);
            block.AddCurve(Line1, CommonLayer.cenlayer);
            block.AddCurve(Line2, CommonLayer.cenlayer);
        }
    }
}

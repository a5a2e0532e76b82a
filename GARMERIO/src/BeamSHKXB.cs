/*
 * Models a trough beam cross-section for AutoCAD. It sizes the section from a span length or a
 * height, reports concrete volume and derived widths through the BeamBase overrides, and draws the
 * outline. Two setters clear isRect and keep a middle wall W2, giving two arched openings; the
 * other two set isRect and zero W2 for one chamfered rectangular opening. Every other member reads
 * the shared dimension fields as the last setter or direct write left them. The beam's type (Left,
 * Mid or Right) decides whether the cantilever LT is counted and drawn, and DrawDM refills the
 * three point lists on each call.
 */
using System;
using System.Collections.Generic;
using CalveFen;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
namespace GARMERIO
{
    class BeamSHKXB:BeamBase
    {
        /// <summary>
        /// Section dimensions read by the volume and drawing code: H1 and H2 are the solid depths
        /// above and below the openings, W1 each side wall, and W2 the wall between two arched
        /// openings, where zero means a single opening.
        /// </summary>
        internal double L = 10000;
        internal double W = 990;
        internal double H = 520;
        internal double H1 = 80;
        internal double H2 = 80;
        internal double W1 = 100;
        internal double W2 = 70;
        internal double ZZW = 750;
        /// <summary>
        /// Rises (JFH) and inward offsets (JFS) of the three-step upper outline built in DrawDM,
        /// taken from the top edge downward as JFH1, JFH2, JFH3.
        /// </summary>
        internal double JFH1 = 20;
        internal double JFH2 = 70;
        internal double JFH3 = 90;
        internal double JFS1 = 60;
        internal double JFS2 = 30;
        internal double JFS3 = 60;
        /// <summary>
        /// Outline, left-cantilever and right-cantilever vertices, rebuilt by every DrawDM call.
        /// </summary>
        internal List<Point3d> dmPoints = new List<Point3d>();
        internal List<Point3d> xblPoints = new List<Point3d>();
        internal List<Point3d> xbrPoints = new List<Point3d>();
        /// <summary>
        /// LT is the cantilever width added to edge beams, HT1 the drop at its outer end and HT2
        /// the depth below the top where its underside meets the body.
        /// </summary>
        internal double LT = 400;
        internal double HT1 = 200;
        internal double HT2 = 300;
        /// <summary>
        /// Selects the rectangular-opening branch in GetConcreteAmout and DrawDM; each of the four
        /// setters assigns it.
        /// </summary>
        bool isRect = false;
        /// <summary>
        /// Resets the non-rectangular profile to fixed widths and steps, then picks H, H1 and H2
        /// from the span; bounds are inclusive, so 10000 takes the first branch and 12000 gives
        /// H=620, H1=180, H2=80.
        /// </summary>
        internal void SetShangHaiKXBLenth(double LL)
        {
            JFH1 = 20d;
            JFH2 = 70d;
            JFH3 = 90d;
            JFS1 = 60d;
            JFS2 = 30d;
            JFS3 = 30d;
            isRect = false;
            W = 1000;
            ZZW = 750;
            W1 = 100;
            W2 = 70;
            L = LL;
            if (L <= 10000)
            {
                H1 = 80;
                H2 = 80;
                H = 520;
            }
            else if (L <= 13000)
            {
                H1 = 180;
                H2 = 80;
                H = 620;
            }
            else if (L <= 16000)
            {
                H1 = 80;
                H2 = 90;
                H = 620;
            }
            else if (L <= 18000)
            {
                H1 = 80;
                H2 = 90;
                H = 620;
            }
            else if (L <= 20000)
            {
                H1 = 120;
                H2 = 130;
                H = 900;
            }
            else if (L <= 22000)
            {
                H1 = 120;
                H2 = 130;
                H = 900;
            }
            else
            {
                H1 = 120;
                H2 = 130;
                H = 900;
            }
        }
        /// <summary>
        /// Same reset as the length setter, but H is given and only H1 and H2 are chosen; for
        /// example HH=600 gives H1=180, H2=80, and any height above 800 ends with H1=120, H2=130.
        /// </summary>
        internal void SetShangHaiKXB_H(double HH)
        {
            JFH1 = 20d;
            JFH2 = 70d;
            JFH3 = 90d;
            JFS1 = 60d;
            JFS2 = 30d;
            JFS3 = 30d;
            isRect = false;
            W = 1000;
            ZZW = 750;
            W1 = 100;
            W2 = 70;
            H = HH;
            if (H <= 520)
            {
                H1 = 80;
                H2 = 80;
            }
            else if (H <= 620)
            {
                H1 = 180;
                H2 = 80;
            }
            else if (H <= 800)
            {
                H1 = 80;
                H2 = 90;
            }
            else if (L <= 900)
            {
                H1 = 120;
                H2 = 130;
            }
            else
            {
                H1 = 120;
                H2 = 130;
            }
        }
        /// <summary>
        /// Switches to the rectangular profile with one opening (W2 zero) and picks H from the
        /// span, e.g. 15000 gives H=800.
        /// </summary>
        internal void SetJiaoTongKXBLenth(double LL)
        {
            isRect = true;
            L = LL;
            W = 1250;
            W2 = 0;
            ZZW = 750;
            if (L <= 10000)
            {
                H1 = 120;
                H2 = 120;
                H = 600;
                W1 = 240;
            }
            else if (L <= 13000)
            {
                H1 = 120;
                H2 = 120;
                H = 700;
                W1 = 320;
            }
            else if (L <= 16000)
            {
                H1 = 120;
                H2 = 120;
                H = 800;
                W1 = 240;
            }
            else if (L <= 20000)
            {
                H1 = 120;
                H2 = 120;
                H = 950;
                W1 = 320;
            }
            else
            {
                H1 = 120;
                H2 = 120;
                H = 950;
                W1 = 320;
            }
            JFH1 = 50;
            JFH3 = 80;
            // Keeps JFH1+JFH2+JFH3 equal to H-120, so the stepped outline in DrawDM starts 120
            // above the base; with H=800, JFH2 is 550.
            JFH2 = H - JFH1 - JFH3 - 120;
            JFS1 = 80;
            JFS2 = 50;
            JFS3 = 100;
            W1 = 220;
        }
        /// <summary>
        /// Rectangular profile sized from a given height; JFH2 again follows H, so HH=700 gives
        /// 700-50-80-120 = 450.
        /// </summary>
        internal void SetJiaoTongKXB_H(double HH)
        {
            isRect = true;
            W = 1250;
            W2 = 0;
            ZZW = 750;
            H = HH;
            if (HH <= 600)
            {
                H1 = 120;
                H2 = 120;
                W1 = 240;
            }
            else if (L <= 700)
            {
                H1 = 120;
                H2 = 120;
                W1 = 320;
            }
            else if (L <= 800)
            {
                H1 = 120;
                H2 = 120;
                W1 = 240;
            }
            else if (L <= 950)
            {
                H1 = 120;
                H2 = 120;
                W1 = 320;
            }
            else
            {
                H1 = 120;
                H2 = 120;
                W1 = 320;
            }
            JFH1 = 50;
            JFH3 = 80;
            JFH2 = H - JFH1 - JFH3 - 120;
            JFS1 = 80;
            JFS2 = 50;
            JFS3 = 100;
            W1 = 220;
        }

        /// <summary>
        /// Inverse of the TopWidth getter: for edge beams LT is removed so the getter returns the
        /// same value, e.g. 1400 with LT=400 stores W=1000.
        /// </summary>
        internal override void SetTopWidth(double value)
        {
            if (type == BeamLocate.Mid)
            {
                W = value;
                return;
            }
            double w = value - LT;
            W = w;
        }

        /// <summary>
        /// Returns the volume as cross-section area times L divided by 10^9; the rectangular
        /// profile at spans of exactly 16000 or 20000 returns fixed figures instead, larger for
        /// edge beams.
        /// </summary>
        internal override double GetConcreteAmout()
        {
            
            //如果是矩形截面时直接返回 太吧第6册 2m径流槽表44
            if (isRect && L == 16000)
            {
                if (type != BeamLocate.Mid)
                {
                    return 11.91;
                }
                else
                {
                    return 10.06;
                }
            }
            else if (isRect && L == 20000)
            {
                if (type != BeamLocate.Mid)
                {
                    return 16.52;
                }
                else
                {
                    return 14.07;
                }
            }
            else//否则按矩形面积减去洞口面积计算
            {
                //上部矩形部分面积
                double rectArea = type == BeamLocate.Mid ? W * H : W * H + (HT1 + HT2) * LT * 0.5;
                // For edge beams the cantilever adds a trapezoid of width LT; with the defaults
                // (200+300)*400/2 = 100000.
                double topChamfer, bottomChamfer, chamferH, holeArea;
                //矩形径流槽 扣除滑板细腰预埋件三部分
                if (isRect)
                {
                    topChamfer = 150;
                    bottomChamfer = 120;
                    chamferH = 80;
                    // The four corner cuts are right triangles, so the two top ones together equal
                    // topChamfer*chamferH and the two bottom ones bottomChamfer*chamferH; e.g.
                    // W=1250, W1=220, H=700, H1=H2=120 gives a hole of 372600-12000-9600 = 351000,
                    // and a Mid beam over 12000 yields (875000-351000)*12000/10^9 = 6.288.
                    holeArea = (W - W1 * 2) * (H - H1 - H2) - topChamfer * chamferH - bottomChamfer * chamferH;
                    return (rectArea - holeArea) * L / 1000000000;
                }
                //拱形穿越渠 扣除两个半圆
                else 
                {
                    //两洞口距离
                    double dkjl = W - W1 * 2 - W2 - (type != BeamLocate.Mid ? 0 : 5);
                    //一个洞口半径      
                    double dkbj = (dkjl) * 0.5;
                    //下部距离
                    double dh = H - H1 - H2 - dkbj;
                    //半圆面积加上矩形洞口面积 等于缺的面积
                    double qde = Math.PI * dkbj * dkbj * 0.5 + dh * dkbj * 2;
                    // Example for a Mid beam with W=1000, W1=100, W2=70, H=900, H1=120, H2=130,
                    // L=20000: widths 725, 362.5, dh=287.5, removed area about 414850, volume
                    // about 9.70.
                    return (rectArea - qde) * L / 1000000000;
                }
            }
            
        }
        internal override double TopWidth
        {
            get
            {               
                // Edge beams report the body width plus the cantilever, so SetTopWidth can restore
                // W from this value.
                return W + (type == BeamLocate.Mid ? 0 : LT);
            }
        }
        /// <summary>
        /// Only a Left beam exposes and accepts its cantilever on this side; others read 0 and
        /// ignore writes, and XuanBiRight mirrors this for Right.
        /// </summary>
        internal override double XuanBiLeft
        {
            get
            {
                if (type == BeamLocate.Left)
                {
                    return LT;
                }
                return 0;
            }
            set
            {
                if (type == BeamLocate.Left)
                {
                    LT = value;
                }
            }
        }
        internal override double XuanBiRight
        {
            get
            {
                if (type == BeamLocate.Right)
                {
                    return LT;
                }
                return 0;
            }
            set
            {
                if (type == BeamLocate.Right)
                {
                    LT = value;
                }
            }
        }
        internal override double BeamH
        {
            get
            {
                return H;
            }
            set
            {
                H = value;
            }
        }
        internal override double BeamZX
        {
            get
            {
                return ZZW;
            }
        }
        internal override double BeamSideXBW
        {
            get
            {               
                // Adds LT and half the body width whatever the beam type.
                return LT + W * 0.5;
            }
        }
        /// <summary>
        /// Draws the section about DeckPoint: the stepped outer outline, the cantilever block for
        /// an edge beam, then the opening outline.
        /// </summary>
        internal override void DrawDM(DatabaseToAcad block)
        {
            //与地面接触部分宽度
            double dw = W - 10;
            // Indices 0 to 9 are assigned below, so the list must hold at least ten entries after
            // this call.
            CalveFen.Array2.SetArray(dmPoints, 16);
            //根据是左中还是右设置地面左面点
            dmPoints[0] = new Point3d(DeckPoint.X - W / 2, DeckPoint.Y, 0);
            //左边有悬臂
            if (type == BeamLocate.Left)
            {
                dmPoints[0] = new Point3d(DeckPoint.X - dw / 2, DeckPoint.Y, 0);
            }
            if (type == BeamLocate.Right)
            {
                dmPoints[0] = new Point3d(DeckPoint.X - dw / 2, DeckPoint.Y, 0);
            }
            //右边坐标
            dmPoints[1] = new Point3d(dmPoints[0].X + dw, dmPoints[0].Y, 0);
            //左边倒坡起点
            dmPoints[2] = new Point3d(dmPoints[0].X, dmPoints[0].Y + H - JFH3 - JFH2 - JFH1, 0);
            //右边倒坡起点
            dmPoints[3] = new Point3d(dmPoints[1].X, dmPoints[1].Y + H - JFH3 - JFH2 - JFH1, 0);
            // Each step moves up and inward from the outer face, by 60, 30 and 30 for the
            // non-rectangular profile.
            dmPoints[4] = new Point3d(dmPoints[2].X + JFS1, dmPoints[2].Y + JFH3, 0);
            dmPoints[5] = new Point3d(dmPoints[3].X - JFS1, dmPoints[2].Y + JFH3, 0);
            dmPoints[6] = new Point3d(dmPoints[2].X + JFS2, dmPoints[2].Y + JFH3 + JFH2, 0);
            dmPoints[7] = new Point3d(dmPoints[3].X - JFS2, dmPoints[2].Y + JFH3 + JFH2, 0);
            dmPoints[8] = new Point3d(dmPoints[2].X + JFS3, dmPoints[2].Y + JFH3 + JFH2 + JFH1, 0);
            dmPoints[9] = new Point3d(dmPoints[3].X - JFS3, dmPoints[2].Y + JFH3 + JFH2 + JFH1, 0);
            //外形左边在地面上
            if (type != BeamLocate.Left)
            {
                block.AddLine(dmPoints[0], dmPoints[2], CommonLayer.gz1layer);
                block.AddLine(dmPoints[2], dmPoints[4], CommonLayer.gz1layer);
                block.AddLine(dmPoints[4], dmPoints[6], CommonLayer.gz1layer);
                block.AddLine(dmPoints[6], dmPoints[8], CommonLayer.gz1layer);
            }
            //外形右边在地面上
            if (type != BeamLocate.Right)
            {
                block.AddLine(dmPoints[1], dmPoints[3], CommonLayer.gz1layer);
                block.AddLine(dmPoints[3], dmPoints[5], CommonLayer.gz1layer);
                block.AddLine(dmPoints[5], dmPoints[7], CommonLayer.gz1layer);
                block.AddLine(dmPoints[7], dmPoints[9], CommonLayer.gz1layer);
            }
            //底边
            block.AddLine(dmPoints[0], dmPoints[1], CommonLayer.gz1layer);
            //顶边落地部分
            block.AddLine(dmPoints[8], dmPoints[9], CommonLayer.gz1layer);
            //三角块左边点
            CalveFen.Array2.SetArray(xblPoints, 4);
            //三角块右边点
            CalveFen.Array2.SetArray(xbrPoints, 4);
            xblPoints[0] = dmPoints[8];
            // The block's top runs outward from the top step by JFS3+LT; its outer end then drops
            // HT1 and its underside slopes back to the body face at H-HT2 above the base, 220 with
            // the defaults.
            xblPoints[1] = new Point3d(xblPoints[0].X - JFS3 - LT, xblPoints[0].Y, 0);
            xblPoints[2] = new Point3d(xblPoints[1].X, xblPoints[1].Y - HT1, 0);
            //三角块和墩坡的交点
            xblPoints[3] = new Point3d(dmPoints[0].X, dmPoints[0].Y + H - HT2, 0);
            xbrPoints[0] = dmPoints[9];
            xbrPoints[1] = new Point3d(xbrPoints[0].X + JFS3 + LT, dmPoints[9].Y, 0);
            xbrPoints[2] = new Point3d(xbrPoints[1].X, xbrPoints[1].Y - HT1, 0);
            xbrPoints[3] = new Point3d(dmPoints[1].X, dmPoints[1].Y + H - HT2, 0);
            //左边悬臂部分要画三角块
            if (type == BeamLocate.Left)
            {
                block.AddLine(xblPoints[0], dmPoints[8], CommonLayer.gz1layer);
                block.AddLine(xblPoints[0], xblPoints[1], CommonLayer.gz1layer);
                block.AddLine(xblPoints[1], xblPoints[2], CommonLayer.gz1layer);
                block.AddLine(xblPoints[2], xblPoints[3], CommonLayer.gz1layer);
                block.AddLine(xblPoints[3], dmPoints[0], CommonLayer.gz1layer);
            }
            if (type == BeamLocate.Right)
            {
                block.AddLine(xbrPoints[0], dmPoints[9], CommonLayer.gz1layer);
                block.AddLine(xbrPoints[0], xbrPoints[1], CommonLayer.gz1layer);
                block.AddLine(xbrPoints[1], xbrPoints[2], CommonLayer.gz1layer);
                block.AddLine(xbrPoints[2], xbrPoints[3], CommonLayer.gz1layer);
                block.AddLine(xbrPoints[3], dmPoints[1], CommonLayer.gz1layer);
            }
            double topChamfer, bottomChamfer, chamferH, innerH, innerW;
            List<Point3d> holePoints;
            Point3d holeCenter;
            //如果是矩形径流槽
            if (isRect)
            {
                topChamfer = 150;
                bottomChamfer = 120;
                chamferH = 80;
                //内空高度
                innerH = H - H1 - H2;
                //内空宽度
                innerW = dw - W1 * 2;
                holePoints = new List<Point3d>();
                // Nine points because the last repeats the first to close the outline.
                CalveFen.Array2.Resize(ref holePoints, 9);
                holeCenter = new Point3d(DeckPoint.X, DeckPoint.Y + H * 0.5, 0);
                // Going clockwise from top left, top corners are cut 150 across and 80 down,
                // bottom corners 120 across and 80 up.
                holePoints[0] = new Point3d(holeCenter.X - (innerW) * 0.5 + topChamfer, holeCenter.Y + (innerH) * 0.5, 0);
                holePoints[1] = new Point3d(holeCenter.X + (innerW) * 0.5 - topChamfer, holeCenter.Y + (innerH) * 0.5, 0);
                holePoints[2] = new Point3d(holeCenter.X + (innerW) * 0.5, holeCenter.Y + (innerH) * 0.5 - chamferH, 0);
                holePoints[3] = new Point3d(holeCenter.X + (innerW) * 0.5, holeCenter.Y - (innerH) * 0.5 + chamferH, 0);
                holePoints[4] = new Point3d(holeCenter.X + (innerW) * 0.5 - bottomChamfer, holeCenter.Y - (innerH) * 0.5, 0);
                holePoints[5] = new Point3d(holeCenter.X - (innerW) * 0.5 + bottomChamfer, holeCenter.Y - (innerH) * 0.5, 0);
                holePoints[6] = new Point3d(holeCenter.X - (innerW) * 0.5, holeCenter.Y - (innerH) * 0.5 + chamferH, 0);
                holePoints[7] = new Point3d(holeCenter.X - (innerW) * 0.5, holeCenter.Y + (innerH) * 0.5 - chamferH, 0);
                holePoints[8] = new Point3d(holeCenter.X - (innerW) * 0.5 + topChamfer, holeCenter.Y + (innerH) * 0.5, 0);
                block.AddPolyline(holePoints, CommonLayer.gz1layer);
            }
            //如果是拱渠
            else
            {
                double archW, topArcY, bottomArcY;
                Point3d topBase;
                Arc topArc;
                Point3d bottomBase;
                Arc bottomArc;
                double holeW, topY, bottomY;
                Point3d leftTopBase;
                Arc leftTopArc;
                Point3d leftBottomBase;
                Arc leftBottomArc;
                Point3d rightTopCenter;
                Arc rightTopArc;
                Point3d rightBottomCenter;
                Arc rightBottomArc;
                //1个墩上有二个半圆
                if (W2 == 0)
                {
                    archW = dw - W1 * 2;
                    // Arc centres sit one radius inside the solids, so the top arc peaks at H-H1
                    // and the bottom arc bottoms at H2.
                    topArcY = H - H1 - archW * 0.5;
                    bottomArcY = H2 + archW * 0.5;
                    topBase = dmPoints[0];
                    // Arc angles run counterclockwise, so the top arc starts at its right end and
                    // the bottom arc (pi to 2pi) starts at its left end; the two lines below join
                    // matching ends into vertical sides.
                    topArc = new Arc(new Point3d(topBase.X + dw * 0.5, DeckPoint.Y + topArcY, 0), archW * 0.5, 0, Math.PI);
                    bottomBase = dmPoints[0];
                    bottomArc = new Arc(new Point3d(bottomBase.X + dw * 0.5, DeckPoint.Y + bottomArcY, 0), archW * 0.5, Math.PI, 2 * Math.PI);
                    block.AddCurve(topArc, CommonLayer.gz1layer);
                    block.AddCurve(bottomArc, CommonLayer.gz1layer);
                    block.AddLine(topArc.StartPoint, bottomArc.EndPoint, CommonLayer.gz1layer);
                    block.AddLine(topArc.EndPoint, bottomArc.StartPoint, CommonLayer.gz1layer);
                }
                //二个墩三个圆
                else
                {
                    // Each opening takes half the width left after both side walls, the middle
                    // wall and the Mid-only 5; for a Mid beam with dw=990, W1=100, W2=70 that is
                    // 357.5, radius 178.75.
                    holeW = (dw - W1 * 2 - W2 - (type != BeamLocate.Mid ? 0 : 5)) * 0.5;
                    topY = H - H1 - holeW * 0.5;
                    bottomY = H2 + holeW * 0.5;
                    leftTopBase = dmPoints[0];
                    // Left arcs are centred half an opening in from the left wall, right arcs half
                    // an opening in from the right wall, so the middle wall between them is W2
                    // plus any Mid reduction.
                    leftTopArc = new Arc(new Point3d(leftTopBase.X + W1 + holeW * 0.5, DeckPoint.Y + topY, 0), holeW * 0.5, 0, Math.PI);
                    leftBottomBase = dmPoints[0];
                    leftBottomArc = new Arc(new Point3d(leftBottomBase.X + W1 + holeW * 0.5, DeckPoint.Y + bottomY, 0), holeW * 0.5, Math.PI, 2 * Math.PI);
                    rightTopCenter = new Point3d(dmPoints[0].X + dw - W1 - holeW * 0.5, DeckPoint.Y + topY, 0);
                    rightTopArc = new Arc(rightTopCenter, holeW * 0.5, 0, Math.PI);
                    rightBottomCenter = new Point3d(dmPoints[0].X + dw - W1 - holeW * 0.5, DeckPoint.Y + bottomY, 0);
                    rightBottomArc = new Arc(rightBottomCenter, holeW * 0.5, Math.PI, 2 * Math.PI);
                    block.AddCurve(leftTopArc, CommonLayer.gz1layer);
                    block.AddCurve(leftBottomArc, CommonLayer.gz1layer);
                    block.AddCurve(rightTopArc, CommonLayer.gz1layer);
                    block.AddCurve(rightBottomArc, CommonLayer.gz1layer);
                    // Start and end points are paired as in the single-opening case to form each
                    // opening's vertical sides.
                    block.AddLine(leftTopArc.StartPoint, leftBottomArc.EndPoint, CommonLayer.gz1layer);
                    block.AddLine(leftTopArc.EndPoint, leftBottomArc.StartPoint, CommonLayer.gz1layer);
                    block.AddLine(rightTopArc.StartPoint, rightBottomArc.EndPoint, CommonLayer.gz1layer);
                    block.AddLine(rightTopArc.EndPoint, rightBottomArc.StartPoint, CommonLayer.gz1layer);
                }
            }





        }
    }
}

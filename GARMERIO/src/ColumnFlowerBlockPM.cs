/*
 * Draws a column plan section into a DatabaseToAcad block: a rectangle with rounded corners and a
 * notch cut into its top and bottom edges. When IsDrawGeneral is false it also adds centre lines,
 * overall dimensions and a label, and, for the upper section, four squares with their own chain
 * dimensions. Draw picks the section from isUpside and passes it to DrawPM. DrawPM first computes
 * 21 points around the origin, then adds arcs and lines to the block on fixed layers. When
 * isOneColumn is false, extra corner arcs are drawn inside the outline.
 */
using System;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.DatabaseServices;

namespace GARMERIO
{
    class ColumnFlowerBlockPM : BaseBlock
    {
        #region 变量
        internal bool isKuodaLineX2 = false;

        internal double dzX =2000;
        internal double dzY = 1500;
        internal double dzR = 150;

        internal bool isOneColumn = true;
        internal bool isOneColumnHaveCut = true;
        internal double cutX2 = 450;
        internal double cutY = 150;

        internal bool isHaveTopXL = false;
        internal double dzH2 = 500;//顶部组合段方墎长
        internal double dzRX2 = 6000;//顶部组合段中墩圆弧半径

        internal double ColumnWX = 1500;//单面肋片间距
        internal double ColumnWI = 2200;//单面肋片厚度
        internal double ColumnWTopX = 1500;//顶部组合段单面肋片间距
        internal double ColumnWTopI = 2500;//顶部组合段单面肋片厚度

        internal double dzRXW = 6000;//边墩圆弧半径
        internal double dzRXI = 8000;//中墩圆弧半径

        internal double xlH1 = 400;
        internal double xlH2 = 1300;
        internal double xlH3 = 1500;
        internal double xlW = 1300;

        internal double zzX = 800;
        internal double zzY = 500;
        internal double zzD = 600 ;
        internal double zzH = 150;
        
        internal double subH1 = 1600;
        internal double subH2 = 1200;
        internal double drawScale = 1;


        internal bool IsDrawGeneral = false;  //是否画总图

        internal bool isUpside = true;  //是否为上侧的视图（侧面图专用）
        internal double OffsetToRoad = 0;

        #endregion 变量

        /// <summary>
        /// Inner notch width used for the lower section; with defaults it is 450 - 2 × 150 = 150.
        /// </summary>
        internal double cutX1
        {
            get { return cutX2-cutY*2; }
        }

        /// <summary>
        /// Inverse of isOneColumn; setting it writes the opposite value there.
        /// </summary>
        internal bool isTwoColumn
        {
            get { return !isOneColumn; }
            set { isOneColumn = !value; }
        }

        /// <summary>
        /// With defaults this is 2200 + 2 × 1500 = 5200; after the two-column constructor it is
        /// 2200 + 2 × 1200 = 4600.
        /// </summary>
        internal double ColumnWO
        {
            get { return ColumnWI+ColumnWX*2; }         
        }

        internal double ColumnWTopO
        {
            get { return ColumnWTopI + ColumnWTopX * 2; }
        }

        public ColumnFlowerBlockPM() { }
        /// <summary>
        /// Passing false leaves all defaults, the same as the parameterless constructor.
        /// </summary>
        public ColumnFlowerBlockPM(bool setAsTowColumn)
        {
            if (setAsTowColumn)
            {
                this.isTwoColumn = true;
                this.isHaveTopXL = true;
                this.ColumnWI = 2200;
                this.ColumnWX = 1200;
                this.ColumnWTopI = 2500;
                this.ColumnWTopX = 1500;
                this.dzH2 = 200;
                this.dzRX2 = 15000;
                zzX = 2300;
            }
        }
  
        #region 图线绘制
        /// <summary>
        /// isUpside decides whether DrawPM treats the section as the top one. The top path picks
        /// cutX2 over cutX1 and adds the squares, inner dimensions and label.
        /// </summary>
        public  override void Draw(DatabaseToAcad block)
        {
            if (isUpside)   DrawPM(block, true);  //塔侧面图，盖梁内侧    
            else DrawPM(block, false);
        }

        internal void DrawPM(DatabaseToAcad block,bool isTop)
        {           
            #region 定点
            double dzXx = dzX;
            double dzYy=dzY;
            // The notch is cutY deep with 45° sides, so its opening on the edge is cutxx + 2 ×
            // cutY. With defaults the inner width and opening are 450 and 750 on top, and 150 and
            // 450 below.
            double cutxx = isTop ? cutX2 : cutX1;
            Point3d[] pt = new Point3d[21];
            // Origin is the section centre; every other point is placed relative to it.
            pt[0] = new Point3d(0, 0, 0);
            
            // pt1, pt4, pt7 and pt10 are the top-left, top-right, bottom-left and bottom-right
            // corners. Each is followed by the two points dzR along its edges where the corner arc
            // meets the straight sides.
            pt[1] = new Point3d(pt[0].X - dzXx * 0.5,pt[0].Y + dzYy * 0.5, 0);
            pt[2] = new Point3d(pt[1].X + dzR, pt[1].Y, 0);
            pt[3] = new Point3d(pt[1].X, pt[1].Y - dzR, 0);
            
            pt[4] = new Point3d(pt[0].X + dzXx * 0.5,pt[0].Y + dzYy * 0.5, 0);
            pt[5] = new Point3d(pt[4].X - dzR, pt[4].Y, 0);
            pt[6] = new Point3d(pt[4].X, pt[4].Y - dzR, 0);
                        
            pt[7] = new Point3d(pt[0].X - dzXx * 0.5,pt[0].Y - dzYy * 0.5, 0);
            pt[8] = new Point3d(pt[7].X + dzR, pt[7].Y, 0);
            pt[9] = new Point3d(pt[7].X, pt[7].Y + dzR, 0);
                        
            pt[10] = new Point3d(pt[0].X + dzXx * 0.5, pt[0].Y - dzYy * 0.5, 0);
            pt[11] = new Point3d(pt[10].X - dzR, pt[10].Y, 0);
            pt[12] = new Point3d(pt[10].X, pt[10].Y + dzR, 0);

            // pt13 to pt16 outline the top notch, with outer ends on the edge and inner ends cutY
            // below it; pt17 to pt20 mirror this on the bottom edge.
            pt[13] = new Point3d(pt[0].X - cutxx * 0.5 - cutY, pt[0].Y + dzYy * 0.5, 0);
            pt[14] = new Point3d(pt[0].X + cutxx * 0.5 + cutY, pt[0].Y + dzYy * 0.5, 0);
            pt[15] = new Point3d(pt[0].X - cutxx * 0.5, pt[0].Y + dzYy * 0.5 - cutY, 0);
            pt[16] = new Point3d(pt[0].X + cutxx * 0.5, pt[0].Y + dzYy * 0.5 - cutY, 0);

            pt[17] = new Point3d(pt[0].X - cutxx * 0.5 - cutY, pt[0].Y - dzYy * 0.5, 0);
            pt[18] = new Point3d(pt[0].X + cutxx * 0.5 + cutY, pt[0].Y - dzYy * 0.5, 0);
            pt[19] = new Point3d(pt[0].X - cutxx * 0.5, pt[0].Y - dzYy * 0.5 + cutY, 0);
            pt[20] = new Point3d(pt[0].X + cutxx * 0.5, pt[0].Y - dzYy * 0.5 + cutY, 0);
            #endregion 定点


            if (isOneColumn)
            {
                // Each arc is centred dzR inside its corner and sweeps a quarter turn in radians.
                // For example, the top-left arc runs from 0.5π to π, joining pt2 and pt3.
                block.AddCurve(new Arc(new Point3d(pt[1].X + dzR, pt[1].Y - dzR, 0), dzR, 0.5 * Math.PI, 1 * Math.PI), CommonLayer.gz1layer);
                block.AddCurve(new Arc(new Point3d(pt[4].X - dzR, pt[4].Y - dzR, 0), dzR, 0 * Math.PI, 0.5 * Math.PI), CommonLayer.gz1layer);
                block.AddCurve(new Arc(new Point3d(pt[7].X + dzR, pt[7].Y + dzR, 0), dzR, 1* Math.PI, 1.5 * Math.PI), CommonLayer.gz1layer);
                block.AddCurve(new Arc(new Point3d(pt[10].X - dzR, pt[10].Y + dzR, 0), dzR, 1.5 * Math.PI, 2 * Math.PI), CommonLayer.gz1layer);                              
         
                // Top and bottom edges run from each corner tangent point to the nearer notch end,
                // leaving the notch opening free.
                block.AddLine(pt[2], pt[13], CommonLayer.gz1layer);
                block.AddLine(pt[5], pt[14], CommonLayer.gz1layer);
                block.AddLine(pt[8], pt[17], CommonLayer.gz1layer);
                block.AddLine(pt[11], pt[18], CommonLayer.gz1layer);

                // Vertical sides between the tangent points of the left and right corners.
                block.AddLine(pt[3], pt[9], CommonLayer.gz1layer);
                block.AddLine(pt[6], pt[12], CommonLayer.gz1layer);

                block.AddLine(pt[13], pt[15], CommonLayer.gz1layer);
                block.AddLine(pt[14], pt[16], CommonLayer.gz1layer);

                block.AddLine(pt[17], pt[19], CommonLayer.gz1layer);
                block.AddLine(pt[18], pt[20], CommonLayer.gz1layer);
 
                block.AddLine(pt[15], pt[16], CommonLayer.gz1layer);
                block.AddLine(pt[19], pt[20], CommonLayer.gz1layer);
  
            }
            else
            {
                // Draws the same corner arcs and outline lines as the single-column case, plus
                // four more quarter arcs.
                block.AddCurve(new Arc(new Point3d(pt[1].X + dzR, pt[1].Y - dzR, 0), dzR, 0.5 * Math.PI, 1 * Math.PI), CommonLayer.gz1layer);
                block.AddCurve(new Arc(new Point3d(pt[4].X - dzR, pt[4].Y - dzR, 0), dzR, 0 * Math.PI, 0.5 * Math.PI), CommonLayer.gz1layer);
                block.AddCurve(new Arc(new Point3d(pt[7].X + dzR, pt[7].Y + dzR, 0), dzR, 1 * Math.PI, 1.5 * Math.PI), CommonLayer.gz1layer);
                block.AddCurve(new Arc(new Point3d(pt[10].X - dzR, pt[10].Y + dzR, 0), dzR, 1.5 * Math.PI, 2 * Math.PI), CommonLayer.gz1layer);

                // The extra arcs sit ColumnWX further in from each corner along the top and bottom
                // edges.
                block.AddCurve(new Arc(new Point3d(pt[1].X + ColumnWX+dzR, pt[1].Y - dzR, 0), dzR, 0.5 * Math.PI, 1 * Math.PI), CommonLayer.gz1layer);
                block.AddCurve(new Arc(new Point3d(pt[4].X -ColumnWX - dzR, pt[4].Y - dzR, 0), dzR, 0 * Math.PI, 0.5 * Math.PI), CommonLayer.gz1layer);
                block.AddCurve(new Arc(new Point3d(pt[7].X + ColumnWX + dzR, pt[7].Y + dzR, 0), dzR, 1 * Math.PI, 1.5 * Math.PI), CommonLayer.gz1layer);
                block.AddCurve(new Arc(new Point3d(pt[10].X -ColumnWX- dzR, pt[10].Y + dzR, 0), dzR, 1.5 * Math.PI, 2 * Math.PI), CommonLayer.gz1layer);


                block.AddLine(pt[2], pt[13], CommonLayer.gz1layer);
                block.AddLine(pt[5], pt[14], CommonLayer.gz1layer);
                block.AddLine(pt[8], pt[17], CommonLayer.gz1layer);
                block.AddLine(pt[11], pt[18], CommonLayer.gz1layer);

                block.AddLine(pt[3], pt[9], CommonLayer.gz1layer);
                block.AddLine(pt[6], pt[12], CommonLayer.gz1layer);       

                block.AddLine(pt[13], pt[15], CommonLayer.gz1layer);
                block.AddLine(pt[14], pt[16], CommonLayer.gz1layer);

                block.AddLine(pt[17], pt[19], CommonLayer.gz1layer);
                block.AddLine(pt[18], pt[20], CommonLayer.gz1layer);

                block.AddLine(pt[15], pt[16], CommonLayer.gz1layer);
                block.AddLine(pt[19], pt[20], CommonLayer.gz1layer);
                
            }

            // In general-drawing mode only the outline is drawn: no centre lines, dimensions,
            // squares or label.
            if (IsDrawGeneral) //画总图
            {
                return;
            }
            #region  中心线，标注
            // Vertical centre line spanning dzY through the origin. The horizontal one spans dzX
            // and reaches DimFirstLayer further right, where the label goes later. Both are passed
            // through ExtendLineBoth with DimSecondLayer.
            Line ll1 = AcadAssist.ExtendLineBoth(new Line(pt[0] - dzYy * 0.5 * Vector3d.YAxis, pt[0] + dzYy * 0.5 * Vector3d.YAxis), block.style.DimSecondLayer);
            Line ll3 = AcadAssist.ExtendLineBoth(new Line(pt[0] - dzXx * 0.5 * Vector3d.XAxis, pt[0] + dzXx * 0.5 * Vector3d.XAxis + block.style.DimFirstLayer * Vector3d.XAxis), block.style.DimSecondLayer);


            block.AddLine(ll1, CommonLayer.cenlayer);
            block.AddLine(ll3, CommonLayer.cenlayer);

            #region 标注

            // Overall width dimension starts DimOffset above the top-left corner; the overall
            // height dimension starts DimOffset left of the bottom-left corner.
            Point3d ptHR = new Point3d(pt[1].X, pt[1].Y + block.style.DimOffset, 0);
            block.AddDimContinueHori(ptHR, block.style.DimFirstLayer, dzXx);

            Point3d ptVL = new Point3d(pt[7].X - block.style.DimOffset, pt[7].Y, 0);
            block.AddDimContinueVertiDU(ptVL, block.style.DimFirstLayer, dzYy);
            #endregion 标注

            if (isTop)
            {
                // Four zzD squares at (±zzX, ±zzY) from the centre. Each gets a cross of size zzD
                // + DimOffset on the centre layer.
                block.AddCenterSquare(new Point3d(pt[0].X + zzX, pt[0].Y + zzY, 0), zzD, zzD, CommonLayer.gz1layer);
                block.AddCenterSquare(new Point3d(pt[0].X + zzX, pt[0].Y - zzY, 0), zzD, zzD, CommonLayer.gz1layer);
                block.AddCenterSquare(new Point3d(pt[0].X - zzX, pt[0].Y + zzY, 0), zzD, zzD, CommonLayer.gz1layer);
                block.AddCenterSquare(new Point3d(pt[0].X - zzX, pt[0].Y - zzY, 0), zzD, zzD, CommonLayer.gz1layer);                

                block.AddCrossLine(new Point3d(pt[0].X + zzX, pt[0].Y + zzY, 0), zzD + block.style.DimOffset,zzD + block.style.DimOffset, 0, CommonLayer.cenlayer);
                block.AddCrossLine(new Point3d(pt[0].X + zzX, pt[0].Y - zzY, 0), zzD + block.style.DimOffset, zzD + block.style.DimOffset, 0, CommonLayer.cenlayer);
                block.AddCrossLine(new Point3d(pt[0].X - zzX, pt[0].Y + zzY, 0), zzD + block.style.DimOffset, zzD + block.style.DimOffset, 0, CommonLayer.cenlayer);
                block.AddCrossLine(new Point3d(pt[0].X - zzX, pt[0].Y - zzY, 0), zzD + block.style.DimOffset, zzD + block.style.DimOffset, 0, CommonLayer.cenlayer);

                Point3d ptHB = new Point3d(pt[7].X, pt[7].Y - block.style.DimOffset, 0);
                // The four chain parts add up to dzXx; with the defaults 2000 and zzX 800 they are
                // 200, 800, 800, 200. DimFirstLayer is negated here, unlike the top width
                // dimension.
                block.AddDimContinueHori(ptHB, -block.style.DimFirstLayer,new double[]{dzXx*0.5-zzX,zzX,zzX,dzXx*0.5-zzX});

                Point3d ptVR = new Point3d(pt[10].X + block.style.DimOffset, pt[10].Y, 0);
                // Same split vertically: dzY 1500 and zzY 500 give 250, 500, 500, 250.
                block.AddDimContinueVertiDU(ptVR, -block.style.DimFirstLayer, new double[] { dzYy * 0.5 - zzY, zzY, zzY, dzYy * 0.5 - zzY });

                // Label placed DimOffset short of the right end of the horizontal centre line.
                block.AddTextDim(ll3.EndPoint - block.style.DimOffset * Vector3d.XAxis, "墩位线");

            }
        }


        #endregion 中心线，标注

        #endregion 图线绘制

    }
}

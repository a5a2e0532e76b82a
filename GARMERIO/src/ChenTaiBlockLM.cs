/*
 * Draws a pile cap and its piles into a DatabaseToAcad block. It draws the cap outline and the
 * wider strip sized by cursionW and cursionH beneath it. It then has PileBaseBlockLM draw the
 * piles into a block of their own, shifts that block under the cap and appends it.
 * PileDistToBprder drives the layout: its first and last entries are distances from the cap edges,
 * and the entries between them are pile spacings. Level marks are optional. Unless IsDrawGeneral
 * is set, a height dimension, a strip label and a vertical road centre line follow.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.DatabaseServices;
using CalveFen;
namespace GARMERIO
{
	#region -----------承台平面图及基础平面图的统一模型--------------
	internal class ChenTaiBlockLM: BaseBlock
	{
        internal double ctH = 1500; //承台高度
        internal double ctX = 6000; //承台顺桥向长度

        internal Point3d StartPoint;
        internal bool IsRound = true;//承台平面形状
        internal double PileInSide = 150; //桩头埋入承台的长度
        internal double cursionH = 100;//扩大厚度
        internal double cursionW = 100; //扩大宽度
        internal double PileD = 1000;//桩径
        internal string PileName="灌注桩";//桩基名称
        internal bool isDimChenTaiLevel = true;//是否标示桩顶桩底标高

        internal double PileL = 30000; //桩长
        internal double PileDrawL = 10000;//绘图桩长
        /// <summary>
        /// 上层承托1-n-1个桩间距，下层2个桩距承台边界
        /// </summary>
        internal List<double> PileDistToBprder = new List<double>();

        /// <summary>
        /// 横梁平面布置偏移
        /// </summary>
        internal double OffsetToRoad;
        internal bool drawPileInGeneral;
        internal bool IsDrawGeneral;
        private double drawScale = 1.0;

        internal string PileLevel = "桩底标高";
        internal string CTLevel = "承台底标高";
		public ChenTaiBlockLM()
			: base()
		{
            // The default is two entries, both consumed as edge distances, which leaves
            // PileBaseBlockLM an empty spacing list.
            PileDistToBprder.Add(3000);
            PileDistToBprder.Add(3000);
			
		}
        public object Clone()
        {
            ChenTaiBlockLM clone = (ChenTaiBlockLM)this.MemberwiseClone();
            // MemberwiseClone alone would leave both objects sharing one list, so editing a
            // clone's distances would also change the original's layout.
            clone.PileDistToBprder = new List<double>(this.PileDistToBprder);
            //其余都为简单类型，不需要深度复制
            return clone;
        }
		public override void Draw(DatabaseToAcad block)
		{
		
			#region ------画承台

			// Points are relative to StartPoint, the top centre of the cap. st1/en1 is the top
			// edge and st2/en2 the bottom edge, ctH lower. st3/en3 and st4/en4 bound the strip
			// below, which extends cursionW past each side and is cursionH deep. With ctX 6000 and
			// cursionW 100, the strip is 6200 wide.
			Point3d st1 = new Point3d(this.StartPoint.X - ctX * drawScale*0.5, this.StartPoint.Y, 0);//轮廓坐标零点
			Point3d en1 = new Point3d(this.StartPoint.X + ctX * drawScale*0.5, this.StartPoint.Y, 0);
			Point3d st2 = new Point3d(this.StartPoint.X - ctX * drawScale * 0.5,
				   this.StartPoint.Y - ctH * drawScale, 0);
			Point3d en2 = new Point3d(this.StartPoint.X + ctX * drawScale * 0.5,
				   this.StartPoint.Y - ctH * drawScale, 0);

			Point3d st3 = new Point3d(st2.X - cursionW * drawScale, st2.Y, 0);
			Point3d en3 = new Point3d(en2.X + cursionW * drawScale, en2.Y, 0);
			Point3d st4 = new Point3d(st3.X, st3.Y - cursionH * drawScale, 0);
			Point3d en4 = new Point3d(en3.X, en3.Y - cursionH * drawScale, 0);

            block.AddLine(st1, en1, CommonLayer.gz1layer);
            block.AddLine(st2, en2, CommonLayer.gz1layer);
            block.AddLine(st1, st2, CommonLayer.gz1layer);
            block.AddLine(en1, en2, CommonLayer.gz1layer);
            block.AddLine(st2, st3, CommonLayer.gz1layer);
            block.AddLine(en2, en3, CommonLayer.gz1layer);
            block.AddLine(st4, en4, CommonLayer.gz1layer);
            block.AddLine(st3, st4, CommonLayer.gz1layer);
            block.AddLine(en3, en4, CommonLayer.gz1layer);
            #endregion

            #region ------桩基础
         
            // Drawn at its own origin so the whole pile group can be moved as one block before it
            // is appended.
            DatabaseToAcad p_block = new DatabaseToAcad(this.DimScale);
            PileBaseBlockLM pbm = new PileBaseBlockLM();
            pbm.IsDrawGeneral = this.IsDrawGeneral;
            pbm.DimScale = this.DimScale;
            pbm.IsDimPileDist = true;
            // The pile level is marked by this method's own isDimChenTaiLevel step instead.
            pbm.isDimPileLevel = false;
            pbm.isHaveXL = false;
            pbm.isHaveXL_CM = false;
            pbm.PileD = this.PileD;
            pbm.IsInside = true;
            pbm.InSideL = this.PileInSide;
            pbm.PileDrawL = PileDrawL;
            pbm.cursionH = cursionH;
            // Works on a copy so that stripping the edge entries leaves PileDistToBprder intact
            // for later draws and clones. [1000, 2500, 2500, 1000] gives borders of 1000 and 1000,
            // and PileDists becomes [2500, 2500]. A single entry serves as both borders and leaves
            // an empty list.
            List<double> dists = new List<double>(PileDistToBprder);
            if (dists.Count >0)
            { pbm.borderLeft = dists[0]; }
            if (dists.Count > 0)
            { pbm.borderRight = dists[dists.Count - 1]; }
            if (dists.Count > 0)
            {
                dists.RemoveAt(0);
            }
			if (dists.Count > 0)
			{
            	dists.RemoveAt(dists.Count - 1);
			}
            pbm.AlignType = 1;
            pbm.PileDists = new List<double>(dists);
            pbm.Draw(p_block);
            // Places the pile block's origin borderLeft in from the cap's left bottom corner, on
            // the cap's bottom line.
            Point3d pack_start = new Point3d(st2.X + pbm.borderLeft, st2.Y, 0);
           
            p_block.MoveBlock(pack_start.GetAsVector());
            block.Append(p_block);
           
            //桩基标高
            if (this.isDimChenTaiLevel)
            {
                block.AddLevel(new Point3d(en2.X + block.style.DimFirstLayer, en2.Y, 0), CTLevel, true);
				// Sums only the inner spacings, since the edge entries were removed above. The
				// pile level mark then sits that far along from the pack origin, plus half a pile
				// diameter and the first dimension layer, and PileDrawL below the cap bottom.
				double allLen=CalveFen.Math2.sum(dists);
                Point3d pileP = new Point3d(pack_start.X + allLen + PileD * 0.5 + block.style.DimFirstLayer, pack_start.Y - PileDrawL, 0);
                block.AddLevel(pileP, PileLevel, true);
            }
            #endregion
            #region ------尺寸画法
            // General drawings skip the dimension, the label and the centre line; the level marks
            // above are still drawn.
            if (IsDrawGeneral)
            {
                return;
            }
          block.AddDimContinueVertiDU(new Point3d(st2.X - block.style.DimFirstLayer, st2.Y, 0),block.style.DimFirstLayer, ctH);
           block.AddTextDim(AcadAssist.Mid(en3, en4), "C15砼垫层", 4, 8*block.style.BlockScale);
            //--------桥中心线
           Line centerLine = new Line(
               new Point3d(-OffsetToRoad, block.style.DimThirdLayer, 0),
               new Point3d(-OffsetToRoad, -block.style.DimThirdLayer, 0));
            // The centre line sits at x = −OffsetToRoad in block coordinates, independent of
            // StartPoint, and spans ±DimThirdLayer vertically.
            block.AddLine(centerLine, CommonLayer.cenlayer);
            block.AddTextDim(centerLine.StartPoint, "道路设计中心线",1);
			#endregion
		}	
	}
	#endregion
}

/*
 * Models a rectangular pile cap centred on the origin together with the pile positions inside it,
 * and draws it into an AutoCAD block. The Iniatialize* methods each clear pile and refill it,
 * either from spacing strings (rectangular grid or staggered rows) or from an offset/spacing
 * table. Iniatialize picks one of them by an index, and SetPilePosition feeds it the form fields.
 * GetXDist and GetYDist turn the positions into edge-to-edge dimension chains. GetPileStringColumn
 * and GetPileStringRow turn them into the alternating offset/spacing table that the table methods
 * read back. Draw uses ctX, ctY and pile as they stand, so pile changes only when a layout method
 * runs.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.AutoCAD.Geometry;

using Autodesk.AutoCAD.DatabaseServices;
using CalveFen;

namespace GARMERIO
{
    /// <summary>
    /// 承台的数据类
    /// </summary>
    class ChenTaiBlockPM : BaseBlock
    {
        /// <summary>
        /// Cap extents along Y and X. Pile coordinates are measured from the cap centre, so the
        /// edges lie at ±ctX/2 and ±ctY/2, which is the shift every distance method applies.
        /// </summary>
        internal double ctY = 4000;
        internal double ctX = 6000;

        internal bool IsRound = true;
        internal double PileInSide = 150;//桩到墩边的距离
        internal double PileD = 1000;//桩径
        internal string PileName="灌注桩";//桩名
        /// <summary>
        /// Pile centres relative to the cap centre. Their list order sets the numbers Draw writes
        /// (index + 1), so each layout method's fill order decides the numbering.
        /// </summary>
        internal List<Point3d> pile = new List<Point3d>();//剩下的桩位
        internal bool IsDimPile = true;//桩位是否标注桩号
        internal double drawScale = 1;//出图比例

        internal double OffsetToRoad = 0;//距离道路中线的距离
        internal bool IsDrawGeneral = false;// 是否绘制总高图

        /// <summary>
        /// Spacing strings read by SetPilePosition through ParseString.ParaseToDouble. The
        /// constructor builds its first layout from these defaults.
        /// </summary>
        internal string formPileXDist = "3000";
        internal string formPileYDist = "2000";

        /// <summary>
        /// Layout selector passed to Iniatialize: 0 is a rectangular grid, 1 and 2 are staggered
        /// rows with one fewer or one more pile in odd columns, and 3 is the row table. Any other
        /// value leaves pile empty.
        /// </summary>
        internal int formPileArrangeType=0;
        /// <summary>
        /// Alternating pairs of an offset and a spacing string, in the same shape GetPileStringRow
        /// returns, consumed when the selector is 3.
        /// </summary>
        internal List<string> formPileTable = new List<string>();

        /// <summary>墩台默认构造函数</summary>
        internal ChenTaiBlockPM()
        {
            // Field initialisers have run by now, so the defaults apply. If the strings parse to
            // [3000] and [2000] and Math2.sum gives their total, this yields four piles at (±1500,
            // ±1000) inside the 6000 by 4000 cap.
            IniatializeRect(formPileXDist, formPileYDist, ctX, ctY);
        }

        /// <summary>
        /// MemberwiseClone would leave the copy sharing both lists with this object. Both are
        /// therefore rebuilt item by item, so later layout calls on one object do not move the
        /// other's piles. Point3d is a struct, so the copied points are independent.
        /// </summary>
        public object Clone()
        {
            //浅拷贝
            ChenTaiBlockPM ctblockPM = (ChenTaiBlockPM)this.MemberwiseClone();

            ctblockPM.pile = new List<Point3d>();
            for (int i = 0; i < pile.Count; i++)
            {
                ctblockPM.pile.Add(pile[i]);
            }

            ctblockPM.formPileTable = new List<string>();
            for (int i = 0; i < formPileTable.Count; i++)
            {
                ctblockPM.formPileTable.Add(formPileTable[i]);
            }

            return ctblockPM;
        }

        /// <summary>
        /// 是否 矩阵排布   
        /// </summary>
        /// <returns></returns>
        internal bool IsRectArrange()
        {
            //算桩点坐标的值
            List<double> XDist = GetXDist();
            List<double> YDist = GetYDist();
            //(XDist.Count-1)*(YDist.Count-1)==pile.Count	矩阵布孔
            if ((XDist.Count - 1) * (YDist.Count - 1) == pile.Count)
            {

                return true;
            }
            return false;
        }

        /// <summary>
        /// 按照底列的距离排序
        /// </summary>
        internal List<string> GetPileStringColumn()
        {
            List<double> listDistx = new List<double>();//显示墩间距等行
            List<string> listPilex = new List<string>();//显示桩到行 ，距离是字符串，字符串之间使用____连接到一起
            List<double> tempArray = new List<double>();
            // Works on a copy, so the sorting below never reorders pile and leaves the numbering
            // intact. With no piles, array[0] below throws.
            List<Point3d> array = GetPointsArray();
            array.Sort(new CompairPoint3dX());
			// The second sort orders by X and then by Y, so each column is contiguous and
			// ascending; the checks below throw if the order does not fit.
			array.Sort((a, b) => a.X != b.X ? a.X.CompareTo(b.X) : a.Y.CompareTo(b.Y));
            
            // The first values are measured from the cap's left and bottom edges, as the column
            // table builder expects.
            listDistx.Add(array[0].X + ctX * 0.5);//第一个X平移为 0
            tempArray.Add(array[0].Y + ctY * 0.5);
            // A larger X starts a new column: its gap to the previous column is stored, the
            // finished column's Y offsets are combined into one string, and collection restarts
            // from the bottom edge. An equal X adds the gap to the previous pile in that column.
            // With the default four piles, listDistx becomes [1500, 3000], and each column
            // collects [1000, 2000].
            for (int i = 1; i < array.Count; i++)
            {
                if (array[i].X > array[i - 1].X)
                {
                    listDistx.Add(array[i].X - array[i - 1].X);
                    string s = ParseString.CombineToString(tempArray);
                    listPilex.Add(s);
                    tempArray.Clear();
                    tempArray.Add(array[i].Y + ctY * 0.5);
                }
                else if (array[i].X == array[i - 1].X)
                {
                    tempArray.Add(array[i].Y - array[i - 1].Y);

                }
                else
                {
                    throw new Exception("排序没有达到效果");
                }
            }
            List<string> listStr = new List<string>();
            // The last group collected is added after the loop, so the final column is in the
            // output.
            listPilex.Add(ParseString.CombineToString(tempArray));
            // Interleaves offset and spacing string, e.g. "1500", column 1, "3000", column 2. This
            // is the pair layout IniatializeTableColumn walks, adding each offset to a running X
            // that starts at the left edge.
            for (int i = 0; i < listPilex.Count; i++)
            {
                listStr.Add(listDistx[i].ToString());
                listStr.Add(listPilex[i].ToString());
            }
            return listStr;
        }

        /// <summary>
        /// 按照将距离排序
        /// </summary>
        internal List<string> GetPileStringRow()
        {
            List<double> listDisty = new List<double>();//显示墩间距等行
            List<string> listPilex = new List<string>();//显示桩到行 ，距离是字符串，字符串之间使用____连接到一起
            List<double> tempArray = new List<double>();
            // Copy of the positions, so pile itself is not reordered. An empty pile makes array[0]
            // throw.
            List<Point3d> array = GetPointsArray();
            array.Sort(new CompairPoint3dX());
			// Orders by Y and then by X, as List.Sort does not keep the ties of the first sort.
			array.Sort((a, b) => a.Y != b.Y ? a.Y.CompareTo(b.Y) : a.X.CompareTo(b.X));
            
            // The first values are measured from the cap's bottom and left edges, as the row table
            // builder expects.
            listDisty.Add(array[0].Y + ctY * 0.5);//第一个X平移为 0
            tempArray.Add(array[0].X + ctX * 0.5);
            // Mirror of the column version with the axes swapped: a larger Y starts a new row and
            // stores its gap, while piles on the same row contribute their X gaps. Each row's
            // first X is measured from the left edge.
            for (int i = 1; i < array.Count; i++)
            {
                if (array[i].Y > array[i - 1].Y)
                {
                    listDisty.Add(array[i].Y - array[i - 1].Y);
                    string s = ParseString.CombineToString(tempArray);
                    listPilex.Add(s);
                    tempArray.Clear();
                    tempArray.Add(array[i].X + ctX * 0.5);
                }
                else if (array[i].Y == array[i - 1].Y)
                {
                    tempArray.Add(array[i].X - array[i - 1].X);

                }
                else
                {
                    throw new Exception("排序没有达到效果");
                }
            }
            // Flushes the row still being collected, since the loop only closes a row when the
            // next one begins.
            listPilex.Add(ParseString.CombineToString(tempArray));
            List<string> listStr = new List<string>();
            // Produces offset/spacing pairs in the layout IniatializeTableRow reads, where offsets
            // accumulate upward from -ctY/2 and spacings rightward from -ctX/2.
            for (int i = 0; i < listPilex.Count; i++)
            {
                listStr.Add(listDisty[i].ToString());
                listStr.Add(listPilex[i].ToString());
            }
            return listStr;
        }
        /// <summary>
        /// 获得桩位坐标的副本
        /// </summary>
        /// <returns></returns>
        internal List<Point3d> GetPointsArray()
        {
            // Copies each point, so callers can sort or edit the result without touching pile.
            List<Point3d> listPointArray = new List<Point3d>();

            for (int i = 0; i < pile.Count; i++)//将桩的数据读入变量D中
            {
                listPointArray.Add(pile[i]);
            }
            return listPointArray;
        }

        internal List<double> GetXDistToLeftConor()
        {
            List<double> distPoint = new List<double>();//墩台相对于左下角的坐标
            for (int i = 0; i < pile.Count; ++i)//将桩的数据读入变量D中
            {
                // Contains compares doubles exactly, so two piles only share a column when their X
                // values are identical.
                if (!distPoint.Contains(pile[i].X))//添加至list正序列，并避免重复添加
                {
                    distPoint.Add(pile[i].X);
                }
            }
            distPoint.Sort();//排序后添加成员
            for (int i = 0; i < distPoint.Count; ++i)//桩相对于中心的坐标
            {
                // Shifts the coordinates from centre-based to left-edge distances, e.g. X values
                // -1500 and 1500 with ctX 6000 become [1500, 4500].
                distPoint[i] = distPoint[i] + ctX * 0.5;
            }
            return distPoint;
        }
        /// <summary>
        /// 转换为墩台相对桩，桩相对桩的坐标
        /// </summary>
        internal List<double> GetXDist()
        {
            List<double> distPointToCentral = GetXDistToLeftConor();
            // Appending the full width turns the last difference into the gap from the last pile
            // to the right edge, so the chain always sums to ctX. [1500, 4500] becomes [1500,
            // 3000, 1500]. With no piles the result is just [ctX].
            distPointToCentral.Add(ctX);//加一个最后一个桩到结束的距离
            List<double> distPointToPileFore = new List<double>();
            distPointToPileFore.Add(distPointToCentral[0]);//桩到桩的坐标
            for (int i = 1; i < distPointToCentral.Count; ++i)
            {
                distPointToPileFore.Add(distPointToCentral[i] - distPointToCentral[i - 1]);
            }
            return distPointToPileFore;
        }

        internal List<double> GetYDistToDownConor()
        {
            List<double> distPoint = new List<double>();//墩台相对于左下角的坐标
            for (int i = 0; i < pile.Count; ++i)//将桩的数据读入变量D中
            {
                if (!distPoint.Contains(pile[i].Y))//添加至list正序列，并避免重复添加
                {
                    distPoint.Add(pile[i].Y);
                }
            }
            distPoint.Sort();//排序后添加成员
            for (int i = 0; i < distPoint.Count; ++i)//桩相对于中心的坐标
            {
                distPoint[i] = distPoint[i] + ctY * 0.5;
            }
            return distPoint;
        }
        /// <summary>
        /// 转换为墩台相对桩，桩相对桩的坐标
        /// </summary>
        internal List<double> GetYDist()
        {
            List<double> distPointToCentral = GetYDistToDownConor();
            // Same as the X chain: Y values ±1000 with ctY 4000 give [1000, 3000] after the shift
            // and [1000, 2000, 1000] here.
            distPointToCentral.Add(ctY);//加一个最后一个桩到结束的距离
            List<double> distPointToPileFore = new List<double>();
            distPointToPileFore.Add(distPointToCentral[0]);//桩到桩的坐标
            for (int i = 1; i < distPointToCentral.Count; ++i)
            {
                distPointToPileFore.Add(distPointToCentral[i] - distPointToCentral[i - 1]);
            }
            return distPointToPileFore;
        } 

        /// <summary>
        /// 绘制图形中，设置桩的位置
        /// </summary>
        internal void SetPilePosition()
        {
             // Rebuilds pile from the stored form fields, so changes to those fields have no
             // effect until this runs.
             Iniatialize(formPileArrangeType, formPileXDist,formPileYDist, ctX, ctY, formPileTable);
        }
        /// <summary>类初始化,桩位排列方式为comboBoxS1，横桥向线路方向间距为中文逗号分隔的strDistX,分离式桥面横桥向宽度为ctX</summary>
        internal void Iniatialize(int comboBoxS1, string strDistX,string strDistY, double _ctX, double _ctY,List<string>tableString)
        {
            ctX = _ctX;
            ctY = _ctY;

            pile.Clear();//桩位的数据初始化
            // pile was cleared above, so a selector outside 0 to 3 leaves the cap with no piles.
            // The X and Y spacing strings are ignored for the table layout.
            if (comboBoxS1 == 0)
            {
                IniatializeRect(strDistX, strDistY,_ctX, _ctY);
            }
            else if (comboBoxS1==1 )
            {

                IniatializeFlower(true, strDistX,  strDistY,_ctX, _ctY);
            }
            else if (comboBoxS1 == 2)
            {
                IniatializeFlower(false, strDistX, strDistY, _ctX, _ctY);
            }
            else if (comboBoxS1 == 3)
            {
                IniatializeTableRow(_ctX, _ctY, tableString); 
            }
            CalS();
            GetMinMaxDist();
        }

        /// <summary>
        /// 桩位表格布孔
        /// </summary>
        internal void IniatializeTableColumn(double _ctX, double _ctY, List<string> tableString)
        {
            ctX = _ctX;
            ctY = _ctY;
            pile.Clear();//桩位的数据初始化

            List<double> XtempArray = new List<double>();
            List<double> YtempArray = new List<double>();

            double sumOfY = ctY;
            double sumOfX = ctX;

            double tempX = -sumOfX*0.5;
            int addOrder = Convert.ToInt32(tableString.Count / 2);
            for (int i = 0; i < addOrder; i++)
            {
                double tempDY = Convert.ToDouble(tableString[2*i]);

                List<double> tempYArray = ParseString.ParaseToDouble(tableString[i*2+1]);

                // Offsets accumulate from the left edge, and each column's spacings restart from
                // the bottom edge. For example, offset "1500" with spacings parsing to [1000,
                // 2000] in a 6000 by 4000 cap places piles at (-1500, -1000) and (-1500, 1000).
                tempX = tempX + tempDY;
                double tempY = -sumOfY*0.5;
                for (int j = 0; j < tempYArray.Count; j++)
                {
                    tempY += tempYArray[j];
                    pile.Add(new Point3d(tempX, tempY, 0));
                }
            }
            CalS();
            GetMinMaxDist();
        }
        /// <summary>
        /// 桩位表格布孔
        /// </summary>
        internal void IniatializeTableRow(double _ctX, double _ctY, List<string> tableString)
        {
            ctX = _ctX;
            ctY = _ctY;
            pile.Clear();//桩位的数据初始化

            List<double> xtempArray = new List<double>();
            List<double> ytempArray = new List<double>();

            double sumOfY = ctY;
            double sumOfX = ctX;

            double tempY = -sumOfY * 0.5;
            int addOrder = Convert.ToInt32(tableString.Count / 2);
            for (int i = 0; i < addOrder; i++)
            {
                // This first value of each pair is added to a running Y that starts at the bottom
                // edge. The second value's spacings place the piles of that row rightward from the
                // left edge.
                double tempDY = Convert.ToDouble(tableString[2 * i]);

                List<double> tempXArray = ParseString.ParaseToDouble(tableString[i * 2 + 1]);

                tempY = tempY + tempDY;
                double tempX = -sumOfX * 0.5;
                for (int j = 0; j < tempXArray.Count; j++)
                {
                    tempX += tempXArray[j];
                    pile.Add(new Point3d(tempX, tempY, 0));
                }
            }

            CalS();
            GetMinMaxDist();
        }

        /// <summary>
        /// 桩位矩阵布孔
        /// </summary>
        internal void IniatializeRect(string strDistX,string strDistY, double _ctX, double _ctY)
        {
            ctX = _ctX;
            ctY = _ctY;
            pile.Clear();//桩位的数据初始化

           List<double> XtempArray = ParseString.ParaseToDouble(strDistX);
           List<double> YtempArray = ParseString.ParaseToDouble(strDistY);
          
          // A lone spacing of 0 in Y means a single row: piles are laid only along X at Y = 0. For
          // example, X spacings [2000, 2000] give piles at -2000, 0 and 2000.
          if (YtempArray.Count==1&&Math.Abs(YtempArray[0])==0)
          {
               XtempArray.Insert(0, -Math2.sum(XtempArray.ToArray()) * 0.5);//添加到第一个中，中间桩到墩台的距离
              
              double tempX = 0;
              for (int i = 0; i < XtempArray.Count; i++)
              {
                  tempX += XtempArray[i];
                    pile.Add(new Point3d(tempX , 0, 0));
              }
           }
          else
          {
              // Prepending minus half the spacing total makes the first pile land at that offset,
              // which centres the layout on the cap. For example, Y spacings [2000, 2000] give
              // -2000, 0 and 2000.
              XtempArray.Insert(0, -Math2.sum(XtempArray.ToArray()) * 0.5);
              YtempArray.Insert(0, -Math2.sum(YtempArray.ToArray()) * 0.5);

              double tempY = 0; double tempX = 0;

              // Fills column by column and bottom to top within each column, so pile numbers run
              // up each column before moving right.
              for (int i = 0; i < XtempArray.Count; i++)
              {
                  tempX += XtempArray[i];//计算本排桩到排的距离
                  tempY = 0;
                  for (int j =0;j< YtempArray.Count ;j++)
                  {
                      tempY += YtempArray[j];
                      pile.Add(new Point3d(tempX, tempY, 0));
                  }
              }
          }
          CalS();
          GetMinMaxDist();
            

        }

        /// <summary>
        /// 桩位  梅花布孔   cutflag 是否跳行
        /// </summary>
        internal void IniatializeFlower(bool cutflag, string strDistX,string strDistY, double _ctX, double _ctY)
        {
            ctX = _ctX;
            ctY = _ctY;
            pile.Clear();//桩位的数据初始化

            List<double> XtempArray = ParseString.ParaseToDouble(strDistX);
            List<double> YtempArray = ParseString.ParaseToDouble(strDistY);
            List<double> YtempArray_EvenOrder = new List<double>(YtempArray);
            List<double> YtempArray_OddOrder = new List<double>(YtempArray);
            // Odd columns get one spacing fewer (cutflag) or a repeat of the last spacing. Each
            // list is centred on its own, so odd columns sit between the even ones. Y spacings
            // [2000, 2000] give even Y values -2000, 0 and 2000, and odd values -1000 and 1000
            // when cut, or -3000, -1000, 1000 and 3000 when not. An empty Y spacing list makes the
            // last-index access throw.
            if (cutflag)//跳行
            {
                YtempArray_OddOrder.RemoveAt(YtempArray.Count - 1);
            }
            else//不跳行
            {
                YtempArray_OddOrder.Add(YtempArray[YtempArray.Count - 1]);//多一个，将最后的赋值给他
            }

            XtempArray.Insert(0, -Math2.sum(XtempArray.ToArray()) * 0.5);//添加到第一个中，中间桩到墩台的距离
            YtempArray_EvenOrder.Insert(0, -Math2.sum(YtempArray_EvenOrder.ToArray()) * 0.5);//添加到第一个中，中间桩到墩台的距离
            YtempArray_OddOrder.Insert(0, -Math2.sum(YtempArray_OddOrder.ToArray()) * 0.5);//添加到第一个中，中间桩到墩台的距离

            double tempY = 0; double tempX = 0;
            for (int i = 0; i < XtempArray.Count; i++)
            {
                tempX += XtempArray[i];//计算本排桩到排的距离
                tempY = 0;
                // Columns are counted from 0, so the first, third and later columns use the full Y
                // pattern.
                if (i % 2 == 0)
                {
                    for (int j = 0; j < YtempArray_EvenOrder.Count; j++)
                    {
                        tempY += YtempArray_EvenOrder[j];
                        pile.Add(new Point3d(tempX, tempY, 0));
                    }
                }
                else
                {
                    for (int j = 0; j < YtempArray_OddOrder.Count; j++)
                    {
                        tempY += YtempArray_OddOrder[j];
                        pile.Add(new Point3d(tempX, tempY, 0));
                    }
                }
            }
            CalS();//修改Se、Sy等数据
            GetMinMaxDist();//桩位分布的最大最小距离
        }

        /// <summary>计算墩轴线横向距离Se、纵向距离Sy,墩中心到垂直距离Sx，到墩中心距离Sd的最大最小值</summary>
        private void CalS()
        {
            double Se = 0;
            double Sy = 0;
            double SSx = 0;
            double SSy = 0;
            double SSe = 0;
            double SSd = 0;
            double SSs = 0;
			SSd=SSs=SSe=SSy=SSx=Sy=Se;
            double Seeee = 0;
            double Syyyy = 0;
            for (int i = 0; i < pile.Count; i++)//桩位的总数
            {
                Seeee = Seeee + pile[i].X;//总数
                Syyyy = Syyyy + pile[i].Y;
            }
            //墩身纵轴线得y坐标
           Se = Seeee / pile.Count;
            //墩身横轴线得x坐标
            Sy = Syyyy / pile.Count;
            for (int i = 0; i < pile.Count; i++)
            {
                SSx = SSx + (pile[i].X - Se);
                SSy = SSy + (pile[i].Y - Sy);
                SSe = SSe + ((pile[i].X - Se) * (pile[i].X - Se));
                SSs = SSs + ((pile[i].Y - Sy) * (pile[i].Y - Sy));
            }
        }
        /// <summary>
        /// 计算X和Y的最大最小值
        /// </summary>
        private void GetMinMaxDist()
        {

        }

		public override void Draw(DatabaseToAcad block)
        {
            // Pile numbers go into a separate block so that they can be added only when IsDimPile
            // is set.
            DatabaseToAcad newBlock= new DatabaseToAcad(block.style.BlockScale);
            
					
            Point3d basePnt = new Point3d();
            // Corners are taken clockwise from the top left, and pnt4, the bottom-left corner,
            // anchors both dimension chains below.
            Point3d pnt1 = new Point3d(basePnt.X - ctX * 0.5, basePnt.Y + ctY * 0.5, 0);
            Point3d pnt2 = new Point3d(basePnt.X + ctX * 0.5, basePnt.Y + ctY * 0.5, 0);
            Point3d pnt3 = new Point3d(basePnt.X + ctX * 0.5, basePnt.Y - ctY * 0.5, 0);
            Point3d pnt4 = new Point3d(basePnt.X - ctX * 0.5, basePnt.Y - ctY * 0.5, 0);
            //创建钢筋图框
            block.AddLine(pnt1, pnt2, CommonLayer.gz1layer);
            block.AddLine(pnt2, pnt3, CommonLayer.gz1layer);
            block.AddLine(pnt3, pnt4, CommonLayer.gz1layer);
            block.AddLine(pnt4, pnt1, CommonLayer.gz1layer);
            //绘制桩的序号等
            for (int i = 0; i < pile.Count; ++i)
            {
                Point3d pt=new Point3d(basePnt.X + pile[i].X, basePnt.Y + pile[i].Y, 0);
                // Each pile is drawn at its stored offset from basePnt, which is the origin here,
                // using PileD.
                block.AddCircleWithCL(pt, PileD, 0, CommonLayer.gz2layer, true);
                newBlock.AddTextDim(pt, (i + 1).ToString(), 2);
            }
            //绘制桩的其他
            if (IsDimPile)
            {
                block.Append(newBlock);
            }
            //绘制中心线等
            if (IsDrawGeneral)//如果是绘制总体布置图，不绘制中心线等东西
            {
                block.RemoveLayer(CommonLayer.cenlayer);
                return;
            }

            block.AddMileStonePlan(basePnt);

            // Both axis lines extend past the cap edges by DimFirstLayer on each side.
            block.AddLine(new Point3d(basePnt.X - ctX * 0.5 - block.style.DimFirstLayer, basePnt.Y, 0), new Point3d(basePnt.X + ctX * 0.5 + block.style.DimFirstLayer, basePnt.Y, 0), CommonLayer.cenlayer);
            block.AddLine(new Point3d(basePnt.X, basePnt.Y - ctY * 0.5 - block.style.DimFirstLayer, 0), new Point3d(basePnt.X, basePnt.Y + ctY * 0.5 + block.style.DimFirstLayer, 0), CommonLayer.cenlayer);

            block.AddTextDim(new Point3d(basePnt.X + ctX * 0.5 + 0.5 * block.style.DimFirstLayer, basePnt.Y, 0), "墩位线",1);

            //画中心线
            if (!IsDrawGeneral)
            {
                // The road centreline is a vertical line at X = -OffsetToRoad, spanning
                // ±DimThirdLayer in Y.
                Line line3 = new Line(new Point3d(-OffsetToRoad, block.style.DimThirdLayer, 0), new Point3d(-OffsetToRoad, -block.style.DimThirdLayer, 0));
                block.AddLine(line3, CommonLayer.cenlayer);
                block.AddTextDim(line3.StartPoint, "道路设计中心线",1);
            }

            //标注布桩的间距
            Point3d pointDim=new Point3d(pnt4.X,pnt4.Y-block.style.BlockScale,0);//横桥向标注起点
            // The pile spacing chain from GetXDist is drawn at the first dimension layer and the
            // overall width at the second, both starting one BlockScale below the bottom-left
            // corner.
            block.AddDimContinueHori(pointDim,-block.style.DimFirstLayer,GetXDist().ToArray());
            block.AddDimContinueHori(pointDim, -block.style.DimSecondLayer, ctX);
            Point3d pointDim2=new Point3d(pnt4.X-block.style.BlockScale,pnt4.Y,0);//顺桥向
            // Same arrangement on the left side, with the GetYDist chain and the overall height
            // ctY.
            block.AddDimContinueVertiDU(pointDim2, block.style.DimFirstLayer,GetYDist().ToArray());
            block.AddDimContinueVertiDU(pointDim2, block.style.DimSecondLayer,ctY);
            //箭头
            Point3d pointDim3 = new Point3d(pointDim2.X - block.style.DimThirdLayer, 0,0);
            block.AddDirectText(pointDim3, Vector3d.YAxis, "道路前进方向");
        }
    }
}

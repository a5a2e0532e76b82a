/*
 * Models reinforcing-bar shapes that draw themselves in AutoCAD as line sketches with labels, and
 * that save and load their dimensions through a filer. A static registry maps shape keys such as
 * 类型L to concrete types. Creat looks a key up and builds the type through its non-public
 * constructor, passing the key on as the shape's TextString; GetSteelbarString maps a type back to
 * its key. Each shape keeps real dimensions plus small schematic sizes in its ol_ fields, and
 * draws at real size only when IsOutLine is set. Segment labels show the real values and go
 * through the shared AddLineWithText helper. GetSumL gives the total bar length, and ToFiler and
 * FormFiler write and read the fields in one fixed order, with the base flag first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.Geometry;

namespace GARMERIO
{
    /// <summary>
    /// 钢筋编辑类型方法
    /// </summary>
    class SteelbarShapeFactory
    {
        internal static Dictionary<String, Double> defineValue;
        /// <summary>
        /// Maps each shape key to its concrete SteelbarShapeBase subclass; Creat reads it by key
        /// and GetSteelbarString scans it by value.
        /// </summary>
        internal static Dictionary<String, Type> shapes;
        static SteelbarShapeFactory()
        {
            defineValue = new Dictionary<string, double>();
            shapes = new Dictionary<string, Type>();
            shapes.Add("类型I", typeof(SteelBarShapeI));
            shapes.Add("类型L", typeof(SteelBarShapeL));
            shapes.Add("类型U", typeof(SteelBarShapeU));
            shapes.Add("类型U5", typeof(SteelBarShapeU5));
            shapes.Add("类型EQ", typeof(SteelBarShapeEQ));
            shapes.Add("类型R", typeof(SteelBarShapeRect));
            shapes.Add("类型RL", typeof(SteelBarShapeLRect));

        }
        /// <summary>
        /// Reverse lookup by a linear scan of the registry: it returns the first key whose type
        /// equals the argument exactly, so a subclass of a registered type does not match. An empty
        /// string comes back when nothing matches.
        /// </summary>
        public static String GetSteelbarString(Type type)
        {
            foreach (var item in shapes)
            {
                if (item.Value == type)
                    return item.Key;
            }
            return "";
        }

        /// <summary>
        /// An unknown key makes the dictionary indexer throw KeyNotFoundException before the null
        /// check runs.
        /// </summary>
        public static SteelbarShapeBase Creat(String type)
        {
            Type t = shapes[type];
            if (t != null)
            {

                // The subclass constructors are internal, so the call has to ask for NonPublic
                // instance constructors. The key string is the only constructor argument, so it
                // ends up in TextString.
                SteelbarShapeBase rt = (SteelbarShapeBase)Activator.CreateInstance(t, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic, null, new object[] { type }, null);
                return rt;
            }
            return null;
        }

        public static void GetSteelbarDYValue(SteelbarShapeBase steelbar)
        {

        }
    }

    /// <summary>
    /// Common base for every bar shape: it holds the outline flag and the label text, supplies the
    /// helper that draws a line with its label, and defines the length and serialization hooks that
    /// each shape overrides.
    /// </summary>
    class SteelbarShapeBase : BaseBlock
    {

        /// <summary>
        /// When false, shapes draw with their fixed schematic sizes; when true, they draw with the
        /// real dimensions.
        /// </summary>
        internal bool isOutLine = false;
        /// <summary>
        /// Creat passes the registry key here, so TextString starts out as the shape key.
        /// </summary>
        public SteelbarShapeBase(String txt)
        {
            TextString = txt;
        }
        [System.ComponentModel.Description("是否绘制大样图。")]
        public bool IsOutLine { get { return isOutLine; }set { isOutLine = value; } }
        public double SumL { get { return GetSumL(); } }

        public String TextString { get; set; }

        /// <summary>
        /// Shorthand that forwards with isLeft set to true.
        /// </summary>
        internal void AddLineWithText(DatabaseToAcad block, Point3d pt1, Point3d pt2, String strLen)
        {
            AddLineWithText(block, pt1, pt2, strLen, true);
        }
        /// <summary>
        /// Adds one bar segment on the steel layer and its text on the dimension layer. The label
        /// sits at the midpoint, pushed 0.6 text heights along the segment direction turned 90
        /// degrees counter-clockwise, which is to the left when walking from pt1 to pt2. Example:
        /// pt1 (-50,0) and pt2 (50,0) give the perpendicular (0,1) and put the text at (0, 0.6h);
        /// an upward vertical segment puts it at (-0.6h, 0). Swapping pt1 and pt2 moves the label
        /// to the other side.
        /// </summary>
        internal void AddLineWithText(DatabaseToAcad block, Point3d pt1, Point3d pt2, String strLen, Boolean isLeft)
        {
            Autodesk.AutoCAD.DatabaseServices.Line line = new Autodesk.AutoCAD.DatabaseServices.Line(pt1, pt2);
            line.Layer = CommonLayer.gjlayer;
            Point3d mid = AcadAssist.Mid(pt1, pt2);
            Vector3d vec = pt1.GetVectorTo(pt2);
            Vector3d vChui = vec.RotateBy(Math.PI * 0.5, Vector3d.ZAxis);
            Point3d pLen = mid + vChui.GetNormal().MultiplyBy(block.style.RealTextHeigth * 0.6);
            // GetAngleTo returns an unsigned angle between 0 and π, so a segment pointing down
            // gets the same π/2 text rotation as one pointing up.
            double angle = vec.GetAngleTo(Vector3d.XAxis);
            block.AddText(pLen, strLen, block.style.RealTextHeigth, angle, CommonLayer.dimlayer, true);
            block.AddEntity(line);

        }


        /// <summary>
        /// The base total bar length is zero; each shape overrides it with its own sum of segment
        /// lengths.
        /// </summary>
        internal virtual Double GetSumL()
        {
            return 0;
        }

        /// <summary>
        /// Writes the outline flag first; every override calls this before writing its own fields.
        /// </summary>
        internal virtual void ToFiler(MyFiler filer)
        {
            filer.WriteBoolean(IsOutLine);
        }
        /// <summary>
        /// Mirror of ToFiler: reading the flag first leaves the stream positioned at the subclass's
        /// own fields.
        /// </summary>
        internal virtual void FormFiler(MyFiler filer)
        {
            IsOutLine = filer.ReadBoolean();
        }

    }

    /// <summary>
    /// Straight bar: one segment centred on the origin that can be rotated, with a length that may
    /// vary between LL1 and LL2.
    /// </summary>
    class SteelBarShapeI : SteelbarShapeBase
    {

        /// <summary>
        /// vL2 has no initialiser, so it starts at 0.
        /// </summary>
        internal Double vL1 = 100, vL2, rotate = 0.0;
        internal Double ol_L = 10;
        internal SteelBarShapeI(String txt) : base(txt) { }

        /// <summary>
        /// Drawn length: the longer of the two real lengths in outline mode, otherwise the fixed
        /// schematic length ol_L.
        /// </summary>
        internal Double AutoDL { get { return isOutLine ? System.Math.Max(LL1, LL2) : ol_L; } }
        public Double Rotate { get { return rotate; } set { rotate = value; } }

        [SteelBarDYAttribute]
        public Double LL1 { get { return vL1; } set { vL1 = value; } }
        [SteelBarDYAttribute]
        public Double LL2 { get { return vL2; } set { vL2 = value; } }
        public Double DL { get { return ol_L; } set { ol_L = value; } }

        public override void Draw(DatabaseToAcad block)
        {
            // Rotate is in degrees. Example: rotate 90 with AutoDL 10 gives P1 ≈ (0,-5) and P2 ≈
            // (0,5).
            var G = rotate * System.Math.PI / 180;
            var P1 = new Point3d(-AutoDL * 0.5 * System.Math.Cos(G), -AutoDL * 0.5 * System.Math.Sin(G), 0);
            var P2 = new Point3d(AutoDL * 0.5 * System.Math.Cos(G), AutoDL * 0.5 * System.Math.Sin(G), 0);
            // The label shows a range when vL1 is non-zero and differs from vL2; for example, 1200
            // and 1500 give 1200~1500, while equal values give just 1200. With vL1 at its default
            // of 100 and vL2 at its default of 0, the label is 100~0.
            String len = System.Math.Abs(vL1) != 0 && vL1 != vL2 ? string.Format("{0}~{1}", vL1, vL2) : vL1.ToString();
            AddLineWithText(block, P1, P2, len);
        }
        public String Test()
        {
            return "haha";
        }

        /// <summary>
        /// Average of the two lengths, e.g. (1200+1500)*0.5 = 1350.
        /// </summary>
        internal override Double GetSumL()
        {
            return (LL1 + LL2) * 0.5;
        }


        /// <summary>
        /// Order: base flag, rotate, vL1, vL2, ol_L; FormFiler reads them back in the same order.
        /// </summary>
        internal override void ToFiler(MyFiler filer)
        {
            base.ToFiler(filer);
            filer.WriteDouble(rotate);
            filer.WriteDouble(vL1);
            filer.WriteDouble(vL2);
            filer.WriteDouble(ol_L);
        }
        internal override void FormFiler(MyFiler filer)
        {
            base.FormFiler(filer);
            rotate = filer.ReadDouble();
            vL1 = filer.ReadDouble();
            vL2 = filer.ReadDouble();
            ol_L = filer.ReadDouble();
        }
    }

    /// <summary>
    /// L-shaped bar: one horizontal leg and one vertical leg that meet at a corner chosen by POS,
    /// and each leg may be a range.
    /// </summary>
    class SteelBarShapeL : SteelbarShapeBase
    {

        internal Double X1 = 100, X2 = 100, Y1 = 100, Y2 = 100;
        internal Double ol_X = 10, ol_Y = 10;
        /// <summary>
        /// Corner position: 1 is top-right, 2 top-left and 3 bottom-left; any other value takes the
        /// last branch, which is bottom-right.
        /// </summary>
        internal int xiangxian = 1;
        internal SteelBarShapeL(String txt) : base(txt) { }
        public int POS { get { return xiangxian; } set { xiangxian = value; } }
        [SteelBarDYAttribute]
        public Double XX1 { get { return X1; } set { X1 = value; } }
        [SteelBarDYAttribute]
        public Double XX2 { get { return X2; } set { X2 = value; } }
        [SteelBarDYAttribute]
        public Double YY1 { get { return Y1; } set { Y1 = value; } }
        [SteelBarDYAttribute]
        public Double YY2 { get { return Y2; } set { Y2 = value; } }

        public Double DX { get { return ol_X; } set { ol_X = value; } }
        public Double DY { get { return ol_Y; } set { ol_Y = value; } }


        public override void Draw(DatabaseToAcad block)
        {
            // Only X1 and Y1 set the drawn size in outline mode; X2 and Y2 appear only in the
            // labels and in the length sum.
            Double mx = isOutLine ? X1 : ol_X;
            Double my = isOutLine ? Y1 : ol_Y;
            String len = System.Math.Abs(X1) != 0 && X1 != X2 ? string.Format("{0}~{1}", X1, X2) : X1.ToString();
            String len2 = System.Math.Abs(Y1) != 0 && Y1 != Y2 ? string.Format("{0}~{1}", Y1, Y2) : Y1.ToString();


            // Every branch draws the sketch centred on the origin, inside a box mx wide and my
            // high.
            if (xiangxian == 1)
            {
                AddLineWithText(block, new Point3d(-mx * 0.5, my * 0.5, 0), new Point3d(mx * 0.5, my * 0.5, 0), len);
                AddLineWithText(block, new Point3d(mx * 0.5, -my * 0.5, 0), new Point3d(mx * 0.5, my * 0.5, 0), len2);
            }
            else if (xiangxian == 2)
            {
                AddLineWithText(block, new Point3d(-mx * 0.5, my * 0.5, 0), new Point3d(mx * 0.5, my * 0.5, 0), len);
                AddLineWithText(block, new Point3d(-mx * 0.5, -my * 0.5, 0), new Point3d(-mx * 0.5, my * 0.5, 0), len2);
            }
            else if (xiangxian == 3)
            {

                AddLineWithText(block, new Point3d(-mx * 0.5, -my * 0.5, 0), new Point3d(mx * 0.5, -my * 0.5, 0), len);
                AddLineWithText(block, new Point3d(-mx * 0.5, my * 0.5, 0), new Point3d(-mx * 0.5, -my * 0.5, 0), len2);
            }
            else
            {
                AddLineWithText(block, new Point3d(-mx * 0.5, -my * 0.5, 0), new Point3d(mx * 0.5, -my * 0.5, 0), len);
                AddLineWithText(block, new Point3d(mx * 0.5, my * 0.5, 0), new Point3d(mx * 0.5, -my * 0.5, 0), len2);
            }

        }

        /// <summary>
        /// Average of each leg's range, e.g. X1=100, X2=200 and Y1=Y2=100 give 150+100 = 250.
        /// </summary>
        internal override Double GetSumL()
        {
            return (X1 + X2) * 0.5 + (Y1 + Y2) * 0.5;
        }


        /// <summary>
        /// Order: base flag, xiangxian as an Int32, X1, X2, Y1, Y2, ol_X, ol_Y.
        /// </summary>
        internal override void ToFiler(MyFiler filer)
        {
            base.ToFiler(filer);
            filer.WriteInt32(xiangxian);
            filer.WriteDouble(X1);
            filer.WriteDouble(X2);
            filer.WriteDouble(Y1);
            filer.WriteDouble(Y2);
            filer.WriteDouble(ol_X);
            filer.WriteDouble(ol_Y);
        }
        internal override void FormFiler(MyFiler filer)
        {

            base.FormFiler(filer);
            xiangxian = filer.ReadInt32();
            X1 = filer.ReadDouble();
            X2 = filer.ReadDouble();
            Y1 = filer.ReadDouble();
            Y2 = filer.ReadDouble();
            ol_X = filer.ReadDouble();
            ol_Y = filer.ReadDouble();
        }
    }

    /// <summary>
    /// U-shaped bar: a base of length L1, possibly a range up to L2, with two equal legs of height
    /// Y, laid out horizontally or vertically.
    /// </summary>
    class SteelBarShapeU : SteelbarShapeBase
    {

        internal Double L1 = 100, L2 = 100, Y = 0;
        internal Double ol_L = 10, ol_Y = 5;
        internal bool isHorizon = true;
        internal SteelBarShapeU(String txt) : base(txt) { }

        internal Double AutoDL { get { return isOutLine ? L1 : ol_L; } }
        internal Double AutoDY { get { return isOutLine ? Y : ol_Y; } }

        public bool IsHori { get {return isHorizon; }set { isHorizon = value; } }

        [SteelBarDYAttribute]
        public Double LL1 { get { return L1; } set { L1 = value; } }
        [SteelBarDYAttribute]
        public Double LL2 { get { return L2; } set { L2 = value; } }
        public Double YY2 { get { return Y; } set { Y = value; } }

        public Double DL { get { return ol_L; } set { ol_L = value; } }
        public Double DY { get { return ol_Y; } set { ol_Y = value; } }

        public override void Draw(DatabaseToAcad block)
        {
            // Horizontal layout: the base runs along X, centred on the origin, and the legs rise
            // in +Y from both of its ends.
            if (isHorizon)
            {
                String len = System.Math.Abs(L2) != 0 && L2 != L1 ? string.Format("{0}~{1}", L1, L2) : L1.ToString();
                AddLineWithText(block, new Point3d(-AutoDL * 0.5, 0, 0), new Point3d(AutoDL * 0.5, 0, 0), len);
                // A leg height of zero leaves a straight bar, so only the base is drawn.
                if (Y == 0)
                    return;
                AddLineWithText(block, new Point3d(-AutoDL * 0.5, 0, 0), new Point3d(-AutoDL * 0.5, AutoDY, 0),Y.ToString(),false);
                AddLineWithText(block, new Point3d(AutoDL * 0.5, 0, 0), new Point3d(AutoDL * 0.5, AutoDY, 0),Y.ToString(),false);

            }
            else
            {
                // Vertical layout: the base runs along Y and the legs extend in +X.
                String len = System.Math.Abs(L2) != 0 && L2 != L1 ? string.Format("{0}~{1}", L1, L2) : L1.ToString();
                AddLineWithText(block, new Point3d(0, -AutoDL * 0.5, 0), new Point3d(0, AutoDL * 0.5, 0), len);
                // Adds a second copy of the base label, rotated a quarter turn and placed one
                // dimension text height to the left of the origin, sized by CommonSimbel's height
                // rather than the style height.
                block.AddText(new Point3d(-CommonSimbel.dimTextHeight, 0, 0), len, CommonSimbel.dimTextHeight, Math.PI * 0.5, CommonLayer.dimlayer, true);
                if (Y == 0)
                    return;
                AddLineWithText(block, new Point3d(0, - AutoDL * 0.5, 0), new Point3d(AutoDY, -AutoDL * 0.5, 0), Y.ToString());
                AddLineWithText(block, new Point3d( 0, AutoDL * 0.5, 0), new Point3d(AutoDY, AutoDL * 0.5, 0), Y.ToString(),false);

            }
        }

        /// <summary>
        /// Average base plus both legs, e.g. L1=L2=100 and Y=50 give 100+100 = 200.
        /// </summary>
        internal override Double GetSumL()
        {
            return (L1 + L2) * 0.5 + Y * 2;
        }


        /// <summary>
        /// Order: base flag, isHorizon, L1, L2, Y, ol_L, ol_Y.
        /// </summary>
        internal override void ToFiler(MyFiler filer)
        {
            base.ToFiler(filer);
            filer.WriteBoolean(isHorizon);
            filer.WriteDouble(L1);
            filer.WriteDouble(L2);
            filer.WriteDouble(Y);
            filer.WriteDouble(ol_L);
            filer.WriteDouble(ol_Y);
        }
        internal override void FormFiler(MyFiler filer)
        {
            base.FormFiler(filer);
            isHorizon = filer.ReadBoolean();
            L1 = filer.ReadDouble();
            L2 = filer.ReadDouble();
            Y = filer.ReadDouble();
            ol_L = filer.ReadDouble();
            ol_Y = filer.ReadDouble();
        }
        /// <summary>
        /// Reads the same fields as FormFiler, minus the outline flag, from an AutoCAD DwgFiler;
        /// the order matches DwgOutFields.
        /// </summary>
        public void DwgInFields(Autodesk.AutoCAD.DatabaseServices.DwgFiler filer)
        {
            isHorizon = filer.ReadBoolean();
            L1 = filer.ReadDouble();
            L2 = filer.ReadDouble();
            Y = filer.ReadDouble();
            ol_L = filer.ReadDouble();
            ol_Y = filer.ReadDouble();
        }

        public void DwgOutFields(Autodesk.AutoCAD.DatabaseServices.DwgFiler filer)
        {
            filer.WriteBoolean(isHorizon);
            filer.WriteDouble(L1);
            filer.WriteDouble(L2);
            filer.WriteDouble(Y);
            filer.WriteDouble(ol_L);
            filer.WriteDouble(ol_Y);
        }
    }
    /// <summary>
    /// Bar with a long base, sloped segments at both ends and horizontal end legs that point
    /// outward.
    /// </summary>
    class SteelBarShapeU5 : SteelbarShapeBase
    {
        internal Double L = 5000, Y1 = 100, Y2 = 100, B1 = 100, B2 = 100;
        internal Double ol_L = 10, ol_Y = 10, ol_B = 10;
        internal SteelBarShapeU5(String txt) : base(txt) { }


        /// <summary>
        /// Drawn sizes are the real L, Y1 and B1 in outline mode, otherwise the schematic values;
        /// Y2 and B2 only feed the labels and the length sum.
        /// </summary>
        [SteelBarDYAttribute]
        internal Double LL { get { return isOutLine ? L : ol_L; } }
        [SteelBarDYAttribute]
        internal Double YY { get { return isOutLine ? Y1 : ol_Y; } }
        [SteelBarDYAttribute]
        internal Double BB { get { return isOutLine ? B1 : ol_B; } }
        public override void Draw(DatabaseToAcad block)
        {
            // Each sloped segment runs from an end of the base outward by BB/2 and up by YY/2. The
            // end legs then run a further YY outward at that height. The labels always carry the
            // real values.
            AddLineWithText(block, new Point3d(-LL * 0.5, 0, 0), new Point3d(LL * 0.5, 0, 0), L.ToString());
            AddLineWithText(block, new Point3d(-LL * 0.5, 0, 0), new Point3d(-LL * 0.5 - BB * 0.5, YY * 0.5, 0), B1.ToString(), false);
            AddLineWithText(block, new Point3d(LL * 0.5, 0, 0), new Point3d(LL * 0.5 + BB * 0.5, YY * 0.5, 0), B2.ToString(), false);
            AddLineWithText(block, new Point3d(-LL * 0.5 - BB * 0.5, YY * 0.5, 0), new Point3d(-LL * 0.5 - BB * 0.5 - YY, YY * 0.5, 0), Y1.ToString());
            AddLineWithText(block, new Point3d(LL * 0.5 + BB * 0.5, YY * 0.5, 0), new Point3d(LL * 0.5 + BB * 0.5 + YY, YY * 0.5, 0), Y2.ToString(), false);

        }
        /// <summary>
        /// Base, both sloped segments and both end legs. With the defaults: 5000+4*100 = 5400.
        /// </summary>
        internal override Double GetSumL()
        {
            return L + B1 + B2 + Y1 + Y2;
        }
        /// <summary>
        /// Reads L, B1, B2, Y1 and Y2, then the three schematic sizes, matching the order ToFiler
        /// uses after the base flag.
        /// </summary>
        internal override void FormFiler(MyFiler filer)
        {
            base.FormFiler(filer);
            L = filer.ReadDouble();
            B1 = filer.ReadDouble();
            B2 = filer.ReadDouble();
            Y1 = filer.ReadDouble();
            Y2 = filer.ReadDouble();
            ol_L = filer.ReadDouble();
            ol_Y = filer.ReadDouble();
            ol_B = filer.ReadDouble();
        }
        internal override void ToFiler(MyFiler filer)
        {
            base.ToFiler(filer);
            filer.WriteDouble(L);
            filer.WriteDouble(B1);
            filer.WriteDouble(B2);
            filer.WriteDouble(Y1);
            filer.WriteDouble(Y2);
            filer.WriteDouble(ol_L);
            filer.WriteDouble(ol_Y);
            filer.WriteDouble(ol_B);
        }
    }
    /// <summary>
    /// Closed rectangular stirrup centred on the origin, with two hook ends at the bottom-right
    /// corner.
    /// </summary>
    class SteelBarShapeRect : SteelbarShapeBase
    {
        internal Double vX1 = 300, vX2 = 300, vY1 = 800, vY2 = 800, vLx = 100;
        internal Double ol_Y = 10, ol_X = 10, ol_D = 10;
        internal SteelBarShapeRect(string txt) : base(txt) { }

        [SteelBarDYAttribute]
        public Double XX1 { get { return vX1; } set { vX1 = value; } }
        [SteelBarDYAttribute]
        public Double XX2 { get { return vX2; } set { vX2 = value; } }
        [SteelBarDYAttribute]
        public Double YY1 { get { return vY1; } set { vY1 = value; } }
        [SteelBarDYAttribute]
        public Double YY2 { get { return vY2; } set { vY2 = value; } }
        [SteelBarDYAttribute]
        public Double LX { get { return vLx; } set { vLx = value; } }

        public Double DX { get { return ol_X; } set { ol_X = value; } }
        public Double DY { get { return ol_Y; } set { ol_Y = value; } }
        public Double DL { get { return ol_D; } set { ol_D = value; } }

        public override void Draw(DatabaseToAcad block)
        {
            Double X = isOutLine ? vX1 : ol_X;
            Double Y = isOutLine ? vY1 : ol_Y;
            Double L = isOutLine ? vLx : ol_D;
            // Range labels appear when the second value is non-zero and differs from the first;
            // the sides of the rectangle use only vX1 and vY1 for their size.
            String len = System.Math.Abs(vX2) != 0 && vX1 != vX2 ? string.Format("{0}~{1}", vX1, vX2) : vX1.ToString();
            String len2 = System.Math.Abs(vY2) != 0 && vY1 != vY2 ? string.Format("{0}~{1}", vY1, vY2) : vY1.ToString();
            AddLineWithText(block, new Point3d(-X * 0.5, Y * 0.5, 0), new Point3d(X * 0.5, Y * 0.5, 0), len);
            // The bottom and right edges get empty labels, so only the top and left edges carry
            // dimension text.
            AddLineWithText(block, new Point3d(-X * 0.5, -Y * 0.5, 0), new Point3d(X * 0.5, -Y * 0.5, 0), "");
            AddLineWithText(block, new Point3d(-X * 0.5, -Y * 0.5, 0), new Point3d(-X * 0.5, Y * 0.5, 0), len2);
            AddLineWithText(block, new Point3d(X * 0.5, -Y * 0.5, 0), new Point3d(X * 0.5, Y * 0.5, 0), "");
            // Two hook segments of length L leave the bottom-right corner: one runs along +X and
            // is labelled with the real vLx, the other runs along -Y.
            AddLineWithText(block, new Point3d(X * 0.5, -Y * 0.5, 0), new Point3d(X * 0.5 + L, -Y * 0.5, 0), vLx.ToString());
            AddLineWithText(block, new Point3d(X * 0.5, -Y * 0.5, 0), new Point3d(X * 0.5, -Y * 0.5 - L, 0), "");
        }

        /// <summary>
        /// Two widths, two heights and two hooks; the defaults give 300+300+800+800+2*100 = 2400.
        /// </summary>
        internal override Double GetSumL()
        {
            return vX1 + vX2 + vY1 + vY2 + vLx * 2;
        }


        /// <summary>
        /// Order: base flag, vX1, vX2, vY1, vY2, vLx, ol_X, ol_Y, ol_D.
        /// </summary>
        internal override void ToFiler(MyFiler filer)
        {
            base.ToFiler(filer);
            filer.WriteDouble(vX1);
            filer.WriteDouble(vX2);
            filer.WriteDouble(vY1);
            filer.WriteDouble(vY2);
            filer.WriteDouble(vLx);
            filer.WriteDouble(ol_X);
            filer.WriteDouble(ol_Y);
            filer.WriteDouble(ol_D);
        }
        internal override void FormFiler(MyFiler filer)
        {
            base.FormFiler(filer);
            vX1 = filer.ReadDouble();
            vX2 = filer.ReadDouble();
            vY1 = filer.ReadDouble();
            vY2 = filer.ReadDouble();
            vLx = filer.ReadDouble();
            ol_X = filer.ReadDouble();
            ol_Y = filer.ReadDouble();
            ol_D = filer.ReadDouble();
        }
    }
    /// <summary>
    /// Bar built from a base, two upright legs of different heights, a sloped top segment, a top
    /// run and a drop, sized from X1, X2, Y1, Y2 and the hook length D.
    /// </summary>
    class SteelBarShapeLRect : SteelbarShapeBase
    {
        internal Double X1 = 100, X2 = 100, Y1 = 100, Y1x = 100, Y2 = 100, Y2x = 100, D = 10;
        internal Double ol_X1 = 10, ol_X2 = 10, ol_Y1 = 10, ol_Y2 = 10, ol_D = 10;
        internal SteelBarShapeLRect(string txt) : base(txt) { }

        /// <summary>
        /// The base width is X1+X2; Y3 is the height difference, and it goes negative when Y1
        /// exceeds Y2.
        /// </summary>
        internal Double X3 { get { return X1 + X2; } }
        internal Double Y3 { get { return Y2 - Y1; } }
        internal Double XX1 { get { return isOutLine ? X1 : ol_X1; } }
        internal Double XX2 { get { return isOutLine ? X2 : ol_X2; } }
        internal Double XX3 { get { return XX1 + XX2; } }
        internal Double YY1 { get { return isOutLine ? Y1 : ol_Y1; } }
        internal Double YY2 { get { return isOutLine ? Y2 : ol_Y2; } }
        /// <summary>
        /// The schematic counterpart of Y3 uses the schematic heights, giving 10-10 = 0 with the
        /// defaults.
        /// </summary>
        internal Double YY3 { get { return isOutLine ? Y3 : ol_Y2 - ol_Y1; } }

        internal Double DD { get { return isOutLine ? D : ol_D; } }

        public override void Draw(DatabaseToAcad block)
        {
            // When X2 is non-zero and X1 differs from X2, the left leg label is built from Y1 and
            // Y1x; otherwise it shows X1. The right leg label works the same way with Y2, Y2x and
            // Y1.
            String len = System.Math.Abs(X2) != 0 && X1 != X2 ? string.Format("{0}~{1}", Y1, Y1x) : X1.ToString();
            String len2 = System.Math.Abs(Y2) != 0 && Y1 != Y2 ? string.Format("{0}~{1}", Y2, Y2x) : Y1.ToString();
            // The base spans XX3, centred on the origin; the left and right legs rise YY1 and YY2
            // from its ends.
            AddLineWithText(block, new Point3d(-XX3 * 0.5, 0, 0), new Point3d(XX3 * 0.5, 0, 0), X3.ToString());
            AddLineWithText(block, new Point3d(-XX3 * 0.5, 0, 0), new Point3d(-XX3 * 0.5, YY1, 0), len);
            AddLineWithText(block, new Point3d(XX3 * 0.5, 0, 0), new Point3d(XX3 * 0.5, YY2, 0), len2);
            // The sloped segment runs from the top of the left leg to a point XX1+DD along, at the
            // height of the right leg. The top run then goes XX2 to the left from the top of the
            // right leg, and the last segment drops from there by the real Y3 plus DD.
            AddLineWithText(block, new Point3d(-XX3 * 0.5, YY1, 0), new Point3d(-XX3 * 0.5 + XX1 + DD, YY2, 0), X1.ToString());
            AddLineWithText(block, new Point3d(XX3 * 0.5, YY2, 0), new Point3d(XX3 * 0.5 - XX2, YY2, 0), X2.ToString());
            AddLineWithText(block, new Point3d(XX3 * 0.5 - XX2, YY2, 0), new Point3d(XX3 * 0.5 - XX2, YY2 - Y3 - DD, 0), Y3.ToString());
        }

        /// <summary>
        /// D enters twice, once for each hook. With the defaults: 100+100+200+100+100+0+20 = 620.
        /// </summary>
        internal override Double GetSumL()
        {
            return X1 + X2 + X3 + Y1 + Y2 + Y3 + D * 2;
        }
    }


    /// <summary>
    /// Bar made of X and Y runs plus a closing segment whose length B2 is derived from the two
    /// corner offsets.
    /// </summary>
    class SteelBarShapeEQ : SteelbarShapeBase
    {
        /// <summary>
        /// DD has no schematic counterpart, so it enters the sketch at its real value in both
        /// modes.
        /// </summary>
        internal Double X1 = 100, X2 = 100, Y1 = 100, Y2 = 100, DD = 10;
        internal Double ol_Y1 = 10, ol_Y2 = 10, ol_X1 = 10, ol_X2 = 10;
        internal SteelBarShapeEQ(string txt) : base(txt) { }

        /// <summary>
        /// Euclidean distance between (X1,Y1) and (X2,Y2); for example, X1=100, X2=40, Y1=100 and
        /// Y2=20 give dx 60, dy 80 and B2 = 100. The defaults make it 0.
        /// </summary>
        internal Double B2 { get { Double dx = X1 - X2; Double dy = Y1 - Y2; return System.Math.Sqrt(dx * dx + dy * dy); } }

        internal Double XX1 { get { return isOutLine ? X1 : ol_X1; } }
        internal Double XX2 { get { return isOutLine ? X2 : ol_X2; } }
        internal Double YY1 { get { return isOutLine ? Y1 : ol_Y1; } }
        internal Double YY2 { get { return isOutLine ? Y2 : ol_Y2; } }

        public override void Draw(DatabaseToAcad block)
        {
            // Segments are placed around the origin using the sizes that follow the outline flag,
            // and every label text is X1.
            AddLineWithText(block, new Point3d(0, -YY1 * 0.5 - DD, 0), new Point3d(0, YY1 * 0.5, 0), X1.ToString());
            AddLineWithText(block, new Point3d(0, YY1 * 0.5, 0), new Point3d(XX1, YY1 * 0.5, 0), X1.ToString());
            AddLineWithText(block, new Point3d(-DD, -YY1 * 0.5, 0), new Point3d(XX2, -YY1 * 0.5, 0), X1.ToString());
            AddLineWithText(block, new Point3d(YY1 * 0.5, 0, 0), new Point3d(YY1 * 0.5, XX1*0.5, 0), X1.ToString());
            AddLineWithText(block, new Point3d(-XX2, YY1 * 0.5, 0), new Point3d(XX1, YY1 * 0.5- YY2 * 0.5, 0), X1.ToString());

        }
        /// <summary>
        /// The defaults give 100+100+100+100+0+2*10 = 420.
        /// </summary>
        internal override Double GetSumL()
        {
            return X1 + X2 + Y1 + Y2 + B2 + DD * 2;
        }

    }
}

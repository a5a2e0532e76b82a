/*
 * Holds the main data for a small bridge general drawing: pillar, abutment and structure type
 * selections, station and pile spacing values, and the span layout. The constructor sets drawing
 * scales and layout defaults on the base class, a three-span layout and a three-point vertical
 * curve. The GeneralData overrides supply the display name, the sort index and the editing form.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml.Serialization;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace GARMERIO
{
    /// <summary>
    /// 土建/桥梁/小桥总图的主数据体
    /// </summary>
    internal class SmallBridgeData : GeneralData
    {
        #region 公共变量（数据必须存在的）

        /// <summary>
        /// XmlSerializer skips these three fields, so they are neither written out nor restored
        /// when the data is saved and loaded.
        /// </summary>
        [XmlIgnore]
        public PillarData.PillarDownType PillarDownType;
        [XmlIgnore]
        public AbutmentData.QTType AbutmentType;
        [XmlIgnore]
        internal BeamBase.BeamType SubStructType;
        /// <summary>
        /// 主图中线桩号(m)
        /// </summary>
        public double midMile = 100;
        /// <summary>
        /// 桩基之间距离(单位：mm)
        /// </summary>
        public double glPileDist = 3800;
        /// <summary>
        /// 桥台桩基之间距离(单位：mm)
        /// </summary>
        public double qtPileDist = 3800;
        // 跨径布置
        public List<double> Span = new List<double>();

        #endregion

        #region 构造相关

        public SmallBridgeData()
        {
            // These values replace the base-class drawing defaults for this kind of drawing.
            this.IsDrawMM = true;
            this.m_lmblockScale = 200;
            this.m_dmblockScale = 150;

            this.blockDM_drawPillarColumnH = 5;    //局部断面，墩柱图面标高
            this.blockDM_drawPillarPileL = 5;      //局部断面，桩基图面桩部长度
            this.blockDM_drawAbutmentPileL = 7;    //局部断面，桥台桩基图面桩部长度

            this.blockLM_drawPileL = 8;            //立面图面桩部长度
            this.blockLM_IsDrawLMHori = true;      //绘制立面尺寸

            this.blockPM_offsetText = 2;           //平面图桩号与图号之间间距
            this.blockPM_dimOffset = 2;            //平面图跨径间尺寸标注距
            this.blockPM_IsDimSpanLenText = false; //平面跨径尺寸标注文字
            this.blockPM_isCenLineColor = false;   //路线中心线颜色(true红色,false黑色)

            //初始化桥跨
            this.Span.Add(10000);
            // The default spans are 10000, 16000 and 10000 mm, 36000 mm in all.
            this.Span.Add(16000);
            this.Span.Add(10000);

            // The existing control points are cleared first, so the curve holds exactly the three
            // added here.
            route.roadVCurve.controlPoint.Clear();
            route.roadVCurve.AddControlPoint(0, 4, 0);
            route.roadVCurve.AddControlPoint(100, 5, 600);
            route.roadVCurve.AddControlPoint(200, 4, 0);
        }

        #endregion

        #region 主数据接口

        public override string GetEntityShowName()
        {
            return "小桥总图";
        }

        public override int GetEntityShowIndex()
        {
            return 2;
        }

        public override Form GetEntityForm(string nodeText)
        {
            // The form reads this instance through the static SmallBridgeForm.sm, which is set
            // before the form is constructed. Any other node text returns null.
            if (nodeText == this.GetEntityShowName())
            {
                SmallBridgeForm.sm = this;
                return new SmallBridgeForm();
            }
            return null;
        }

        public override List<string> GetEntityListName()
        {
            return new List<string>();
        }

        public override List<string> GetEntitySubEntName()
        {
            return new List<string>();
        }
        #endregion

        #region 特有属性列表

        /// <summary>
        /// 墩柱或桥台图片角度
        /// </summary>
        public double RotateAngle
        {
            get
            {
                // The getter reports the first pillar's rotation, or 0 when there are no pillars.
                // The setter writes the same angle to every pillar and does nothing when there are
                // none.
                if (this.dataPillars.Count > 0)
                {
                    return this.dataPillars[0].pillarRotate;
                }
                else
                {
                    return 0.0;
                }
            }
            set
            {
                for (int i = 0; i < this.dataPillars.Count; i++)
                {
                    this.dataPillars[i].pillarRotate = value;
                }
            }
        }
        #endregion
    }
}

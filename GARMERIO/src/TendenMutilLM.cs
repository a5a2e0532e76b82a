/*
 * Represents one tendon curve plus copies of it shifted along x, and one extra curve from
 * GetMillarData when millir is set. GetTendonCurveLmAll rebuilds that list on every call. The
 * point queries, the dot-point lists and Draw all walk it in the same order: the original, then
 * the shifted copies, then the extra curve. Clone duplicates the tendon data and offset lists so
 * that a copy can be edited on its own.
 */
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.DatabaseServices;
using System.Xml;
using CalveFen;
using Jalrimex;

namespace GARMERIO
{
    class TendenMutilLM:BaseBlock
    {
        internal TendonData tendonData;
        internal bool millir = false;
        /// <summary>
        /// The offsets add up cumulatively, so [1000, 2000] gives copies at x offsets 1000 and
        /// 3000.
        /// </summary>
        internal List<double> lmOffset = new List<double>();
        internal double millarX=40000;
        internal string TendonName
        {
            get { return tendonData.tendonName; }
            set { tendonData.tendonName = value; }
        }
        internal TendonType tendonType
        {
            get { return tendonData.tendonType; }
        }
        internal List<double> zfOffsets = new List<double>();

        internal List<double> bfOffsets = new List<double>();

        public TendenMutilLM()
        {
           
        }
        public object Clone()
        {
            TendenMutilLM tendon = (TendenMutilLM)base.MemberwiseClone();
            // The tendon data is copied through its concrete type's Clone. A null tendonData, or
            // any other subtype, falls through to the exception.
            if(tendonData is TendonControlDataFUser)
                tendon.tendonData = (TendonData)((TendonControlDataFUser)this.tendonData).Clone();
            else if (tendonData is TendonControlDataFb)
                tendon.tendonData = (TendonData)((TendonControlDataFb)this.tendonData).Clone();
            else if (tendonData is TendonControlDataTD)
                tendon.tendonData = (TendonData)((TendonControlDataTD)this.tendonData).Clone();
            else if (tendonData is TendonOnePM)
                tendon.tendonData = (TendonData)((TendonOnePM)this.tendonData).Clone();
            else
                throw  new Exception("error Clone TendonData");

            // MemberwiseClone shares the lists, so new lists are made to keep edits on the copy
            // from reaching the original.
            tendon.lmOffset = new List<double>(this.lmOffset);
            tendon.zfOffsets = new List<double>(this.zfOffsets);
            tendon.bfOffsets = new List<double>(this.bfOffsets);
            return tendon;
        }
        internal List<TendonData> GetTendonCurveLmAll()
        {
            // With no tendon data there are no curves: the bool queries return false, GetPointY
            // throws, the point lists are empty and Draw adds nothing.
            if (tendonData == null) return new List<TendonData>();
            List<TendonData> tendons = new List<TendonData>();
            tendons.Add((TendonData)this.tendonData.Clone());
            double xoffect = 0.0;
            for (int i = 0; i < lmOffset.Count; i++)
            {
                xoffect += lmOffset[i];
                TendonData tendon = this.tendonData.GetOffsetData(xoffect);
                tendons.Add(tendon);
            }
            if (millir)
                tendons.Add(tendonData.GetMillarData(millarX));

            return tendons;
        }

        internal bool IsHavePoint(double x, double delta)
        {
            List<TendonData> tendons = GetTendonCurveLmAll();
            for (int i = 0; i < tendons.Count; i++)
            {

                if (tendons[i].IsHavePoint(x, delta))
                {
                    return true;
                } 
            }
            return false;
        }
        /// <summary>
        /// Returns the y from the first curve in list order that has a point near x, so where
        /// curves overlap the original wins over its copies. Check IsHavePoint first to avoid the
        /// exception.
        /// </summary>
        internal double GetPointY(double x,double delta)
        {
            List<TendonData> tendons = GetTendonCurveLmAll();
            for (int i = 0; i < tendons.Count; i++)
            {

                if (tendons[i].IsHavePoint(x, delta))
                {
                    return tendons[i].GetPointY(x,delta);
                }
            }
            throw new Exception("没有相交点");

        }
        internal bool IsDotPoint1(double x, double delta)
        {
            List<TendonData> tendons = GetTendonCurveLmAll();
            for (int i = 0; i < tendons.Count; i++)
            {

                if (tendons[i].IsDotPoint1(x, delta))
                {
                    return true;
                }
            }
            return false;
        }
        internal bool IsDotPoint2(double x, double delta)
        {
            List<TendonData> tendons = GetTendonCurveLmAll();
            for (int i = 0; i < tendons.Count; i++)
            {

                if (tendons[i].IsDotPoint2(x, delta))
                {
                    return true;
                }
            }
            return false;
        }
        internal List<Point3d> GetDotPoints()
        {
            List<TendonData> tendons = GetTendonCurveLmAll();
            List<Point3d> points = new List<Point3d>();
            for (int i = 0; i < tendons.Count; i++)
            {
                // Each curve contributes two entries, its start and then its end. GetDotPositionX
                // keeps the same order but holds only the x values.
                points.Add(tendons[i].StartPoint);
                points.Add(tendons[i].EndPoint); 
            }
            return points;
        }
        internal List<double> GetDotPositionX()
        {
            List<TendonData> tendons = GetTendonCurveLmAll();
            List<double> points = new List<double>();
            for (int i = 0; i < tendons.Count; i++)
            {
                points.Add(tendons[i].StartPoint.X);
                points.Add(tendons[i].EndPoint.X);
            }
            return points;
        }

        public override void Draw(DatabaseToAcad block)
        {
            List<TendonData> tendons = GetTendonCurveLmAll();
            for (int i = 0; i < tendons.Count; i++)
            {
                DotNetEntity dnet = new DotNetEntity();
                dnet.SetManagedObject(tendons[i]);
                block.AddEntity(dnet);
            }
        }
        internal void WriteToXml(XmlTextWriter myWriter)
        {
            // The element is opened but not closed, so the writer is still inside it on return.
            // Only millir and millarX are written.
            myWriter.WriteStartElement("TendenMutilLM");
            XmlHelper.WritePara(myWriter, "millir", millir);
            XmlHelper.WritePara(myWriter, "millarX", millarX);
        }
        internal void ReadFromXml(XmlElement elementParent)
        {
            XmlNodeList list = elementParent.GetElementsByTagName("TendenMutilLM");
            // GetElementsByTagName searches all descendants. Anything other than exactly one match
            // leaves both fields unchanged.
            if (list.Count != 1) return;
            XmlElement element = (XmlElement)list[0];
            XmlHelper.ReadPara(element, "millir", out millir);
            XmlHelper.ReadPara(element, "millarX", out millarX);

            return;
        }
        
    }

}

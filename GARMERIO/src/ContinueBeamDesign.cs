/*
 * Builds a flat list of segment lengths along each span of a continuous beam from the span and
 * end-zone lengths held in cbStruct.zx. For each span the list gets m_Si, three equal parts of
 * each end's m_HL minus m_Si, about unit-length pieces over each end's m_FL, and about unit-length
 * pieces over the middle length. The pieces come from the DbArrMath helpers.
 */
using System;
using System.Collections.Generic;
using GARMERIO;
using Jalrimex;
namespace GARMERIO
{
    class ContinueBeamDesign
    {
        internal ContinueBeamDataWrap cbDataWrap;
        /// <summary>
        /// cbStruct and cbTendon read through cbDataWrap on every access, so they follow whatever
        /// the wrap holds now and throw if cbDataWrap is null.
        /// </summary>
        internal ContinueBeamStruct cbStruct { get { return cbDataWrap.cbStructData; } }
        internal ContinueBeamTendon cbTendon { get { return cbDataWrap.cbTendonData; } }
        public double V = 1.04;
        public double Temp1 = 30;
        public double Temp2 = -25;
        internal ContinueBeamDesign(ContinueBeamDataWrap wrap)
        {
            cbDataWrap = wrap;
            ContinueBeamLM zx = cbStruct.zx;
            // The number of entries in m_LK sets how many spans are walked; m_HL and m_FL hold two
            // values per span, at i*2 and i*2+1.
            List<double> lks = new List<double>(cbStruct.zx.m_LK);
            List<double> dis = new List<double>();
            for (int i = 0; i < lks.Count; i++)
            {
                dis.Add(zx.m_Si);// 0 0'节点
                dis.AddRange(DbArrMath.DivideByCount(zx.m_HL[i * 2 + 0] - zx.m_Si, 3));//0'-bearing1
                dis.AddRange(DbArrMath.DivideByLen(zx.m_FL[i * 2 + 0], 1));//bearing1-支座1
                // Middle length is the span less both end zones, e.g. span 30 with HL 2 and 2 and
                // FL 1 and 1 gives 24, split into 24 pieces of 1.
                double len1 = lks[i] - zx.m_HL[i * 2 + 0] - zx.m_HL[i * 2 + 1] - zx.m_FL[i * 2 + 0] - zx.m_FL[i * 2 + 1];
                dis.AddRange(DbArrMath.DivideByLen(len1, 1));//支座1-支座2

                dis.AddRange(DbArrMath.DivideByLen(zx.m_FL[i * 2 + 1], 1));
                dis.AddRange(DbArrMath.DivideByCount(zx.m_HL[i * 2 + 1] - zx.m_Si, 3));
            }
        }


    }
    static class DbArrMath
    {
        /// <summary>
        /// 将长度L;count等分
        /// </summary>
        internal static List<double> DivideByCount(double L, int count)
        {
            var ret = new List<double>();
            for (int i = 0; i < count; i++)
            {
                ret.Add(L / count);
            }
            return ret;
        }
        /// <summary>
        /// The piece count is L/segL rounded by Convert.ToInt32 (halves go to the even number), and
        /// each piece is L/count, so the pieces still sum to L. For example, L 2.6 with segL 1
        /// gives 3 pieces of about 0.867. L below 0.5·segL gives an empty list, and segL 0 makes
        /// Convert.ToInt32 throw OverflowException.
        /// </summary>
        internal static List<double> DivideByLen(double L, int segL)
        {
            var ret = new List<double>();
            int count = Convert.ToInt32(L / segL);
            for (int i = 0; i < count; i++)
            {
                ret.Add(L / count);
            }
            return ret;
        }
    }
}

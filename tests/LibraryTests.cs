/*
 * Checks small library pieces on fixed inputs: material design values and their error messages,
 * repeat and mileage string parsing, Simpson integration of x² over 0 to 3 (exact value 9), and
 * one-based access onto a zero-based matrix.
 */
using System;
using BridgeCal;
using CalveFen;
using CSharpAlgorithm.Algorithm;
using Xunit;

namespace Tests
{
    public class BridgeCalTests
    {
        [Fact]
        public void DesignValuesPerGrade()
        {
            var c = new Concreate("C40");
            Assert.Equal(18.4, c.fcd);
            Assert.Equal(2.01, new Concreate("C30标准").ftd);           // a standard grade gives its characteristic values
            Assert.Equal(0.60, Concreate.hnt_JiXian(new Concreate("C55"), new SteelBar("R235", 20, "")));
            Assert.Equal(330.0, new SteelBar("HRB400", 20, "").fsd);
            var p = new PreSteel { GuShu = 7 };
            // 7 strands of 139 each give 973.
            Assert.Equal(7 * 139.0, p.SumAraeMM);
            Assert.Equal("混凝土材料数据错误", Assert.Throws<Exception>(() => new Concreate("C99").fcd).Message);
            Assert.Equal("钢筋材料数据错误", Assert.Throws<Exception>(() => new SteelBar("X", 20, "").fsd).Message);
        }
    }

    public class ParseStringTests
    {
        [Fact]
        public void RepeatsExpandAndMileagesRoundTrip()
        {
            // "2*1.5" expands to two entries of 1.5, and the surrounding spaces are ignored.
            Assert.Equal(new[] { 1.5, 1.5, 3 }, ParseString.ParaseToDouble(" 2*1.5 3 "));
            // K12+345.6 is 12 × 1000 + 345.6 = 12345.6; formatting it back gives three decimals.
            Assert.Equal(12345.6, ParseString.ParaseToMile("K12+345.6"), 6);
            Assert.Equal("K12+345.600", ParseString.ParaseToMile(12345.6));
        }
    }

    public class IntegralTests
    {
        class Square : Integral { public override double Func(double x) => x * x; }

        [Fact]
        public void SimpsonOnASquare()
        {
            Assert.Equal(9.0, new Square().GetValueSimpson(0, 3, 1e-8), 6);
        }
    }

    public class MatrixB1Tests
    {
        [Fact]
        public void OneBasedIndicesMapOntoZeroBased()
        {
            var m = new MatrixB1(2, 3);
            // One-based (2,3) is zero-based (1,2). Column 4 does not exist in a 3-column matrix,
            // so SetColumn1 returns false.
            Assert.True(m.SetElement1(2, 3, 7));
            Assert.Equal(7, m.GetElement(1, 2));
            Assert.True(m.SetRow1(1, 4));
            Assert.Equal(4, m.GetElement1(1, 3));
            Assert.False(m.SetColumn1(4, 1));
        }
    }
}

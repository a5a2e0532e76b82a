using System;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using GARMERIO;
using GARMERIO.Command;
using Xunit;

namespace Tests
{
    public class PlugInTests
    {
        [Fact]
        public void InitializeThrowsTheExpiryMessage()
        {
            Host.NewDrawing();
            // Assert.Throws matches the exact type, so Initialize must throw a plain Exception; a
            // derived exception type would fail this test.
            var ex = Assert.Throws<Exception>(() => new MyApp().Initialize());
            Assert.Equal("该模块无法使用，请购买正版或联系技术支持。", ex.Message);
        }

        [Fact]
        public void AddEllipseDrawsOneEllipseAtThePickedCentre()
        {
            var doc = Host.NewDrawing("10,20");
            new TestEntity().AddEllipseMethod1();
            var e = Assert.Single(Host.Entities<Ellipse>(doc));
            Assert.Equal(new Point3d(10, 20, 0), e.Center);
            // The major axis is 30 along X and the ratio is 0.5, so the minor radius is 15.
            Assert.Equal(new Vector3d(30, 0, 0), e.MajorAxis);
            Assert.Equal(0.5, e.RadiusRatio);
        }
    }
}

/*
 * Exercises the plug-in's entry points against a test host. Initialization must refuse with a
 * fixed message. Every command-attributed method must take no parameters, and the gear-block
 * command must both record its data in the browser and draw a labelled elevation. The ellipse test
 * command must place one ellipse at the picked point. Each test starts from a fresh
 * Host.NewDrawing, whose string argument is the point the command is expected to pick.
 */
using System;
using System.Linq;
using System.Reflection;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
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
            // Assert.Throws demands exactly System.Exception, so a thrown subclass would fail this
            // test.
            var ex = Assert.Throws<Exception>(() => new MyApp().Initialize());
            Assert.Equal("该模块无法使用，请购买正版或联系技术支持。", ex.Message);
        }

        [Fact]
        public void TypedCommandsTakeNoArgumentsAndDrawTheBrowsersObjects()
        {
            // Scans every type in the plug-in assembly, covering public and non-public, instance
            // and static methods, for a CommandMethodAttribute declared on the method itself.
            var commands = typeof(MyApp).Assembly.GetTypes()
                .SelectMany(t => t.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static))
                .Where(m => m.IsDefined(typeof(CommandMethodAttribute), false));
            Assert.All(commands, m => Assert.Empty(m.GetParameters()));   // the host calls a command with no arguments
            var doc = Host.NewDrawing("0,0");
            GearBlockCommand.DrawGearBlockMethod();
            // Single fails if the browser's list holds no GearBlockData or more than one. The
            // expected label is the gear's name followed by the elevation suffix.
            var gear = (GearBlockData)BridgeBrowser.entities.Single(e => e is GearBlockData);
            Assert.Contains(Host.Entities<DBText>(doc), t => t.TextString == gear.name + "齿块立面");
        }

        [Fact]
        public void AddEllipseDrawsOneEllipseAtThePickedCentre()
        {
            var doc = Host.NewDrawing("10,20");
            new TestEntity().AddEllipseMethod1();
            // The pick of 10,20 becomes the centre (10,20,0). A major axis of 30 along X with
            // ratio 0.5 gives a minor radius of 15.
            var e = Assert.Single(Host.Entities<Ellipse>(doc));
            Assert.Equal(new Point3d(10, 20, 0), e.Center);
            Assert.Equal(new Vector3d(30, 0, 0), e.MajorAxis);
            Assert.Equal(0.5, e.RadiusRatio);
        }
    }
}

// Stand-in for AutoCAD's Autodesk.AutoCAD.Runtime (not the real product).
using System;

namespace Autodesk.AutoCAD.Runtime
{
    /// <summary>Names a method as a typed command; the host runs it by that name.</summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class CommandMethodAttribute : Attribute
    {
        public CommandMethodAttribute(string globalName) { GlobalName = globalName; }
        public string GlobalName { get; }
    }

    /// <summary>What the host calls when it loads and unloads a plug-in.</summary>
    public interface IExtensionApplication
    {
        void Initialize();
        void Terminate();
    }
}

// Stand-in for Prism 4 (Microsoft.Practices.Prism.MefExtensions, not served): exports a module
// class to MEF as IModule.
using System;
using System.ComponentModel.Composition;

namespace Microsoft.Practices.Prism.MefExtensions.Modularity
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class ModuleExportAttribute : ExportAttribute
    {
        public ModuleExportAttribute(Type moduleType)
            : base(typeof(Microsoft.Practices.Prism.Modularity.IModule))
        {
            ModuleType = moduleType;
        }

        public Type ModuleType { get; private set; }
    }
}

// Stand-in for Prism 4 (Microsoft.Practices.Prism, not served): initializes every IModule that a
// MEF container exports (the classes marked [ModuleExport]).
using System.ComponentModel.Composition.Hosting;

namespace Microsoft.Practices.Prism.Modularity
{
    public class ModuleManager : IModuleManager
    {
        private readonly CompositionContainer container;

        public ModuleManager(CompositionContainer container)
        {
            this.container = container;
        }

        public void Run()
        {
            foreach (IModule module in container.GetExportedValues<IModule>())
            {
                module.Initialize();
            }
        }
    }
}

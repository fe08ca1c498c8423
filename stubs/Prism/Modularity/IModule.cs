// Stand-in for Prism 4 (Microsoft.Practices.Prism, not served): a module the module manager initializes.
namespace Microsoft.Practices.Prism.Modularity
{
    public interface IModule
    {
        void Initialize();
    }
}

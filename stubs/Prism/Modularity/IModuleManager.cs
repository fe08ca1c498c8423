// Stand-in for Prism 4 (Microsoft.Practices.Prism, not served): IModuleManager.
namespace Microsoft.Practices.Prism.Modularity
{
    public interface IModuleManager
    {
        void Run();
    }
}

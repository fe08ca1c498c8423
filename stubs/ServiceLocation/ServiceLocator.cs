// Stand-in for Microsoft.Practices.ServiceLocation 1.x (not served): the namespace the code imports,
// handing on to the served CommonServiceLocator 2.0.5.
namespace Microsoft.Practices.ServiceLocation
{
    public static class ServiceLocator
    {
        public static CommonServiceLocator.IServiceLocator Current
        {
            get { return CommonServiceLocator.ServiceLocator.Current; }
        }

        public static void SetLocatorProvider(CommonServiceLocator.ServiceLocatorProvider newProvider)
        {
            CommonServiceLocator.ServiceLocator.SetLocatorProvider(newProvider);
        }
    }
}

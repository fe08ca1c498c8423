using System;
using System.Reflection;
using System.Xml;

namespace Lanvarex.Wfa.DataService
{
    /// <summary> 
    /// Reads XSD from an embedded resource 
    /// </summary> 
    public class EmbeddedResourceResolver : XmlUrlResolver
    {
        
        private Assembly _assembly;


        /// <summary> 
        /// Default constructor, assumes resources are stored in 
        /// the current assembly 
        /// </summary> 
        public EmbeddedResourceResolver()
        {
            _assembly = Assembly.GetExecutingAssembly();
        }


        /// <summary> 
        /// Provide a means of setting the source assembly.
        /// </summary> 
        /// <param name="assembly"></param> 
        public EmbeddedResourceResolver(Assembly assembly)
        {
            // Schemas are then looked up in the given assembly instead of the one holding this
            // resolver.
            _assembly = assembly;
        }

        /// <summary>
        /// Return an input stream to an embedded resource
        /// The Uri contains the file name WITH NO DIRECTORY STRUCTURE 
        /// </summary>
        public override object GetEntity(Uri absoluteUri, string role, Type ofObjectToReturn)
        {
            // Only the last URI segment is used as the manifest resource name, so any directory
            // part of a schema reference is ignored and the name must match the embedded resource
            // name exactly.
            return _assembly.GetManifestResourceStream(absoluteUri.Segments[absoluteUri.Segments.Length - 1]);
        }
    }
}

/*
 * Lets a scope chain switch style at its current element: Or keeps appending siblings there, while
 * And nests each new element inside the one before.
 */
using System.Xml;

namespace Velnonor.Licensing.Sentinel.Builders
{
    internal class HaspScopeBuilderBase
    {
        protected HaspScopeBuilder _builder;
        protected XmlElement _root;

        public HaspScopePlainBuilder Or()
        {
            return new HaspScopePlainBuilder(_builder, _root);
        }

        public HaspScopeNestedBuilder And()
        {
            return new HaspScopeNestedBuilder(_builder, _root);
        }
  
        /// <summary>
        /// Build the haspscope.
        /// </summary>
        /// <returns>Haspscope string.</returns>
        public virtual string Build()
        {
            // Calls the owning builder, whose override serializes the document.
            return _builder.Build();
        }
    }
}

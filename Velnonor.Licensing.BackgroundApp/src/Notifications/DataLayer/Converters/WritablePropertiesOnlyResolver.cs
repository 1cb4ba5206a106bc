/*
 * Makes Json.NET serialize only the properties it could also set when reading, which leaves
 * read-only and computed properties out of the output.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System.Reflection;

namespace Velnonor.Licensing.BackgroundApp.Notifications.DataLayer.Converters
{
    class WritablePropertiesOnlyResolver : DefaultContractResolver
    {
        protected override JsonProperty CreateProperty(MemberInfo member, Newtonsoft.Json.MemberSerialization memberSerialization)
        {
            JsonProperty property = base.CreateProperty(member, memberSerialization);
            property.ShouldSerialize = _ => property.Writable;
            return property;
        }
    }
}

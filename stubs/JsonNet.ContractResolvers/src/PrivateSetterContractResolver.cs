// Stand-in for the JsonNet.ContractResolvers library, which no registry here serves: only
// PrivateSetterContractResolver, over Newtonsoft.Json's DefaultContractResolver.
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace JsonNet.ContractResolvers
{
    /// <summary>
    /// Lets Newtonsoft.Json deserialize into properties whose setter is not public
    /// (private, protected or internal), which the default resolver leaves untouched.
    /// </summary>
    public class PrivateSetterContractResolver : DefaultContractResolver
    {
        protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
        {
            var property = base.CreateProperty(member, memberSerialization);
            if (!property.Writable && member is PropertyInfo propertyInfo)
                property.Writable = propertyInfo.GetSetMethod(true) != null;
            return property;
        }
    }
}

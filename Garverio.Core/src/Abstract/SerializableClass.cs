/*
 * Base class whose ToJson and ToXml pass the instance itself to the shared JSON and XML helpers.
 */
using Garverio.Core.Helpers;
using System.Xml.Serialization;

namespace Garverio.Core.Abstract
{
    public abstract class SerializableClass : object
    {
        public string ToJson() => JsonHelper.Serialize(this);

        public string ToXml() => XmlHelper.Serialize(this, new XmlSerializerNamespaces(), false, false, true);
    }
}

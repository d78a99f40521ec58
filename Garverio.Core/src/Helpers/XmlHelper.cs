using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace Garverio.Core.Helpers
{
    /// <summary>
    /// Static helpers for namespace stripping, XmlSerializer round trips, XSD validation and pretty
    /// printing of XML text.
    /// </summary>
    public static class XmlHelper
    {
        /// <summary>
        /// Serializers built with a root name, one per type and name: each one generates an assembly
        /// that is never unloaded.
        /// </summary>
        private static readonly ConcurrentDictionary<Tuple<Type, string>, XmlSerializer> rootSerializers = new ConcurrentDictionary<Tuple<Type, string>, XmlSerializer>();

        /// <summary>
        /// Removes the namespaces fron xml.
        /// </summary>
        /// <param name="xmlContent">Content of the XML.</param>
        public static XElement RemoveAllNamespaces(string xmlContent)
        {
            return RemoveAllNamespaces(XElement.Parse(xmlContent));
        }

        /// <summary>
        /// Removes the namespaces fron xml.
        /// </summary>
        /// <param name="root">The root.</param>
        public static XElement RemoveAllNamespaces(XElement root)
        {
            // Rebuilds the tree by local name only, so every namespace is dropped; attributes are
            // not copied, and an element with child elements keeps only those children, losing any
            // mixed text.
            return new XElement(root.Name.LocalName, root.HasElements ? root.Elements().Select(el => RemoveAllNamespaces(el)) : (Object)root.Value);
        }

        /// <summary>
        /// Serializes the specified object.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <param name="ns">The ns.</param>
        /// <param name="omitXmlDeclaration">if set to <c>true</c> [omit XML declaration].</param>
        /// <param name="omitEncodingHeade">if set to <c>true</c> [omit encoding heade].</param>
        public static string Serialize(object obj, XmlSerializerNamespaces ns, bool omitXmlDeclaration = false, bool omitEncodingHeade = false, bool indent = true)
        {
            // XmlWriter over a StringBuilder writes UTF-16 text, so the Encoding setting has no
            // effect on the characters; the encoding name comes from the hand-written declaration
            // below.
            var builder = new StringBuilder();
            var serializer = new XmlSerializer(obj.GetType());
            using (XmlWriter writer = XmlWriter.Create(builder, new XmlWriterSettings { OmitXmlDeclaration = omitXmlDeclaration, Indent = indent, Encoding = Encoding.UTF8}))
            {
                // When omitXmlDeclaration is false and this flag is false too, the writer may
                // produce its own declaration as well as this one, so callers normally set both
                // together.
                if (!omitEncodingHeade)
                {
                    writer.WriteProcessingInstruction("xml", "version=\"1.0\" encoding=\"UTF-8\"");
                }

                // With no namespaces given, the empty prefix mapping stops the serializer from
                // adding the default xsi and xsd declarations to the root.
                if (ns == null)
                {
                    var emptyNamespaces = new XmlSerializerNamespaces();
                    emptyNamespaces.Add(string.Empty, string.Empty);
                    serializer.Serialize(writer, obj, emptyNamespaces);
                }
                else
                {
                    serializer.Serialize(writer, obj, ns);
                }
               
            }

            return builder.ToString();
        }

        /// <summary>
        /// Deserializes the specified XML.
        /// </summary>
        /// <param name="xml">The XML.</param>
        /// <param name="type">The type.</param>
        public static Object Deserialize(string xml, Type type)
        {
            // The stream is never disposed; being a MemoryStream, it holds no outside resource.
            var xmlstream = new MemoryStream(StringHelper.StringToUTF8ByteArray(xml));
            var serializer = new XmlSerializer(type);
            return serializer.Deserialize(xmlstream);
        }

        /// <summary>
        /// Deserializes the specified XML.
        /// </summary>
        /// <param name="xmlContent">Content of the XML.</param>
        /// <param name="type">The type.</param>
        /// <param name="xmlRottAttribute">The XML rott attribute.</param>
        public static Object Deserialize(string xmlContent, Type type, string xmlRottAttribute)
        {
            var xmlstream = new MemoryStream(StringHelper.StringToUTF8ByteArray(xmlContent));
            // The root name given here replaces any XmlRoot name declared on the type, so input
            // with a differently named root fails to deserialize.
            var serializer = rootSerializers.GetOrAdd(Tuple.Create(type, xmlRottAttribute), key => new XmlSerializer(key.Item1, new XmlRootAttribute(key.Item2)));
            return serializer.Deserialize(xmlstream);
        }

        /// <summary>
        /// Xsds the validate schema. (It works only with defalut namespace xml schema)
        /// Validate the xmlContent against xsd schema.
        /// </summary>
        /// <param name="xmlContent">Content of the XML.</param>
        /// <param name="xsdSchema">The XSD schema stream.</param>
        public static void XsdValidateSchema(string xmlContent, Stream xsdSchema)
        {
            // Only schemas in the default namespace are supported, since the schema is added with
            // a null target namespace.
            using (XmlReader streamXsd = XmlReader.Create(xsdSchema))
            {
                XmlDocument xml = new XmlDocument();
                xml.LoadXml(xmlContent);
                xml.Schemas.Add(null, streamXsd);
                // A null handler makes the first validation error throw instead of being
                // collected.
                xml.Validate(null);
            }
        }

        /// <summary>
        /// Formats the XML.
        /// </summary>
        /// <param name="xml">The XML.</param>
        public static string FormatXml(string xml)
        {
            // Input that does not parse is returned unchanged, so the caller cannot tell formatted
            // output from invalid XML.
            try
            {
                XDocument doc = XDocument.Parse(xml);
                return doc.ToString();
            }
            catch (Exception)
            {
                return xml;
            }
        }

    }
}

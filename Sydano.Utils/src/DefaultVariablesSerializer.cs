/*
 * Converts objects of a reference type to and from XML text through XmlSerializer, using UTF-8 in
 * both directions. Serialize and Deserialize are inverses. SerializeCompact writes unindented XML
 * with no declaration, and a single "p" namespace prefix replaces the serializer's default ones.
 */
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace Sydano.Utils
{
    public class DefaultVariablesSerializer<T> : ISydanoVariablesSerializer<T> where T : class
    {
        /// <summary>
        /// These static fields are shared by every instance of the same closed type T, while each
        /// instance builds its own XmlSerializer.
        /// </summary>
        private static readonly Encoding _encoding;
        private static readonly XmlSerializerNamespaces _namespaces;
        private static readonly XmlWriterSettings _compactSettings;

        private readonly XmlSerializer _serializer = new XmlSerializer(typeof(T));

        static DefaultVariablesSerializer()
        {
            _encoding = Encoding.UTF8;
            _namespaces = new XmlSerializerNamespaces();
            _namespaces.Add("p",".");
            _compactSettings = new XmlWriterSettings
            {
                Indent = false,
                NewLineOnAttributes = false,
                OmitXmlDeclaration = true,
                Encoding = _encoding
            };
        }

        public T Deserialize(string str)
        {
            using (var ms = new MemoryStream(_encoding.GetBytes(str)))
            {
                // Throws if the text is not XML that matches T.
                return (T)_serializer.Deserialize(ms);
            }
        }

        public string Serialize(T value)
        {
            using (var ms = new MemoryStream())
            {
                _serializer.Serialize(ms, value);
                return _encoding.GetString(ms.ToArray());
            }
        }

        public string SerializeCompact(T value)
        {
            using (var ms = new MemoryStream())
            {
                using (var writer = XmlWriter.Create(ms, _compactSettings))
                {
                    _serializer.Serialize(writer, value, _namespaces);
                }
                // The writer is disposed before ToArray so its buffered output reaches the stream.
                return _encoding.GetString(ms.ToArray());
            }
        }
    }
}

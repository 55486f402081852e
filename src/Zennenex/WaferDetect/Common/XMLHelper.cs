/*
 * Converts between objects and XML nodes with XmlSerializer, so that settings can be read from a
 * host's XML and handed back to it.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

namespace Zennenex.WaferDetect.Common
{
    public static class XMLHelper
    {
        /// <summary>
        /// 节点反序列化为对象；节点为空或不是该类型时返回null
        /// </summary>
        public static object XMLToObject(XmlNode node, Type type)
        {
            // A missing node gives null without creating a serializer.
            if (node == null) return null;
            try
            {
                return new XmlSerializer(type).Deserialize(new XmlNodeReader(node));
            }
            catch (InvalidOperationException)
            {
                // An element that doesn't match the type makes Deserialize throw
                // InvalidOperationException, which is reported the same way as a missing node.
                return null;
            }
        }

        /// <summary>
        /// 对象序列化为XML，返回根节点
        /// </summary>
        public static XmlNode ObjectToXML(object obj)
        {
            var doc = new XmlDocument();
            using (var writer = doc.CreateNavigator().AppendChild())
            {
                new XmlSerializer(obj.GetType()).Serialize(writer, obj);
            }

            // The returned node belongs to a new document, so a caller has to import it before
            // placing it in another document.
            return doc.DocumentElement;
        }
    }
}

/*
 * Parses XML text with System.Xml into a tree of Xml objects. Each object keeps its XmlNode, its
 * parent in Pev, its attributes as ValueBase text, and its children in Next keyed by tag name,
 * with repeated names numbered. The indexer looks up a child by that key and returns null when the
 * key is absent, so a path can be walked one step at a time.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml;

namespace Meltenix.Transcoding
{
    public class Xml
    {
        public string Name;
        public XmlNode Node;
        Xml _Pev;

        public Dictionary<string, Xml> Next;
        public Dictionary<string, ValueBase> Attributes;
        public bool Success = true;

        public Xml(string data)
        {
            XmlDocument doc = new XmlDocument();
            // A null XmlResolver keeps LoadXml from resolving external resources such as DTDs.
            doc.XmlResolver = null;
            try
            {
                doc.LoadXml(data);
            }
            catch
            {
                // After a parse failure Name holds the raw input and Success is false.
                Name = data;
                Success = false;
            }
            if (doc.ChildNodes.Count > 0)
            {
                // The document's last child is taken as the root, which passes over a leading XML
                // declaration or comment.
                Node = doc.ChildNodes[doc.ChildNodes.Count - 1];
                Name = Node.Name;
                Next = CreateNextData(Node.ChildNodes);
                Attributes = CreateAttributesData(Node.Attributes);
            }
        }

        public Xml(XmlNode data, Xml p)
        {
            Name = data.Name;
            Node = data;
            _Pev = p;
            // Children are built only when the node has child nodes; a leaf leaves
            // Next null, so the enumerator needs Next to be non-null.
            Attributes = CreateAttributesData(Node.Attributes);
            if (data.ChildNodes.Count > 0)
            {
                Next = CreateNextData(data.ChildNodes);
            }
        }
        public Xml Pev
        {
            get
            {
                return _Pev;
            }
        }
        public Xml this[string index]
        {
            get
            {
                if (Next != null && Next.ContainsKey(index))
                {
                    return Next[index];
                }
                else
                {
                    return null;
                }
            }
        }

        Dictionary<string, ValueBase> CreateAttributesData(XmlAttributeCollection list)
        {
            // Text and other non-element nodes have no attribute collection, so their Attributes
            // stays null.
            if (list == null) { return null; }
            var d = new Dictionary<string, ValueBase>();
            foreach (XmlAttribute t in list)
            {
                d[t.Name] = t.InnerXml;
            }
            return d;
        }

        /// <summary>
        /// Repeated child names get a counter: three &lt;item&gt; children are keyed "item",
        /// "item1" and "item2". Text children appear under "#text".
        /// </summary>
        Dictionary<string, Xml> CreateNextData(XmlNodeList list)
        {
            Dictionary<string, Xml> dic = new Dictionary<string, Xml>();
            Dictionary<string, int> diciInt = new Dictionary<string, int>();
            foreach (XmlNode item in list)
            {
                string name = item.Name;
                if (!diciInt.ContainsKey(item.Name))
                {
                    diciInt[item.Name] = 0;
                }
                else
                {
                    diciInt[item.Name]++;
                    name += diciInt[item.Name];
                }
                dic[name] = new Xml(item, this);
            }
            return dic;
        }
        public IEnumerator GetEnumerator()
        {
            return Next.Values.GetEnumerator();
        }
        public override string ToString()
        {
            // InnerXml is the content between the node's tags, not the tags themselves. Without a
            // Node, ToString falls back to Name.
            if (Node != null)
            {
                return Node.InnerXml;
            }
            else
            {
                return Name;
            }
        }
        public static implicit operator string(Xml a)
        {
            return a.ToString();
        }
        public static implicit operator Xml(string a)
        {
            return new Xml(a);
        }
    }
}

/*
 * Loads an XML text asset from Resources under XMLData/ and keeps the nodes matching a stored
 * XPath, along with their count. SetNodes_Path must be called before ReadFile, because Load
 * selects with whatever path is set at that moment.
 */
using System.Xml;
using UnityEngine;
using UnityEngine.UI;

public class LoadXML : MonoBehaviour
{
    public XmlNodeList ListNote;
    private int NodeCount;
    private string savePath = "XMLData/";
    private string Nodes_Path = string.Empty; //Count计算用的.

    public void SetNodes_Path(string InPath)
    {
        Nodes_Path = InPath;
    }

    public int GetNodeCount()
    {
        return NodeCount;
    }

    public void ReadFile(string InFileName)
    {
        TextAsset textAsset = (TextAsset)Resources.Load(savePath + InFileName, typeof(TextAsset));
        Load(textAsset.text);
    }

    private void Load(string InXmL)
    {
        XmlDocument xmlDoc = new XmlDocument();
        // External resolution is turned off, so no DTD or external entity is fetched while
        // parsing.
        xmlDoc.XmlResolver = null;
        xmlDoc.LoadXml(InXmL);

        ListNote = xmlDoc.SelectNodes(Nodes_Path);
        NodeCount = ListNote.Count;
    }
}

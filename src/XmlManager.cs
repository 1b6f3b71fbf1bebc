/*
 * Reads point lists from an XML file into a shared static list and can append new ones in the same
 * format. Start calls LoadXmlOwn once, which resolves the platform path through GetFilepath, then
 * turns each child of the "objects" root into a List<Vector3> and adds it to
 * RandonLight._RandomVectorList. updateXMLOwn writes a new child with one "x,y" string per point,
 * so the next load picks it up as one more list. LoadXml and updateXML work instead on a path
 * under Resource/Data, collecting dialogue lines or rewriting attributes in place.
 */
using UnityEngine;
using System.Collections;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Collections.Generic;
using System.Globalization;

public class XmlManager : MonoBehaviour {

	public bool isUpdate;

	/// <summary>
	/// Filled only by LoadXml, with entries like "a: hello" from the object whose id is "1".
	/// </summary>
	ArrayList Adialogue = new ArrayList();
	ArrayList Bdialogue = new ArrayList();
	ArrayList mytest=new ArrayList();
	public List<List<Vector3>> _tessssss=new List<List<Vector3>>();
	
	void Start () {
		LoadXmlOwn();
	}
	/// <summary>  
	/// 读取XML  
	/// </summary>  
	void LoadXml(){
        XmlDocument xmlDoc = new XmlDocument();
		// IgnoreComments keeps comment nodes out of ChildNodes; the foreach loops cast every child
		// to XmlElement, so a comment child would throw InvalidCastException.
		XmlReaderSettings settings = new XmlReaderSettings();
		settings.IgnoreComments = true; //忽略文档里面的注释  
		string path = Application.dataPath + "/Resource/Data/testData.xml";
        XmlReader reader = XmlReader.Create(path, settings);
        xmlDoc.Load(reader);

        // SelectSingleNode returns null when there is no "objects" root, and reading ChildNodes
        // then throws NullReferenceException.
        XmlNodeList nodeList = xmlDoc.SelectSingleNode("objects").ChildNodes;

        foreach (XmlElement xn1 in nodeList){
            if(xn1.GetAttribute("id") =="1"){
                foreach (XmlElement xn2 in xn1.ChildNodes){
                    if(xn2.GetAttribute("name") == "a"){
                        Adialogue.Add(xn2.GetAttribute("name") + ": " + xn2.InnerText);
                    }
                    else if(xn2.GetAttribute("name") == "b"){
                        Bdialogue.Add(xn2.GetAttribute("name") + ": " + xn2.InnerText);
                    }
                }
            }
        }
        print(xmlDoc.OuterXml);

	}
    /// <summary>  
    /// 获取文件路径  
    /// </summary>  
    string GetFilepath(string Filename)
    {
        string path;
        //根据平台来确定路径  
        switch (Application.platform)
        {
            //以下是各个平台的配置文件目录,可以按需要添加    
            //安卓  
            case RuntimePlatform.Android:
                path = "jar:file://" + Application.dataPath + "!/assets/" + Filename + ".xml";
                break;
            case RuntimePlatform.WindowsPlayer:
                path = Application.dataPath + "/Raw/" + Filename + ".xml";
                break;
            //苹果  
            case RuntimePlatform.IPhonePlayer:
                path = "file://" + Application.dataPath + "/" + Filename + ".xml";
                break;
            //运行平台  
            default:
                path = "file://" + Application.dataPath + "/" + Filename + ".xml";
                break;
        }
        //输出路径  
        Debug.Log(path);
        return path;
    }
    void LoadXmlOwn()
    {
		XmlDocument xmlDoc = new XmlDocument();
		XmlReaderSettings settings = new XmlReaderSettings();
		settings.IgnoreComments = true; //忽略文档里面的注释  
		string path = GetFilepath("testData");
		XmlReader reader = XmlReader.Create(path, settings);
		xmlDoc.Load(reader);
		reader.Close();
		XmlNodeList nodeList = xmlDoc.SelectSingleNode("objects").ChildNodes;

        foreach (XmlElement xn1 in nodeList)
        {
            List<Vector3> _tempVector3 = new List<Vector3>();
            foreach (XmlElement xn2 in xn1.ChildNodes)
            {
                string _tempString = xn2.InnerText;
                // Text with no comma throws on index 1, and parts after the second are ignored.
                // Numbers are read with a point as the decimal separator, whatever the culture, as
                // updateXMLOwn writes them.
                string[] _coords = _tempString.Split(',');
                Vector3 _tempVector = new Vector3(float.Parse(_coords[0], CultureInfo.InvariantCulture), float.Parse(_coords[1], CultureInfo.InvariantCulture), 0f);
                _tempVector3.Add(_tempVector);
            }
            // Appends rather than replaces, so the i-th element under "objects" becomes the i-th
            // list added by this call.
            RandonLight._RandomVectorList.Add(_tempVector3);
        }

		print(xmlDoc.OuterXml);
	}
	void Update () {
		if(isUpdate){
			isUpdate=false;
		}
	}

	void updateXML(){
        string path = Application.dataPath + "/Resource/Data/testData.xml";
        if(File.Exists(path))
        {
			XmlDocument xmlDoc = new XmlDocument();
            // With no resolver, Load does not fetch external resources, such as a DTD, that the
            // file refers to.
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(path);
            XmlNodeList nodeList = xmlDoc.SelectSingleNode("objects").ChildNodes;

            foreach (XmlElement xn1 in nodeList)    //此处是循环取出object中的属性，就是id值
            {
                if(xn1.GetAttribute("id") =="1"){
                    xn1.SetAttribute("id","5");
                }
                // This check reads the id after the rename above, so an element renamed from "1"
                // to "5" is not matched here.
                if(xn1.GetAttribute("id") =="2"){
                    foreach (XmlElement xn2 in xn1.ChildNodes)
                    {
                        if(xn2.GetAttribute("map") == "abc"){
                            xn2.SetAttribute("map",@"df");

                            xn2.InnerText = "我成功改变了你";
                        }
                    }
                }


            }
            xmlDoc.Save(path);
        }
    }
    /// <summary>
    /// Appends one &lt;dict Type="string"&gt; holding one "x,y" &lt;string&gt; per point, the
    /// format LoadXmlOwn reads, in the file it reads (GetFilepath). z is dropped, so (1.5, 2, 0) is
    /// written as "1.5,2" in any culture. Nothing happens if the file is missing.
    /// </summary>
    public void updateXMLOwn(List<Vector3> _pointVector3s)
    {
        string path = new System.Uri(GetFilepath("testData")).LocalPath;
        if (File.Exists(path))
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(path);
            XmlNodeList nodeList = xmlDoc.SelectSingleNode("objects").ChildNodes;
            XmlElement ownXmlElement = xmlDoc.CreateElement("dict");
            ownXmlElement.SetAttribute("Type", "string");

            for(int i=0;i<_pointVector3s.Count;i++)
            {
                Vector3 _point = _pointVector3s[i];
                XmlElement _xmlElement = xmlDoc.CreateElement("string");
                string _tempstring = _point.x.ToString(CultureInfo.InvariantCulture) + "," + _point.y.ToString(CultureInfo.InvariantCulture);
                _xmlElement.InnerText = _tempstring;
                ownXmlElement.AppendChild(_xmlElement);
                XmlNode root = xmlDoc.SelectSingleNode("objects");
                // AppendChild on a node already in the tree moves it, so the loop ends with one
                // dict at the end of the root; an empty list appends nothing, but the file is
                // still saved.
                root.AppendChild(ownXmlElement);
            }
            xmlDoc.Save(path);

        }
    }
}

/*
 * Reads XML files into static string arrays. Parse fills four parallel gun arrays from the records
 * under the document's last top-level node, and the index accessors read them back. LoadChatData
 * separately fills chatDatas with each record's text.
 */
using UnityEngine;
using System.Xml;

public static class XMLParser {
	
	private static XmlDocument theDoc;
	private static XmlNode theRoot;
	
	private static string[] gunNames;
	private static string[] gunPowers;
	private static string[] gunSpeeds;
	private static string[] gunWeights;
	
	private static int theLength;
	
	public static string[] chatDatas;
	
	//지정한 파일을 불러오는 함수.
	public static void Parse(string fileName) {
		theDoc = new XmlDocument();
		// A null resolver keeps Load from fetching external DTDs or entities.
		theDoc.XmlResolver = null;
		theDoc.Load(fileName);
		// LastChild is the final top-level node, which is the root element when nothing follows
		// it.
		theRoot = theDoc.LastChild;
		
		//xml에 데이터가 있다면
		if(theRoot.HasChildNodes == true) {
			theLength = theRoot.ChildNodes.Count;
			
			//각각의 정보를 저장할 것을 마련해 놓고, 거기에다가 Xml 파일에서 불러온 내용을 저장시킨다.
			gunNames = new string[theLength];
			gunPowers = new string[theLength];
			gunSpeeds = new string[theLength];
			gunWeights = new string[theLength];
			
			//각각의 정보를 저장하기.
			for(int i=0; i<theLength; ++i) {
				// Each record's first four child nodes give name, power, speed and weight, in that
				// order. A record with fewer children makes this throw.
				gunNames[i] = theRoot.ChildNodes[i].ChildNodes[0].InnerText;
				gunPowers[i] = theRoot.ChildNodes[i].ChildNodes[1].InnerText;
				gunSpeeds[i] = theRoot.ChildNodes[i].ChildNodes[2].InnerText;
				gunWeights[i] = theRoot.ChildNodes[i].ChildNodes[3].InnerText;
			}
		}		
	}
	
	/// <summary>
	/// The index runs from 0 to the record count minus one. With 5 records, Name(3) returns the
	/// fourth record's name.
	/// </summary>
	public static string Name(int index) {
		return gunNames[index];
	}
	
	public static string Power(int index) {
		return gunPowers[index];
	}
	
	public static string Speed(int index) {
		return gunSpeeds[index];
	}
	
	public static string Weight(int index) {
		return gunWeights[index];
	}
	
	public static void LoadChatData(string fileName) {
		XmlDocument xDoc = new XmlDocument();
		xDoc.XmlResolver = null;

		xDoc.Load(fileName);

		XmlNode dataRoot = xDoc.LastChild;

		int dataLength = dataRoot.ChildNodes.Count;
		//각각의 정보를 저장할 것을 마련해 놓고, 거기에다가 Xml 파일에서 불러온 내용을 저장시킨다.
		chatDatas = new string[dataLength];

		for(int i=0; i<dataLength; ++i) {
			chatDatas[i] = dataRoot.ChildNodes[i].InnerText;
		}
	}
}

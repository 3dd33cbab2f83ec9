/*
 * Writes a fixed, indented XML skeleton to test130408.xml at start. Its segments root holds
 * numbered segments, each with look and up direction vectors, a chain length and numbered
 * origRotation entries with x, y, z and w children. Every value is a literal text such as _x.
 */
using UnityEngine;
using System.Text;					// 인코딩을 사용하기 위하여.
using System.Xml;

public class XMLTest130408 : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		// These counts set how many segment and origRotation elements are written, numbered from
		// 0. A count of 2 gives segment0 and segment1.
		int tempSegCount = 2;
		int tempOrgRotCount = 4;
		// 최초 인코딩 xml 작성기를 생성할때 인코딩을 정해 주어야 한다.
		XmlTextWriter xml = new XmlTextWriter("test130408.xml", Encoding.UTF8);
		
		// Indented output puts each element on its own nested line.
		xml.Formatting = Formatting.Indented;
		
		xml.WriteStartDocument();	// <?xml version="1.0" encoding="utf-8"?>
		xml.WriteStartElement("segments");
		for(int i=0; i<tempSegCount; ++i) {
			xml.WriteStartElement("segment" + i.ToString());
			
			xml.WriteStartElement("refLookDir");
			xml.WriteStartElement("x");
			xml.WriteString("_x");
			xml.WriteEndElement();
			xml.WriteStartElement("y");
			xml.WriteString("_y");
			xml.WriteEndElement();
			xml.WriteStartElement("z");
			xml.WriteString("_z");
			xml.WriteEndElement();
			// Each WriteEndElement closes the innermost open element, so the end calls must mirror
			// the starts.
			xml.WriteEndElement();
			
			xml.WriteStartElement("refUpDir");
			xml.WriteStartElement("x");
			xml.WriteString("_x");
			xml.WriteEndElement();
			xml.WriteStartElement("y");
			xml.WriteString("_y");
			xml.WriteEndElement();
			xml.WriteStartElement("z");
			xml.WriteString("_z");
			xml.WriteEndElement();
			xml.WriteEndElement();
			
			xml.WriteStartElement("chainLength");
			xml.WriteString("_chainLength");
			xml.WriteEndElement();
			
			xml.WriteStartElement("origRotations");
			for(int j=0; j<tempOrgRotCount; ++j) {
				xml.WriteStartElement("origRotation" + j.ToString());
				xml.WriteStartElement("x");
				xml.WriteString("_x");
				xml.WriteEndElement();
				xml.WriteStartElement("y");
				xml.WriteString("_y");
				xml.WriteEndElement();
				xml.WriteStartElement("z");
				xml.WriteString("_z");
				xml.WriteEndElement();
				xml.WriteStartElement("w");
				xml.WriteString("_w");
				xml.WriteEndElement();
				xml.WriteEndElement();
			}
			xml.WriteEndElement();
			
			xml.WriteEndElement();
		}
		
		xml.WriteEndElement();
		// WriteEndDocument closes any elements that are still open.
		xml.WriteEndDocument();
		
		// Close releases the file. The path is relative to the process working directory.
		xml.Flush();
		xml.Close();
	}
}

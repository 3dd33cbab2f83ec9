using UnityEngine;

public class XMLTest : MonoBehaviour {
	string name;
	string power;
	string speed;
	string weight;
	
	// Use this for initialization
	void Start () {
		//불러오기.
		XMLParser.Parse("theXml.xml");
		
		//3번 데이터만 읽기.
		int index = 3;
		name = XMLParser.Name(index);
		power = XMLParser.Power(index);
		speed = XMLParser.Speed(index);
		weight = XMLParser.Weight(index);
		
		//콘솔창에 출력.
		print(name + "/" + power + "/" + speed + "/" + weight + "/");
	}
}

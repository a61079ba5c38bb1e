using System.Xml;
using UnityEngine;

public class StringXmlParser {

	/***
	 * 언어 내용 Data를 가지고 있는 Xml의 파일을 로드해서 파싱한다. 
	 * @filePath 파일경로 
	 */
	public void XmlParsing_FileLoad(string filePath)
	{
		// The path is relative to Resources, without extension. A missing asset gives null here.
		TextAsset xmlData = ((TextAsset)Resources.Load(filePath));
		Parsing(xmlData.text);
	}
	
	/***
	 * Xml파일을 읽어 Dictionary 배열에 매칭 시킨다.
	 * @txt TextAsset에서 읽은 xml Data txt 파일
	 */
	private void Parsing(string txt)
	{
		//Loading the XML file
		XmlDocument xmlDoc = new XmlDocument();
		// With no resolver, external DTDs or entities are never fetched while loading.
		xmlDoc.XmlResolver = null;
		xmlDoc.LoadXml(txt);

		XmlNodeList nodes = xmlDoc.GetElementsByTagName("language");
		
		// The table is rebuilt from empty. A duplicate id throws from Add.
		GameUtil.textDic.Clear();			
		for (int j = 0; j < nodes.Count; j++) 
		{
			for (int i = 0; i < nodes[j].ChildNodes.Count; i++) 
			{
				string strID = null, strContent = null; 
				XmlAttributeCollection attributes = nodes[j].ChildNodes[i].Attributes; //id Data 
				
				for(int k=0; k< attributes.Count; k++) 
				{
					if(attributes[k].Name == "id") 
					{
						strID = attributes[k].InnerText;
						break;
					}
				}
				strContent = nodes[j].ChildNodes[i].InnerText; //Xml에 넣어준 텍스트 Data
				
				if(strID != null && strContent != null)
				{
				GameUtil.textDic.Add(strID,strContent);
				}
			}
		}
	}

	/***
	 * Xml파일을 읽어 Txt파일의 Data를 Dictionary 배열에 매칭 시킨다.
	 * @xmlPath, txtPath 각각 xml, txt 파일의 경로 
	 */
	public void ParingFildLoad_txtMatchXml(string xmlPath, string txtPath) 
	{
		TextAsset textData = ((TextAsset)Resources.Load(txtPath));
		// The nth line of the text file pairs with the nth id, in document order. CRLF files read
		// the same.
		string[] txtStrArr = textData.text.Replace("\r\n", "\n").Split('\n');
		
		int sevCount = 0;
		
		TextAsset xmlData = ((TextAsset)Resources.Load(xmlPath));
		//Loading the XML file
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.XmlResolver = null;
		xmlDoc.LoadXml(xmlData.text);

		XmlNodeList nodes = xmlDoc.GetElementsByTagName("language");
		
		GameUtil.textDic.Clear();			
		for (int j = 0; j < nodes.Count; j++) 
		{
			for (int i = 0; i < nodes[j].ChildNodes.Count; i++) 
			{
				string strID = null, strContent = null; 
				XmlAttributeCollection attributes = nodes[j].ChildNodes[i].Attributes; //id Data 
				
				for(int k=0; k< attributes.Count; k++) 
				{
					if(attributes[k].Name == "id") 
					{
						strID = attributes[k].InnerText;
						break;
					}
				}
				strContent = nodes[j].ChildNodes[i].InnerText; //Xml에 넣어준 텍스트 Data
				
				if(strID != null && strContent != null)
				{
					// Once the text lines run out, the XML text is used instead and an error is
					// logged for each such id.
					if(sevCount >= txtStrArr.Length){
						GameUtil.textDic.Add(strID,strContent);//Text 없으면 Xml로
						Debug.LogError("xml parsing error");
						continue;
					}
					GameUtil.textDic.Add(strID,txtStrArr[sevCount++]);
				}
			}
		}		
	}
}

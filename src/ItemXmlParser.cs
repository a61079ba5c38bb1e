/*
 * Loads an XML TextAsset from Resources and turns each "index" element into a WeaponAttribution or
 * an ArmorAttribution, appending it to the matching public list. The lists are never cleared, so
 * loading the same file twice duplicates its entries. Both parsers follow the same pattern: take
 * the id from the element's first attribute, then match its child elements by lower-cased name.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class ItemXmlParser : MonoBehaviour {
	public List<WeaponAttribution> weaponAttList = new List<WeaponAttribution>();
	public List<ArmorAttribution> armorAttList = new List<ArmorAttribution>();

	/// <summary>
	/// kind must be exactly "weapon" or "armor". Any other value parses nothing. Each entry parsed
	/// is added to weaponAttList or armorAttList.
	/// </summary>
	public void XmlParsing_FileLoad(string filePath, string kind) {
		// Resources.Load returns null when nothing exists at filePath, and the cast then leaves
		// xmlData null. Reading .text below would then throw before any parsing starts.
		TextAsset xmlData = ((TextAsset)Resources.Load(filePath));
		if(kind == "weapon") {
			WeaponParsing(xmlData.text);
			
		} else if(kind == "armor") {
			ArmorParsing(xmlData.text);
		}
	}
	
	private void WeaponParsing(string txt) {
		XmlDocument xmlDoc = new XmlDocument();
		// With no resolver set, external DTDs and entities referenced by the text are not fetched.
		xmlDoc.XmlResolver = null;
		xmlDoc.LoadXml(txt);
		
		// GetElementsByTagName finds "index" elements at any depth in the document, in document
		// order, not only direct children of the root.
		XmlNodeList nodeList = xmlDoc.GetElementsByTagName("index");
		
		for(int i=0; i< nodeList.Count; i++) {
			WeaponAttribution weaponAtt = new WeaponAttribution();
			
			XmlAttributeCollection xmlAttributes = nodeList[i].Attributes;
			// The first attribute is taken whatever its name, so every index element needs at
			// least one attribute, with the id first.
			weaponAtt.id = xmlAttributes[0].InnerText;
			
			for(int j=0; j< nodeList[i].ChildNodes.Count; j++) {
				XmlNode node = nodeList[i].ChildNodes[j];
				// Lower-casing makes the match case-insensitive, so <MagazineCapa> and
				// <magazinecapa> both fill magazineCapa. Unknown child names are skipped. A
				// repeated child overwrites the earlier value. A missing child leaves the field at
				// null or 0.
				string str = node.Name.ToLower();
				if(str == "type") {
					weaponAtt.type = node.InnerText;
				} else if(str == "category") {
					weaponAtt.category = node.InnerText;
				} else if (str == "name") {
					weaponAtt.name = node.InnerText;
				} else if(str == "magazinecapa") {
					// Convert.ToInt32 throws FormatException on text such as "1.5" or an empty
					// element. That stops the whole parse, and only the entries completed before
					// it stay in the list.
					weaponAtt.magazineCapa = Convert.ToInt32(node.InnerText);
				} else if(str == "maxmagazine") {
					weaponAtt.maxmagazine = Convert.ToInt32(node.InnerText);
				} else if(str == "mindamage") {
					weaponAtt.minDamage = Convert.ToInt32(node.InnerText);
				} else if(str == "maxdamage") {
					weaponAtt.maxDamage = Convert.ToInt32(node.InnerText);
				} else if(str == "firingrange") {
					weaponAtt.firingRange = Convert.ToInt32(node.InnerText);
				} else if(str == "rateoffire") {
					weaponAtt.rateOfFire = Convert.ToInt32(node.InnerText);
				} else if(str == "downspeed") {
					weaponAtt.downSpeed = Convert.ToInt32(node.InnerText);
				} else if(str == "accuracy") {
					weaponAtt.accuracy = Convert.ToInt32(node.InnerText);
				} else if(str == "recoil") {
					weaponAtt.recoil = Convert.ToInt32(node.InnerText);
				} else if(str == "zoom") {
					weaponAtt.zoom = Convert.ToInt32(node.InnerText);
				} else if(str == "zoomdownspeed") {
					weaponAtt.zoomDownSpeed = Convert.ToInt32(node.InnerText);
				} else if(str == "day1") {
					weaponAtt.day1 = Convert.ToInt32(node.InnerText);
				} else if(str == "day7") {
					weaponAtt.day7 = Convert.ToInt32(node.InnerText);
				} else if(str == "day30") {
					weaponAtt.day30 = Convert.ToInt32(node.InnerText);
				} else if(str == "day90") {
					weaponAtt.day90 = Convert.ToInt32(node.InnerText);
				} else if(str == "class") {
					weaponAtt.myClass = node.InnerText;
				} else if (str == "shopicon") {
					weaponAtt.shopIcon = node.InnerText;
				} else if (str == "playicon") {
					weaponAtt.playIcon = node.InnerText;
				} else if (str == "mesh") {
					weaponAtt.mesh = node.InnerText;
				} else if (str == "descript") {
					weaponAtt.descript = node.InnerText;
				}
			}
			// The entry is added only after all its children are read, so a throw partway through
			// never adds a half-filled entry.
			weaponAttList.Add(weaponAtt);
		}
	}
	
	private void ArmorParsing(string txt) {
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.XmlResolver = null;
		xmlDoc.LoadXml(txt);
		
		XmlNodeList nodeList = xmlDoc.GetElementsByTagName("index");
		
		for(int i=0; i< nodeList.Count; i++) {
			ArmorAttribution armorAtt = new ArmorAttribution();
			
			XmlAttributeCollection xmlAttributes = nodeList[i].Attributes;
			// Same first-attribute rule as the weapon parser: attribute order in the armor XML
			// matters.
			armorAtt.id = xmlAttributes[0].InnerText;
			
			for(int j=0; j< nodeList[i].ChildNodes.Count; j++) {
				XmlNode node = nodeList[i].ChildNodes[j];
				string str = node.Name.ToLower();
				if(str == "type") {
					armorAtt.type = node.InnerText;
				} else if(str == "category") {
					armorAtt.category = node.InnerText;
				} else if (str == "name") {
					armorAtt.name = node.InnerText;
				} else if(str == "speed") {
					armorAtt.speed = Convert.ToInt32(node.InnerText);
				} else if(str == "defence") {
					armorAtt.defence = Convert.ToInt32(node.InnerText);
				} else if(str == "headdefence") {
					armorAtt.headDefence = Convert.ToInt32(node.InnerText);
				} else if(str == "day1") {
					armorAtt.day1 = Convert.ToInt32(node.InnerText);
				} else if(str == "day7") {
					armorAtt.day7 = Convert.ToInt32(node.InnerText);
				} else if(str == "day30") {
					armorAtt.day30 = Convert.ToInt32(node.InnerText);
				} else if(str == "day90") {
					armorAtt.day90 = Convert.ToInt32(node.InnerText);
				} else if(str == "class") {
					armorAtt.myClass = node.InnerText;
				} else if (str == "shopicon") {
					armorAtt.shopIcon = node.InnerText;
				} else if (str == "mesh") {
					armorAtt.mesh = node.InnerText;
				} else if(str == "mesh_part") {
					armorAtt.mesh_part = node.InnerText;
				} else if (str == "descript") {
					armorAtt.descript = node.InnerText;
				}
			}
			armorAttList.Add(armorAtt);
		}
	}
}

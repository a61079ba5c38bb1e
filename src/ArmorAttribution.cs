/// <summary>
/// Data holder for one armor entry, filled by ItemXmlParser.ArmorParsing. Fields with no matching
/// XML element keep their defaults.
/// </summary>
public class ArmorAttribution { 
	public string id;
	public string type;
	public string category;
	public string name;
	public int speed;
	public int defence;
	public int headDefence;
	public int day1;
	public int day7;
	public int day30;
	public int day90;
	public string myClass;	
	public string shopIcon;
	public string mesh;
	public string mesh_part;
	public string descript;
}

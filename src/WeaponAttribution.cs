/// <summary>
/// Data holder for one weapon entry, filled by ItemXmlParser.WeaponParsing from one index element.
/// Numeric fields stay 0 and strings stay null when their element is absent.
/// </summary>
public class WeaponAttribution { 
	public string id;
	public string type;
	public string category;
	public string name;
	public int magazineCapa;
	public int maxmagazine;
	public int minDamage;
	public int maxDamage;
	public int firingRange;
	public int rateOfFire;
	public int downSpeed;
	public int accuracy;
	public int recoil;
	public int zoom;
	public int zoomDownSpeed;
	public int day1;
	public int day7;
	public int day30;
	public int day90;
	public string myClass;	
	public string shopIcon;
	public string playIcon;
	public string mesh;
	public string descript;
}

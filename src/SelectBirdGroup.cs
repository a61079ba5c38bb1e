using UnityEngine;

public class SelectBirdGroup : MonoBehaviour
{
	void Start()
	{
		transform.localScale = new Vector3(GameManager.gameScale, GameManager.gameScale, 1f);
		transform.FindChild("Select/Sprite (box)/Sprite (text)/Label (text)").GetComponent<UILabel>().text = GameUtil.GetTextValue("select_bird_group");
		SetCancelButton();
	}
	
	void Update()
	{
		
	}
	
	void OnEnable()
	{
		
	}
	
	public void SetCancelButton()
	{
		// Cancel shows only when a bird group is saved. It is public so callers can refresh it.
		transform.FindChild("Select/Sprite (box)/Sprite (cancel)").gameObject.SetActive(GameData.Instance.save.birdGroup != BirdGroup.Nothing);
	}
}

/*
 * Drives the multiplayer city screen. It parses server JSON for the current city and its users,
 * keeps them in cityInfo and a separate ranking table, and draws the country box, the two group
 * panels and the ranking grid. ReadCityInfo must run before ReadUserInfo, because it rebuilds
 * cityInfo and starts the once-per-second reset countdown that OnDisable cancels. Button handlers
 * send BGProtocol requests, and their callbacks come back into ReadCityInfo, ReadUserInfo or
 * RespUserRankingSuccess. Group data is indexed 0 for infect and 1 for cure throughout, and each
 * group has five user slots.
 */
using UnityEngine;

public class Country : MonoBehaviour 
{
	/// <summary>
	/// A struct, so a row changed through an array element must be written back into the array; the
	/// writes in this class assign fields straight into array elements.
	/// </summary>
	public struct UserInfo
	{
		public string		u_no;
		public string		nickname;
		/// <summary>
		/// Zero-based index into SetBirdInfo's sprite name arrays, stored as the server's ud_ci_no
		/// minus one.
		/// </summary>
		public int			bird;
		public int			influence;
		public int			distance;
		public int			rank;
		public int			reward;
	}

	/// <summary>
	/// One side of a city: totalPeople is the server's head count for the group, while userInfo has
	/// room for five listed players, and an empty nickname marks a free slot.
	/// </summary>
	public class UserGroupInfo
	{
		public BirdGroup	birdGroup;
		public int			totalPeople;
		public UserInfo[]	userInfo = new UserInfo[5];
	}

	/// <summary>
	/// userGroupInfo is indexed by INFECT_USER_GROUP and CURE_USER_GROUP, and ReadCityInfo fills
	/// every slot with fresh objects before anything reads them.
	/// </summary>
	public class CityInfo
	{
		public GameCountry		country;
		public bool				isSelected;
		public string			countryName;
		public int				totalPeople;
		public System.DateTime	resetTime;
		public UserGroupInfo[]	userGroupInfo = new UserGroupInfo[2];
	}

	/// <summary>
	/// Row indexes for the two groups, used in cityInfo.userGroupInfo and in the first dimension of
	/// rankingUserInfo.
	/// </summary>
	private const int				INFECT_USER_GROUP												= 0;				
	private const int				CURE_USER_GROUP													= 1;					

	private UILabel					countryLabel													= null;
	private UILabel					totalPeopleLabel												= null;
	private UISprite				flagSprite														= null;
	private UISprite				infectPercentSprite												= null;
	private UISprite				curePercentSprite												= null;
	private UILabel					infectPercentLabel												= null;
	private UILabel					curePercentLabel												= null;
	private UISprite				selectButtonBlockSprite											= null;	
	private UILabel					selectButtonLabel												= null;
	private UILabel					resetLabel														= null;

	private bool					isAvailableSearchCity											= false;
	/// <summary>
	/// Slot, from 0 to 4, of the user whose speech bubble SetGroupInfo shows in each group panel;
	/// set by SelectUser, and it starts at the first slot.
	/// </summary>
	private int						selectCureUser													= 0;
	private int						selectInfectUser												= 0;
	private int						myIndex															= 0;

	private BirdGroup				selectInfoGroup;

	private UISprite				startBlockSprite												= null;
	private UILabel					beforeRankingLabel												= null;

	private CityInfo				cityInfo														= null;
	/// <summary>
	/// Ranking table indexed as [group, slot], filled by ReadUserInfo and RespUserRankingSuccess
	/// and sorted in place by RankingBubbleSort, so its slot order need not match cityInfo's.
	/// </summary>
	private UserInfo[,]				rankingUserInfo;

	/// <summary>
	/// True while the grid shows the earlier ranking; it flips only when a ranking response
	/// arrives.
	/// </summary>
	private bool					isShowBeforeRanking												= false;
	/// <summary>
	/// Set by ReadUserInfo when the player's nickname appears in the city's user list;
	/// SelectCityButton uses it to choose between joining and asking to reselect.
	/// </summary>
	private bool					isJoinCity;

	private void Awake()
	{
		SetAwake ();
	}

	/// <summary>
	/// Looks up the fixed child widgets by hierarchy path, once; the null check on countryLabel
	/// makes repeat calls skip the lookups. A renamed child makes FindChild return null, and the
	/// GetComponent call then throws.
	/// </summary>
	public void SetAwake()
	{
		if (null == countryLabel) 
		{
			countryLabel 								= transform.FindChild ("Info/Sprite (country_box)/Sprite (box2_up)/Label (country)").GetComponent<UILabel>();
			totalPeopleLabel 							= transform.FindChild ("Info/Sprite (country_box)/Sprite (box2_up)/Label (people)").GetComponent<UILabel>();
			flagSprite 									= transform.FindChild ("Info/Sprite (country_box)/Sprite (box2_down)/Sprite (flag)").GetComponent<UISprite>();
			infectPercentSprite							= transform.FindChild ("Info/Sprite (country_box)/Sprite (box2_down)/Sprite (infect)").GetComponent<UISprite>();
			curePercentSprite							= transform.FindChild ("Info/Sprite (country_box)/Sprite (box2_down)/Sprite (cure)").GetComponent<UISprite>();	
			infectPercentLabel							= transform.FindChild ("Info/Sprite (country_box)/Sprite (box2_down)/Label (infect)").GetComponent<UILabel>();
			curePercentLabel							= transform.FindChild ("Info/Sprite (country_box)/Sprite (box2_down)/Label (cure)").GetComponent<UILabel>();
			selectButtonBlockSprite 					= transform.FindChild("Other/Button (country)/Sprite (select)/Sprite (block)").GetComponent<UISprite>();
			selectButtonLabel 							= transform.FindChild("Other/Button (country)/Sprite (select)/Label").GetComponent<UILabel>();
			resetLabel									= transform.FindChild("Label (reset_city)").GetComponent<UILabel>();
	
			startBlockSprite 							= transform.FindChild("Other/Button (menu)/Sprite (start)/Sprite (block)").GetComponent<UISprite>();
			beforeRankingLabel							= transform.FindChild ("Ranking/Rank/Sprite (before_rank)/Label").GetComponent<UILabel> ();
		}
	}

	private void Start()
	{
		// Scales the whole screen by the game's global scale factor and keeps z at 1.
		transform.localScale = new Vector3(GameManager.gameScale, GameManager.gameScale, 1.0f);
	}
	
	private void Update()
	{
	
	}

	private void OnEnable()
	{
	
	}

	private void OnDisable()
	{
		// Stops the once-per-second countdown started by ReadCityInfo; the next city load starts
		// it again.
		if(IsInvoking("RefreshResetTimeCity"))
		{
			CancelInvoke("RefreshResetTimeCity");
		}

		Debug.LogWarning("country OnDisable()");
	}

	public void ReadCityInfo(string json)
	{
		JSONObject 		jsonObject								= new JSONObject (json);

		// Each numeric field arrives as a JSON string and goes through Int32.Parse, so a missing
		// or non-numeric field throws. prev and next are the city numbers that the left and right
		// buttons request.
		GameData.Instance.multi.gr_no 							= System.Int32.Parse (jsonObject ["gr_no"].str);
		GameData.Instance.multi.gpr_no 							= System.Int32.Parse (jsonObject ["gpr_no"].str);
		GameData.Instance.multi.gpr_total_cnt 					= System.Int32.Parse (jsonObject ["gpr_total_cnt"].str);
		GameData.Instance.multi.gpr_infaction_cnt 				= System.Int32.Parse (jsonObject ["gpr_infaction_cnt"].str);
		GameData.Instance.multi.gpr_cure_cnt 					= System.Int32.Parse (jsonObject ["gpr_cure_cnt"].str);
		GameData.Instance.multi.gpr_player_cnt 					= System.Int32.Parse (jsonObject ["gpr_player_cnt"].str);
		GameData.Instance.multi.gpr_rdate 						= jsonObject ["gpr_rdate"].str;
		GameData.Instance.multi.gpr_edate 						= jsonObject ["gpr_edate"].str;
		GameData.Instance.multi.gpr_status 						= jsonObject ["gpr_status"].str;
		GameData.Instance.multi.prev							= System.Int32.Parse (jsonObject ["prev"].str);
		GameData.Instance.multi.next 							= System.Int32.Parse (jsonObject ["next"].str);

		// A fresh CityInfo drops the previous city's users; all ten user slots start with null
		// nicknames, which the drawing code treats as empty.
		cityInfo 												= new CityInfo();

		for(int i = 0 ; i < 2 ; i++)
		{
			cityInfo.userGroupInfo[i]							= new UserGroupInfo();
			for(int j = 0 ; j < 5; j++)
			{
				cityInfo.userGroupInfo[i].userInfo[j]			= new UserInfo();
			}
		}

		// The country name comes from the stored gc_name, not from this response.
		cityInfo.countryName									= GameData.Instance.multi.gc_name;
		cityInfo.totalPeople 									= GameData.Instance.multi.gpr_total_cnt;
		// gpr_edate is converted to client format before parsing; this end time drives the
		// countdown and the reselect check in SelectCityButton.
		cityInfo.resetTime 										= System.DateTime.Parse (GameData.Instance.save.ConvertDateTypeServerToClient (GameData.Instance.multi.gpr_edate));

		cityInfo.userGroupInfo [CURE_USER_GROUP].totalPeople 	= GameData.Instance.multi.gpr_cure_cnt;
		cityInfo.userGroupInfo [INFECT_USER_GROUP].totalPeople 	= GameData.Instance.multi.gpr_infaction_cnt;

		// The first tick runs at once, then one runs every second.
		InvokeRepeating ("RefreshResetTimeCity", 0.0f, 1.0f);

		// A newly loaded city starts on the current ranking, so the toggle and its label are
		// reset.
		isShowBeforeRanking										= false;
		beforeRankingLabel.text									= GameUtil.GetTextValue("country_ranking_before");

		// Both calls read state set above; SetCountryInfo needs cityInfo to be filled first.
		SetCitySelect ();
		SetCountryInfo ();
	}

	/// <summary>
	/// Needs cityInfo from ReadCityInfo. Fills both groups' slots from the server list and copies
	/// them into a fresh ranking table, then redraws the ranking for the player's own group and
	/// both group panels.
	/// </summary>
	public void ReadUserInfo(string json)
	{
		// Ranking rows are new, and each one filled below is a copy of the matching cityInfo row.
		rankingUserInfo										= new UserInfo[2, 5];

		for(int i = 0 ; i < 2 ; i++)
		{			
			for(int j = 0 ; j < 5; j++)
			{
				rankingUserInfo[i,j]							= new UserInfo();
			}
		}

		cityInfo.userGroupInfo[CURE_USER_GROUP].birdGroup 			= BirdGroup.Cure;
		cityInfo.userGroupInfo [INFECT_USER_GROUP].birdGroup 		= BirdGroup.Infect;

		// Cleared first, so it ends true only when this response contains the player's nickname.
		isJoinCity = false;

		JSONObject 		jsonObject								= new JSONObject (json);

		// array_num is read as a number, while the entries are keyed by position as strings: "0",
		// "1" and so on.
		int				arrayCount								= (int)jsonObject ["array_num"].ln;

		int				cureCount								= 0;		
		int				infectCount								= 0;

		for( int  i = 0 ; i < arrayCount ; i++)
		{
			JSONObject 	userJsonObject							= jsonObject [i.ToString()];

			// ud_infection "1" means infect, and any other value means cure. Separate counters
			// give each group its own run of slots: for entries cure, infect, cure, the cure slots
			// are 0 and 1 and the infect slot is 0. The response may hold at most five entries per
			// group, because each group has five slots.
			int			group									= userJsonObject.GetField("ud_infection").str == "1"? INFECT_USER_GROUP : CURE_USER_GROUP;
			int			index;

			if(INFECT_USER_GROUP == group)
			{
				index												= infectCount++;
			}
			else
			{
				index												= cureCount++;
			}

			cityInfo.userGroupInfo [group].userInfo [index].u_no		= userJsonObject.GetField ("u_no").str;
			cityInfo.userGroupInfo [group].userInfo [index].nickname	= userJsonObject.GetField ("u_nickname").str;

			// Server bird numbers start at 1, so subtracting one gives the zero-based sprite
			// index: ud_ci_no "3" becomes 2.
			cityInfo.userGroupInfo [group].userInfo [index].bird		= System.Int32.Parse (userJsonObject.GetField ("ud_ci_no").str) - 1;
			cityInfo.userGroupInfo [group].userInfo [index].influence	= System.Int32.Parse (userJsonObject.GetField ("infection").str);
			cityInfo.userGroupInfo [group].userInfo [index].distance	= System.Int32.Parse (userJsonObject.GetField ("distance").str);

			if(cityInfo.userGroupInfo [group].userInfo [index].nickname == GameData.Instance.save.nickname)
			{
				isJoinCity = true;
			}

			rankingUserInfo [group,index]							= cityInfo.userGroupInfo [group].userInfo [index];
		}
			
		// SetRanking sorts rankingUserInfo before drawing, so the copies above can stay in server
		// order.
		SetRanking (GameData.Instance.save.birdGroup);
	
		SetGroupInfo (BirdGroup.Cure);
		SetGroupInfo (BirdGroup.Infect);
	}

	/// <summary>
	/// Fills the country box: the name, the city total, and a split bar showing each group's share
	/// of the two group totals.
	/// </summary>
	private void SetCountryInfo()
	{
		// Only Usa and Korea have names; any other country leaves the label's previous text.
		if(GameCountry.Usa == cityInfo.country)
		{
			countryLabel.text 					= GameUtil.GetTextValue("america");
		}
		else if(GameCountry.Korea == cityInfo.country)
		{
			countryLabel.text 					= GameUtil.GetTextValue("korea");
		}

		totalPeopleLabel.text 					= GameUtil.GetTextFormatValue("total_people", cityInfo.totalPeople);

		int a_userTotal 						= cityInfo.userGroupInfo[CURE_USER_GROUP].totalPeople 
													+ cityInfo.userGroupInfo[INFECT_USER_GROUP].totalPeople;
		int f_percent 							= 0;
		int c_percent 							= 0;

		// With no players in either group the bar splits evenly, which also avoids dividing by
		// zero.
		if( cityInfo.userGroupInfo[INFECT_USER_GROUP].totalPeople == 0 && 
			cityInfo.userGroupInfo[CURE_USER_GROUP].totalPeople == 0)
		{
			f_percent 							= 50;
			c_percent 							= 50;
		}
		else
		{			
			if(cityInfo.userGroupInfo[INFECT_USER_GROUP].totalPeople > 0)
			{
				// Integer division truncates, and cure takes the remainder, so the two shares
				// always add up to 100: infect 1 and cure 2 give 33% and 67%.
				f_percent 						= cityInfo.userGroupInfo[INFECT_USER_GROUP].totalPeople * 100 / a_userTotal;
			}

			c_percent 							= 100 - f_percent;
		}

		// Both bars share a width of 250. Each product is truncated separately, so 33% and 67%
		// give 82 and 167, and the widths can add up to one less than 250.
		int widthMax							= 250;
		int f_width 							= f_percent * widthMax / 100;
		int c_width 							= c_percent * widthMax / 100;

		infectPercentSprite.width				= f_width;
		// A zero share hides its bar and label. For example, no infect players shows only a full
		// 250-wide cure bar at 100%.
		infectPercentSprite.enabled				= f_width > 0 ? true : false;
		curePercentSprite.width					= c_width;
		curePercentSprite.enabled				= c_width > 0 ? true : false;

		infectPercentLabel.enabled				= f_width > 0 ? true : false;
		infectPercentLabel.text					= f_percent.ToString() + "%";
		// Each label sits half its bar's width away from the bar's local position: to the right
		// for infect and to the left for cure.
		infectPercentLabel.transform.localPosition 
												= new Vector3(infectPercentSprite.transform.localPosition.x + (infectPercentSprite.width * 0.5f)
															, infectPercentSprite.transform.localPosition.y
															, infectPercentSprite.transform.localPosition.z);

		curePercentLabel.enabled				= c_width > 0 ? true : false;
		curePercentLabel.text					= c_percent.ToString() + "%";
		curePercentLabel.transform.localPosition 
											 	= new Vector3(curePercentSprite.transform.localPosition.x - (curePercentSprite.width * 0.5f)
															, curePercentSprite.transform.localPosition.y
															, curePercentSprite.transform.localPosition.z);
	}

	/// <summary>
	/// While multiplayer plays remain, the city is locked: the select button is covered, and the
	/// country is fixed to Usa and saved. With no plays left, the block moves to the start button
	/// and the country becomes Nothing; that branch does not call SaveCountry.
	/// </summary>
	public void SetCitySelect()
	{
		if(GameData.Instance.gamePlay.remainMultiGameCnt > 0)
		{
			startBlockSprite.enabled 		= false; // 도시 선택 불가
			selectButtonBlockSprite.enabled 	= true;
			selectButtonLabel.text 				= GameUtil.GetTextValue("selected_country");

			// for 무료플레이 오픈
			GameData.Instance.save.country 		= GameCountry.Usa;
			GameData.Instance.save.SaveCountry();
		}
		else
		{
			startBlockSprite.enabled 		= true; // 도시 선택 가능
			selectButtonBlockSprite.enabled = false;
			selectButtonLabel.text 			= GameUtil.GetTextValue("select_country");

			GameData.Instance.save.country 	= GameCountry.Nothing;
		}
	}

	private void RefreshResetTimeCity()
	{
		// When CheckAvailableResetTime returns "-1", the label shows a zeroed countdown instead.
		// SelectCityButton treats the same value as the point where reselecting is refused.
		string 				resetTime								= GameData.Instance.save.CheckAvailableResetTime(cityInfo.resetTime);
		
		if(resetTime == "-1")
		{
			resetTime											= GameUtil.GetStringBuilder("00", GameUtil.GetTextValue("day"), "00:00:00");
		}
		
		resetLabel.text											= GameUtil.GetTextFormatValue("reset_time_city", resetTime );
	}

	/// <summary>
	/// Receives the pressed button. A name of "Sprite (left_button)" requests the previous city,
	/// and any other name requests the next one. While plays remain it is blocked with a popup,
	/// matching the lock in SetCitySelect.
	/// </summary>
	private void SearchOtherCityButton(GameObject buttonObj)
	{
		Debug.LogWarning("SearchOtherCityButton()");

		if(GameData.Instance.gamePlay.remainMultiGameCnt > 0)
		{
			GameManager.gameProcessor.SetConfirmPopup(GameUtil.GetTextValue("select_country_error")
															, PopupKind.SelectCityError);
			
			return;
		}

		GameManager.gameProcessor.PlaySound (SoundKind.Button);
		// The reply goes to RespSerchOtherCitySuccess, which reloads the city and then its users.
		BGProtocol.Instance.ReqGetCityInfo (buttonObj.name == "Sprite (left_button)" ? GameData.Instance.multi.prev.ToString() : GameData.Instance.multi.next.ToString()
											, RespSerchOtherCitySuccess, null);
	}

	/// <summary>
	/// Order matters: ReadCityInfo rebuilds cityInfo before the user request goes out, and that
	/// request's callback, ReadUserInfo, fills it.
	/// </summary>
	public void RespSerchOtherCitySuccess(string json)
	{
		ReadCityInfo (json);
		BGProtocol.Instance.ReqGetCityUserInfo (GameData.Instance.save.birdGroup, ReadUserInfo, null);
	}
	
	/// <summary>
	/// Does nothing while plays remain. If the player is already in this city, a "-1" reset time
	/// shows an error, and any other time shows a confirmation popup for choosing again. Only a
	/// player not yet in the city sends the join request.
	/// </summary>
	private void SelectCityButton() // 도시 선정 버튼
	{
		Debug.LogWarning("SelectCityButton() - remainMultiGameCnt = " + GameData.Instance.gamePlay.remainMultiGameCnt);

		if(GameData.Instance.gamePlay.remainMultiGameCnt > 0)
		{
			return;
		}

		GameManager.gameProcessor.PlaySound (SoundKind.Button);

		if(isJoinCity == true)
		{
			string 				resetTime							= GameData.Instance.save.CheckAvailableResetTime(cityInfo.resetTime);
			
			if(resetTime == "-1")
			{
				GameManager.gameProcessor.SetConfirmPopup(GameUtil.GetTextValue("country_new_select_error")
														, PopupKind.SelectCountryError);
				return;				
			}

			GameManager.gameProcessor.SetSelectPopup(GameUtil.GetTextValue("country_new_select_info")
										, PopupKind.SelectCountry
										, BirdTakeCondition.Basic, 0.0f);

			return;
		}

		BGProtocol.Instance.ReqJoinCity (RespSelectCitySuccess, null);
	}

	/// <summary>
	/// After joining, refreshes the lock state and the city-change check, then reloads the user
	/// list so the player's own slot appears; gpr_no is only logged.
	/// </summary>
	public void RespSelectCitySuccess(string json)
	{
		JSONObject 		jsonObject								= new JSONObject (json);
		string			gpr_no									= jsonObject ["gpr_no"].str;

		// 무료 플레이 오픈
		SetCitySelect ();
		GameManager.gameProcessor.CheckAvailableChangeCity ();

		BGProtocol.Instance.ReqGetCityUserInfo (GameData.Instance.save.birdGroup, ReadUserInfo, null);

		Debug.LogWarning("RespSelectCitySuccess - gpr_no = " + gpr_no);
	}

	/// <summary>
	/// Redraws one group panel from cityInfo: the group total, then five boxes whose widgets sit
	/// under User/Sprite (box0) to (box4). Empty slots show the blank sprite. Filled slots show the
	/// bird, and only the slot at the group's selected index shows a speech bubble with the user's
	/// influence, styled and labelled as "my" when the nickname is the player's.
	/// </summary>
	private void SetGroupInfo(BirdGroup bGroup)
	{
		Transform 				groupTransform;

		int						selectIndex									= 0;
		UserGroupInfo 			userGroup									= null;
		string					groupName;

		if(bGroup == BirdGroup.Cure)
		{
			selectIndex												= selectCureUser;
			userGroup 												= cityInfo.userGroupInfo[CURE_USER_GROUP];
			groupTransform 											= transform.FindChild("Info/Cure");
			groupName												= GameUtil.GetTextValue("cure_group");
		}
		else
		{
			selectIndex												= selectInfectUser;
			userGroup												= cityInfo.userGroupInfo[INFECT_USER_GROUP];
			groupTransform											= transform.FindChild("Info/Infect");
			groupName												= GameUtil.GetTextValue("infect_group");
		}

		groupTransform.FindChild("Label (total)").GetComponent<UILabel>().text 
																	= GameUtil.GetTextFormatValue("contry_info_user"
																									, GameUtil.GetTextValue("contry_info_total")
																									, groupName
																									, userGroup.totalPeople.ToString());

		for(int i = 0 ; i < 5 ; i++)
		{
			string 				userPath								= "User/Sprite (box" + i + ")/";
		
			UISprite			birdSprite								= groupTransform.FindChild(userPath + "Sprite (bird)").GetComponent<UISprite>();
			UISprite			blankSprite								= groupTransform.FindChild(userPath + "Sprite (empty)").GetComponent<UISprite>();
			UISprite			bodySprite								= groupTransform.FindChild(userPath).GetComponent<UISprite>();
			UISprite 			pointSprite								= groupTransform.FindChild(userPath + "Sprite (speech_bubble_up)").GetComponent<UISprite>();
			UISprite			bubbleSprite							= groupTransform.FindChild(userPath + "Sprite (speech_bubble)").GetComponent<UISprite>();
			UILabel				bubbleLabel								= groupTransform.FindChild(userPath + "Sprite (speech_bubble)/Label").GetComponent<UILabel>();

			// A null or an empty nickname both mark a free slot.
			if(userGroup.userInfo[i].nickname == null || userGroup.userInfo[i].nickname == string.Empty)
			{
				birdSprite.enabled											= false;
				blankSprite.enabled											= true;
				bodySprite.spriteName										= "word_box_body_001";
				pointSprite.enabled											= false;
				bubbleSprite.enabled										= false;
				bubbleLabel.enabled											= false;
			}
			else
			{
				int				bIndex										= userGroup.userInfo[i].bird;

				// bIndex is ud_ci_no minus one and must fall inside this group's sprite name
				// array.
				birdSprite.spriteName										= bGroup == BirdGroup.Cure? SetBirdInfo.cureSpriteName[bIndex] : SetBirdInfo.infectSpriteName[bIndex];
				birdSprite.MakePixelPerfect();
				// Sized to the sprite's own pixels first, then shown at 45%.
				birdSprite.transform.localScale 							= new Vector3(0.45f, 0.45f, 1.0f);
				birdSprite.enabled											= true;
				blankSprite.enabled											= false;

				if(selectIndex == i)
				{
					pointSprite.enabled										= true;
					bubbleSprite.enabled									= true;
					bubbleLabel.enabled										= true;

					if(userGroup.userInfo[i].nickname == GameData.Instance.save.nickname)
					{
						bodySprite.spriteName								= "word_box_body_my_001";
						pointSprite.spriteName								= "word_box_point_my_001";
						bubbleSprite.spriteName								= "word_box_body_my_001";
						bubbleLabel.text									= GameUtil.GetTextFormatValue("contry_info_user"
																												, GameUtil.GetTextValue("contry_info_my")
																												, groupName
																												, userGroup.userInfo[i].influence.ToString());
					}
					else
					{
						bodySprite.spriteName								= "word_box_body_001";
						pointSprite.spriteName								= "word_box_point_001";
						bubbleSprite.spriteName								= "word_box_body_001";
						bubbleLabel.text									= GameUtil.GetTextFormatValue("contry_info_user"
																												, userGroup.userInfo[i].nickname
																												, groupName
																												, userGroup.userInfo[i].influence.ToString());
					}					
				}
				else
				{
					bodySprite.spriteName								= "word_box_body_001";
					pointSprite.enabled									= false;
					bubbleSprite.enabled								= false;
					bubbleLabel.enabled									= false;
				}
			}
		}
	}

	/// <summary>
	/// Requests the view the grid is not showing: the current list while the earlier ranking is on
	/// screen, otherwise the earlier one. Both replies go to RespUserRankingSuccess, which flips
	/// the flag.
	/// </summary>
	private void ShowBeforeRankingButton()
	{
		Debug.LogWarning("ShowBeforeRanking()");

		GameManager.gameProcessor.PlaySound (SoundKind.Button);

		if(isShowBeforeRanking == true)
		{
			BGProtocol.Instance.ReqGetCityUserInfo (GameData.Instance.save.birdGroup, RespUserRankingSuccess, null);
		}
		else
		{
			BGProtocol.Instance.ReqGetCityBeforeRanking (GameData.Instance.save.birdGroup, RespUserRankingSuccess, null);			
		}
	}

	/// <summary>
	/// Only the local player's group is cleared before filling, so the other group keeps its rows
	/// from earlier. The rows are copies, so the bubbles keep the city's own data.
	/// </summary>
	private void RespUserRankingSuccess(string json)
	{
		JSONObject 		jsonObject							= new JSONObject (json);
		
		// rankingUserInfo must already exist from ReadUserInfo before this reply is handled.
		int				arrayCount							= (int)jsonObject ["array_num"].ln;
		
		int				cureCount							= 0;		
		int				infectCount							= 0;

		// This local myIndex hides the field of the same name and selects the player's group row.
		int				myIndex								= GameData.Instance.save.birdGroup == BirdGroup.Cure? CURE_USER_GROUP : INFECT_USER_GROUP;

		for( int  i = 0 ; i < 5 ; i++)
		{
			rankingUserInfo [myIndex,i].u_no						= string.Empty;
			rankingUserInfo [myIndex,i].nickname					= string.Empty;
			rankingUserInfo [myIndex,i].bird						= 0;
			rankingUserInfo [myIndex,i].influence					= 0;
			rankingUserInfo [myIndex,i].distance					= 0;
		}

		// Entries are split by ud_infection as in ReadUserInfo; any entries for the other group
		// overwrite its rows starting from slot 0.
		for( int  i = 0 ; i < arrayCount ; i++)
		{
			JSONObject 		userJsonObject						= jsonObject [i.ToString()];

			int				group								= userJsonObject.GetField("ud_infection").str == "1"? INFECT_USER_GROUP : CURE_USER_GROUP;
			int				index;

			if(INFECT_USER_GROUP == group)
			{
				index											= infectCount++;
			}
			else
			{
				index											= cureCount++;
			}
	
			rankingUserInfo [group,index].u_no					= userJsonObject.GetField ("u_no").str;
			rankingUserInfo [group,index].nickname				= userJsonObject.GetField ("u_nickname").str;
			rankingUserInfo [group,index].bird					= System.Int32.Parse (userJsonObject.GetField ("ud_ci_no").str) - 1;
			rankingUserInfo [group,index].influence				= System.Int32.Parse (userJsonObject.GetField ("infection").str);
			rankingUserInfo [group,index].distance				= System.Int32.Parse (userJsonObject.GetField ("distance").str);
		}
		
		// The label names the view the next press loads: "now" while the earlier ranking is shown,
		// "before" otherwise.
		if(isShowBeforeRanking == true)
		{
			isShowBeforeRanking									= false;
			beforeRankingLabel.text								= GameUtil.GetTextValue("country_ranking_before");
		}
		else
		{
			isShowBeforeRanking									= true;
			beforeRankingLabel.text								= GameUtil.GetTextValue("country_ranking_now");
		}
		
		SetRanking (GameData.Instance.save.birdGroup);

		Debug.LogWarning("isShowBeforeRanking = " + isShowBeforeRanking);
	}

	/// <summary>
	/// Sorts each group's five rows by influence, highest first, in place. Rows swap only when
	/// strictly smaller, so ties keep their order; filled rows start at slot 0, so a filled row
	/// with 0 stays ahead of the empty rows. For example, 10, 30, 0, 0, 0 becomes 30, 10, 0, 0, 0.
	/// </summary>
	private void RankingBubbleSort()
	{
		UserInfo			tempInfo									= new UserInfo();
		
		for(int i = 0 ; i < 2 ; i++)
		{
			for(int j = 0 ; j < 5 - 1 ; j++)
			{
				for(int k = 0 ; k < 5 - 1 - j ; k++)
				{
					if(rankingUserInfo[i,k].influence < rankingUserInfo[i,k + 1].influence)
					{
						tempInfo									= rankingUserInfo[i,k];
						rankingUserInfo[i,k]						= rankingUserInfo[i,k + 1];
						rankingUserInfo[i,k + 1]					= tempInfo;
					}
				}
			}
		}
	}

	/// <summary>
	/// Sorts both groups but draws only bGroup's row. Grid item 0 is the header, and item i shows
	/// sorted slot i - 1 with rank i; items whose slot has no nickname are hidden.
	/// </summary>
	private void SetRanking(BirdGroup bGroup)
	{
		RankingBubbleSort();

		int				gIndex;

		if(BirdGroup.Cure == bGroup)
		{
			gIndex												= CURE_USER_GROUP;
		}
		else
		{
			gIndex												= INFECT_USER_GROUP;
		}
	
		// Six items: one header plus five players.
		for(int i = 0 ; i < (5 + 1) ; i++)
		{
			string rankPath										= "Ranking/Rank/Grid/Item " + i + "/";
	
			UILabel rankLabel									= transform.FindChild(rankPath + "Sprite (rank)/Label").GetComponent<UILabel>();
			UILabel idLabel 									= transform.FindChild(rankPath + "Sprite (id)/Label").GetComponent<UILabel>();
			UILabel totalLabel 									= transform.FindChild(rankPath + "Sprite (total)/Label").GetComponent<UILabel>();
			UILabel rewardLabel 								= transform.FindChild(rankPath + "Sprite (reward)/Label").GetComponent<UILabel>();

			if(i == 0)
			{
				rankLabel.text 									= GameUtil.GetTextValue("country_ranking_rank");
				idLabel.text 									= GameUtil.GetTextValue("country_ranking_nick");
				totalLabel.text 								= GameUtil.GetTextFormatValue("country_ranking_total"
																								, bGroup == BirdGroup.Cure? GameUtil.GetTextValue("cure_group"): GameUtil.GetTextValue("infect_group"));
				rewardLabel.text 								= GameUtil.GetTextValue("country_ranking_reward");	
			}
			else
			{
				UISprite birdSprite 							= transform.FindChild(rankPath + "Sprite (id)/Sprite").GetComponent<UISprite>();

				if(rankingUserInfo [gIndex,(i - 1)].nickname != null && rankingUserInfo [gIndex,(i - 1)].nickname != string.Empty)
				{
					birdSprite.enabled 								= true;
					rankLabel.enabled 								= true;
					idLabel.enabled 								= true;
					totalLabel.enabled 								= true;
					rewardLabel.enabled 							= true;

					rankLabel.text 									= i.ToString();
					idLabel.text 									= rankingUserInfo [gIndex,(i - 1)].nickname;
					totalLabel.text 								= rankingUserInfo [gIndex,(i - 1)].influence.ToString();
					rewardLabel.text 								= rankingUserInfo [gIndex,(i - 1)].reward.ToString();

					int bIndex 										= rankingUserInfo [gIndex,(i - 1)].bird;
					
					birdSprite.spriteName 							= bGroup == BirdGroup.Cure? SetBirdInfo.cureSpriteName[bIndex] : SetBirdInfo.infectSpriteName[bIndex];
					birdSprite.MakePixelPerfect();
					// Sized to the sprite's pixels, then shown at 40%.
					birdSprite.transform.localScale 				= new Vector3(0.4f, 0.4f, 1.0f);
				}
				else
				{
					birdSprite.enabled 								= false;
					rankLabel.enabled 								= false;
					idLabel.enabled 								= false;
					totalLabel.enabled 								= false;
					rewardLabel.enabled 							= false;
				}
			}
		}
	}

	private void SetMyPlayScore()
	{
	
	}

	/// <summary>
	/// Click handler for a user box. The group comes from the name of the button's grandparent:
	/// "Cure", or anything else for Infect. The slot is the one character at position 11 of the
	/// button's name, the digit in "Sprite (box3)", which gives 3.
	/// </summary>
	private void SelectUser(GameObject buttonObj)
	{
		string 			groupPath								= buttonObj.transform.parent.parent.name;
		int 			idx										= System.Int32.Parse(buttonObj.name.Substring(11, 1));
		string			nickName								= string.Empty;
		BirdGroup		birdGroup								= groupPath == "Cure"? BirdGroup.Cure : BirdGroup.Infect;
		
		if(birdGroup == BirdGroup.Cure)
		{
			selectCureUser										= idx;
			nickName											= cityInfo.userGroupInfo[CURE_USER_GROUP].userInfo[idx].nickname;
		}
		else
		{
			selectInfectUser									= idx;
			nickName											= cityInfo.userGroupInfo[INFECT_USER_GROUP].userInfo[idx].nickname;
		}

		// The selection is stored even for an empty slot, but the panel is redrawn only when the
		// slot holds a user.
		if(nickName == null || nickName == string.Empty)
		{
			return;
		}

		SetGroupInfo(birdGroup);
	}
}

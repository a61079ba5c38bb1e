/*
 * Shared enumerations that act as state, mode and selector values across the game: screen and
 * in-game phase, play mode, network messages, bird group and kind, sounds, popups, countries,
 * leaderboards and bonus phases. The HUD and warning scripts read several of them through
 * GameManager's static fields and GameData.
 */
using UnityEngine;

/// <summary>
/// Warning.Update compares GameManager.gameState against this enum and only moves warnings while it
/// equals Play.
/// </summary>
public enum GameState
{
    Nothing,
    Logo,
    Title,
    SelectBirdGroup,
    SelectBird,
    SelectCountry,
    Quest,
    Setting,
    Play,
    Opening,
    Shop,
    QuitMessage,
    Result,
}
/// <summary>
/// Inside GameState.Play, Warning.Update moves warnings only in the Play and Loading phases, so
/// every other phase, Pause included, freezes them in place.
/// </summary>
public enum GamePlayState
{
    PreStart,
    Start,
    Ready,
    Play,
    Revival,
    Pause,
    Resume,
    GameOver,
    PreEnd,
    End,
    Notify,
    Result,
	PreResult_Multi,
	Loading,
	Opening1,
	Opening2,
	Error,
	Nothing,
	BonusStage,
	Roulette,
}
public enum PlayMode
{
    Single,
    Network
}
public enum Device
{
    PC,
    WEB,
    ANDROID,
    IOS,
}
public enum ITWEEN_ACTION
{
    Pause,
    Resume,
    Stop,
    Destory,
}
#region animation and tween
namespace AnimationOrTween
{
    public enum Trigger
    {
        OnClick,
        OnHover,
        OnPress,
        OnHoverTrue,
        OnHoverFalse,
        OnPressTrue,
        OnPressFalse,
        OnActivate,
        OnActivateTrue,
        OnActivateFalse,
        OnDoubleClick,
        OnSelect,
        OnSelectTrue,
        OnSelectFalse,
    }
    public enum Direction
    {
        /// <summary>
        /// Reverse and Forward are numeric opposites, with Toggle at zero between them.
        /// </summary>
        Reverse = -1,
        Toggle = 0,
        Forward = 1,
    }
    public enum EnableCondition
    {
        DoNothing = 0,
        EnableThenPlay = 1,
        IgnoreDisabledState = 2,
    }
    public enum DisableCondition
    {
        /// <summary>
        /// These values mirror Direction's signs: DisableAfterReverse shares -1 with Reverse and
        /// DisableAfterForward shares 1 with Forward.
        /// </summary>
        DisableAfterReverse = -1,
        DoNotDisable = 0,
        DisableAfterForward = 1,
    }
}
#endregion
public enum NetworkPlayState
{
	nothoing,
	Waiting,
	lobby,
	start,
	play,
}
public enum NetworkProtocol
{
	SelectBirdNum,
	PlayerInfo,
	PlayerInfo2,
	Ready,
	GameStart,
	GamePlay,
    BirdPos,
	GameResult,
}
public enum NetworkState
{
    Nothing,
    Login,
    SelectBirdGroup,
    GetResetTimeBirdGroup,
    GetResetTimeCity,
    SelectCity,
    NextCityInfo,
    GetSelectCityInfo,
    GetCureRankingInfo,
    GetInfectRankingInfo,
    SendSingleGameResult,
    SendMultiGameResult,
    BuyItem,
    BuyBird,
}
/// <summary>
/// Warning.Init maps Left to a direction of -1, so the warning starts at positive x and travels
/// toward negative x; Right does the reverse.
/// </summary>
public enum BirdDirection
{
    Left,
    Right,
}
/// <summary>
/// UIManager tests only for Cure (cure icon, cure high score, cure leaderboard); Nothing and Infect
/// both take the infect branch.
/// </summary>
public enum BirdGroup
{
	Nothing,
	Infect,
	Cure,
}

public enum BirdKind
{
	Nothing, 
	Basic,
	Booster, 
	Smog, 
	Life, 
	CoinCreater, 
	BoosterCreater,
}
/// <summary>
/// 비행기 해금 조건
/// </summary>
public enum BirdTakeCondition
{
	Basic, 
	CashBuy, 
	CoinBuy, 
	playNum, 
	CureNum, 
	InfectNum, 
	moveDistance, 
	GetBoosterNum, 
	DeadNum, 
	GetCoin, 
	Crash, 
	EventPlayNum,
    Empty,
}
public enum TapShopKind
{
	Jewel,
	Coin
}

public enum TouchState
{
	Nothing,
	Began,
	Move,
	End,
}

public enum QuestKind
{
	moveDistance, 
	Crash, 
	NoCrashDistance, 
	PlayTime, 
	RevivalInfectBird, 
	RevivalCureBird, 
	GetCoin, 
	InfectNum, 
	CureNum, 
	GetInfectBirdNum, 
	GetCureBirdNum
}

/// <summary>
/// ShowResult plays BestScore once when either the infection count or the distance sets a new
/// record.
/// </summary>
public enum SoundKind
{
    Button,
    Booster,
    GetItem,
    Die,
    Infect,
    Jump,
    StartLine,
    BuildingExplosion,
    CureOpening,
    QuestClear,
    BestScore,
    GetItemLife,
    ItemNotice,
    GetItemAll,
    Revival,
    GameBgm,
    TitleBgm,
	BonusStageBgm,		// 보너스에서 틀어지는 음악
	RouletteBgm,
}

public enum PopupKind
{
    Nothing,
    General,
    MultiplayError,
    BirdGroupConfirm,
    SelectedBirdGroupInfo,
    NetworkError,
    NetworkDelayError,
    SelectCityError,
	BirdBuy,
	CoinEmpty,
    SelectCountry,
    SelectCountryError,
    BuyJewel,
    BuyCoin,
    NewGame,
    GoHome,
	Quit,
}

/// <summary>
/// Nothing is -1, so Usa through Egypt take 0 to 4 and Total is 5, the count of real countries
/// before it.
/// </summary>
public enum GameCountry
{
	Nothing = -1,
	Usa,
	Korea,
	Japan,
	China,
    Egypt,
	Total,
}

public enum RewardKind
{
    Cash,
    Coin,
    Bird,
}

public enum Popup2Kind
{
    Bird,
    Quest
}

public enum TapBirdKind
{
    All,
    Basic,
    Booster,
    Smog,
    Life,
    Item,
    My,
}

/// <summary>
/// ShowResult reports to Cure or Infect depending on the saved bird group, and to Distance for a
/// new distance record.
/// </summary>
public enum LeaderBoardKind
{
	Cure,	
	Infect,
	Distance,
}

public enum GameLanguage
{
    Korean,
    English,
    Japanese,
    Chinese,
}

public enum BonusPlayState
{
	Nothing,
    FadeIn,
	PreStart,
    Start,
    Play,
    End,
    FadeOut,
    Return,
}

public enum BuyKind
{
    Nothing,
    Coin,
    Cash,
}

/*
 * Bundles references to the game's sound, score, UI, shop, social and gift controllers into one
 * value type that has no logic of its own; each field stays null until something assigns it.
 */
using System;

/// <summary>
/// Serializable lets Unity save the struct's references when it is a field of a serialized object.
/// </summary>
[Serializable]
public struct Controllers
{
    public Sounds sounds;
    public ScoreController scoreController;
    public UICollectObjectsProgressController collectObjectsProgressController; 
    public UIGameCompleteDialog gameCompleteController;
    public UISelectCharacter selectCharacter;
    public CountdownController countdownController ;
    public FortuneWhelController fortuneWheelController ;
    public TicketsController tikectController ;
    public ComboController comboController ;
    public ShopController shopController ;
    public UIingameContoller inGameController ;
    public DifficultyLevelsController difficultyLevelsController ;
    public ScreenShotController screenShotController ;
    public SocialManager socialManager ;
    public GiftController giftController ;
}

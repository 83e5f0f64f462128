using UnityEngine;
using Xunit;

// The engine's rules as the game's own code leans on them.
public class EngineRulesTests
{
    [Fact]
    public void AClosedDialogAndItsModalAreGoneAndCompareEqualToNull()
    {
        using var play = new Play();
        play.Do("click settingsButton");
        GameObject modal = Play.Find<Transform>("modal").gameObject;
        GameObject dialog = Play.Find<Transform>("settingsDialogMainMenu").gameObject;

        play.Do("click closeButton");
        Assert.True(modal == null);
        Assert.False(dialog);
        Assert.Equal(0, DialogsController.instance.getOpenedDialogsCount());
        play.Do("click playButton");
        Assert.Equal("MapMenu", Application.loadedLevelName);
    }

    [Fact]
    public void InvokeCallsAPrivateMethodByNameWhenItsTimeHasCome()
    {
        using var play = new Play();
        play.Do("click playButton", "click addCoinsButton");
        float clicked = Time.time;
        play.Do("click playButton");
        // RewardCoins' Invoke("addCoins", 1) came a second later.
        Assert.Equal(110, GameDataController.instance.getCoinsCount());
        Assert.Equal("110", Play.Find<tk2dTextMesh>("coinsCountLabel").text);
        Assert.True(Time.time - clicked >= 1);
    }

    [Fact]
    public void LoadingALevelKeepsOnlyWhatIsNotDestroyedOnLoad()
    {
        using var play = new Play();
        GameDataController data = GameDataController.instance;
        MainMenuController menu = Object.FindObjectOfType<MainMenuController>();

        play.Do("click playButton");
        Assert.Equal("MapMenu", Application.loadedLevelName);
        Assert.True(menu == null);
        Assert.Same(data, GameDataController.instance);
        Assert.True(data != null && AudioManager.instance != null && DialogsController.instance != null && AdsGol.instance != null);
    }
}

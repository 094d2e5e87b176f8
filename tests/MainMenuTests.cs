using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MainMenuTests : GameTest
{
    [Fact]
    public void PlayLoadsTheGameBehindALoadingTip()
    {
        Text tip = Object.FindObjectOfType<GameManager>().LoadingScreen.transform.FindChild("Tip").GetComponent<Text>();
        Play();
        Assert.Equal(1, Application.loadedLevel);
        Assert.Contains(tip.text, Constants.Game_Tips);
        Assert.NotNull(GameObject.FindWithTag(Tags.Player));
        NoErrors();
    }
}

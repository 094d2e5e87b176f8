/*
 * Customisation tests open the customisation panel with a chosen gem count, pick gender and
 * colour, and read the fur colour of Ridge's mesh as hex to check the preview, the paid apply, the
 * free reset and that each choice persists across restarts.
 */
using Smart.People.Lib;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CustomisationTests : GameTest
{
    const string Panel = "Canvas/MainMenu/Customization/";

    void OpenCustomisation(int gems)
    {
        UserPrefs.Gems = gems;
        PlayAfterTutorial();
        Do("send Canvas/InGameHud/StatusHud/Menu Click", "send Canvas/MainMenu/CustomizationTab Click");
    }

    static string Fur()
    {
        // Reads the material colour of the LeopardMesh child as an RGB hex string, the same form
        // the preview image is compared in.
        return Find("Ridge/LeopardMesh").GetComponent<SkinnedMeshRenderer>().material.color.ToHexStringRGB();
    }

    [Fact]
    public void APickedColourPreviewsAppliesForFiveGemsAndResetsToWhite()
    {
        OpenCustomisation(10);
        Assert.NotNull(Find("Ridge/ColorCamera"));
        Do("send " + Panel + "Female Click", "send " + Panel + "Gold Click");
        Assert.Equal("FFCC66", Get<Image>(Panel + "Preview").color.ToHexStringRGB());
        // Picking a colour tints the fur before Apply; ColorCamera is present while previewing and
        // gone after Apply.
        Assert.Equal("FFCC66", Fur());

        Do("send " + Panel + "Apply Click");
        Assert.NotNull(Find("Purchase Successfully(Clone)"));
        Assert.Null(Find("Ridge/ColorCamera"));
        Assert.Equal("female-selected", Get<Image>(Panel + "Female").sprite.name);
        Assert.Equal("male-up", Get<Image>(Panel + "Male").sprite.name);
        // A female lion has scale 1 and a male one 1.2, as the reset to male below shows.
        Assert.Equal(Vector3.one, Find("Ridge").transform.localScale);

        Do("send \"Purchase Successfully(Clone)/OK\" Click");
        Restart();
        // Ten gems minus five for the apply leaves five.
        Assert.Equal(5, UserPrefs.Gems);
        Assert.Equal("FFCC66", Fur());
        Assert.True(Get<Controller>("Ridge").isFemale);

        Do("send Canvas/Quest/Quit Click", "send Canvas/InGameHud/StatusHud/Menu Click", "send Canvas/MainMenu/CustomizationTab Click");
        Assert.Equal("female-selected", Get<Image>(Panel + "Female").sprite.name);
        Do("send " + Panel + "Grey Click", "send " + Panel + "Reset Click", "send " + Panel + "Male Click");
        // Reset turns both fur and preview back to white at no cost, and the male choice still
        // holds after the restart.
        Assert.Equal("FFFFFF", Fur());
        Assert.Equal("FFFFFF", Get<Image>(Panel + "Preview").color.ToHexStringRGB());
        Assert.Equal(1.2f, Find("Ridge").transform.localScale.x);
        Assert.Equal(5, UserPrefs.Gems);
        Restart();
        Assert.False(Get<Controller>("Ridge").isFemale);
        Assert.Equal("FFFFFF", Fur());
        NoErrors();
    }

    [Fact]
    public void ApplyingWithFewerThanFiveGemsOffersGemsAndTakesNone()
    {
        OpenCustomisation(4);
        // Four gems are one short of the five-gem price.
        Do("send " + Panel + "Brown Click", "send " + Panel + "Apply Click");
        Assert.NotNull(Find("OutOfGems(Clone)"));
        Assert.Null(Find("Purchase Successfully(Clone)"));
        // Loading from the save checks the stored gem count, not only the value held in memory.
        UserPrefs.Load();
        Assert.Equal(4, UserPrefs.Gems);
        NoErrors();
    }
}

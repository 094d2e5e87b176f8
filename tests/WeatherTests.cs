/*
 * Play-mode tests check the in-game HUD clock, date, weather and temperature labels, and how the
 * day-night sky drives skybox, fog, ambient light and the night vision button. Each test starts
 * from PlayAfterTutorial, reads scene objects by hierarchy path, drives the game through Do
 * command strings, and ends with NoErrors. SkyTurns steps the DayNightSystem forward until it
 * reaches a wanted sky.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WeatherTests : GameTest
{
    const string Clock = "Canvas/InGameHud/StatusHud/Clock/";
    const string NightVision = "Canvas/InGameHud/Controlls/NightVision";

    /// <summary>
    /// Reads the label text of a child of the Clock object.
    /// </summary>
    static string Text(string name)
    {
        return Get<Text>(Clock + name).text;
    }

    void SkyTurns(DayNightSystem.SkyType sky)
    {
        DayNightSystem day = Get<DayNightSystem>("WeatherSystem");
        // Capped at 200 steps, so an unreachable sky ends the loop without failing here; the
        // assertions that follow catch it.
        for (int i = 0; i < 200 && day._skyType != sky; i++)
        {
            day.ChangeTime();
        }
        Do("wait 0.1");
    }

    [Fact]
    public void ClockDateAndWeatherShowAndSleepingChangesTheSky()
    {
        PlayAfterTutorial();
        Assert.Equal("Current Time:8:04", Text("Time"));
        Assert.Equal("Date:1/1/2015", Text("Date"));
        Assert.Equal("Current Weather:Sunny", Text("Weather"));
        Assert.Equal("Current Temperature:70°", Text("Temperature"));
        // TrimEnd drops the trailing slash so the path names the Clock object itself.
        Do("send " + Clock.TrimEnd('/') + " changeWeather Foggy", "wait 1");
        Assert.Equal("Current Weather:Foggy", Text("Weather"));
        Do("axis Horizontal 1", "wait 1.2833", "axis Horizontal 0", "axis Vertical 1", "wait 3.5", "axis Vertical 0",
            "send Canvas/InGameHud/Controlls/Pee Click", "wait 4", "send Canvas/InGameHud/Controlls/Sleep Click", "wait 10");
        DayNightSystem day = Get<DayNightSystem>("WeatherSystem");
        Material[] skies = { day.Dawn, day.Noon, day.Evening, day.Night };
        // Indexing assumes the SkyType values run Dawn, Noon, Evening, Night in the same order as
        // this array.
        Assert.Same(skies[(int)day._skyType], RenderSettings.skybox);
        // The button must exist exactly when the sky is Evening or later.
        Assert.Equal(day._skyType >= DayNightSystem.SkyType.Evening, Find(NightVision) != null);
        NoErrors();
    }

    [Fact]
    public void NightShowsTheNightVisionButtonAndDaylightSwitchesItOff()
    {
        PlayAfterTutorial();
        DayNightSystem day = Get<DayNightSystem>("WeatherSystem");
        Assert.Same(day.Dawn, RenderSettings.skybox);
        Assert.Null(Find(NightVision));
        SkyTurns(DayNightSystem.SkyType.Night);
        Assert.Same(day.Night, RenderSettings.skybox);
        Assert.Equal(day.Night_C, RenderSettings.fogColor);
        Do("send " + NightVision + " Click");
        SkyTurns(DayNightSystem.SkyType.Evening);
        Assert.Equal(day.Evening_C, RenderSettings.ambientLight);
        Assert.NotNull(Find("Effects/NightVision"));
        SkyTurns(DayNightSystem.SkyType.Noon);
        Assert.Same(day.Noon, RenderSettings.skybox);
        Assert.Null(Find(NightVision));
        Assert.Null(Find("Effects/NightVision"));
        NoErrors();
    }

    [Theory]
    [InlineData(9 * 60 + 30, "Current Time:9:30 AM")]
    [InlineData(15 * 60 + 5, "Current Time:3:05 PM")]
    [InlineData(12 * 60 + 10, "Current Time:12:10 PM")]
    [InlineData(10, "Current Time:12:10 AM")]
    public void TwelveHourClockShowsAmOrPm(int minutes, string time)
    {
        PlayAfterTutorial();
        Get<ClockUniStorm>(Clock.TrimEnd('/')).use12hourclock = true;
        // startTime is a fraction of a day: 905 minutes gives 905/1440, about 0.628, shown as 3:05
        // PM.
        Get<UniStormMobileWeatherSystem_C>("UniStormSystemEditor").startTime = minutes / 1440f;
        Do("wait 0.5");
        Assert.Equal(time, Text("Time"));
        NoErrors();
    }
}

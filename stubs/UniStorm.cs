// Stand-in for UniStorm Mobile (UniStormMobileWeatherSystem_C): the weather clock and calendar advancing with game time, and forced weather.
using System;
using UnityEngine;

public class UniStormMobileWeatherSystem_C : MonoBehaviour
{
    private static readonly int[] DaysInMonth = { 31, 28, 31, 30, 31, 30, 31, 31, 30, 31, 30, 31 };

    public float startTime = 8f / 24f;
    public float dayLength = 24f;
    public float minuteCounter;
    public float hourCounter;
    public float dayCounter = 1f;
    public float monthCounter = 1f;
    public float yearCounter = 2015f;
    public int temperature = 70;
    public int weatherForecaster = 8;
    public string weatherString;

    private double clock;

    void Awake()
    {
        clock = startTime;
        UpdateClock();
        InstantWeather();
    }

    void Update()
    {
        if ((float)clock != startTime)
        {
            clock = startTime;
        }
        clock += Time.deltaTime / (dayLength * 60.0);
        while (clock >= 1.0)
        {
            clock -= 1.0;
            NextDay();
        }
        startTime = (float)clock;
        UpdateClock();
    }

    /// <summary>
    /// This stub only sets weatherString; no fog, cloud or particle effects change as they would in
    /// UniStorm.
    /// </summary>
    public void InstantWeather()
    {
        switch (weatherForecaster)
        {
            case 1:
                weatherString = "Foggy";
                break;
            case 2:
                weatherString = temperature <= 32 ? "Light Snow" : "Light Rain";
                break;
            case 3:
                weatherString = temperature <= 32 ? "Snow Storm" : "Thunder Storm";
                break;
            case 4:
            case 5:
            case 6:
                weatherString = "Partly Cloudy";
                break;
            case 7:
                weatherString = "Mostly Clear";
                break;
            case 8:
            case 9:
                weatherString = "Sunny";
                break;
            case 10:
                weatherString = "Lightning Bugs";
                break;
            case 11:
                weatherString = "Mostly Cloudy";
                break;
            case 12:
                weatherString = "Heavy Rain";
                break;
            case 13:
                weatherString = "Falling Leaves";
                break;
        }
    }

    private void UpdateClock()
    {
        double seconds = Math.Round(clock * 86400.0);
        hourCounter = (float)Math.Floor(seconds / 3600.0);
        minuteCounter = (float)Math.Floor(seconds % 3600.0 / 60.0);
    }

    private void NextDay()
    {
        dayCounter++;
        int month = Mathf.Clamp((int)monthCounter, 1, 12);
        if (dayCounter > DaysInMonth[month - 1])
        {
            dayCounter = 1f;
            monthCounter = month + 1;
            if (monthCounter > 12f)
            {
                monthCounter = 1f;
                yearCounter++;
            }
        }
    }
}

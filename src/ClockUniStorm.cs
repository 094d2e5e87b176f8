using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Drives the on-screen clock, date, weather and temperature texts from the UniStorm weather system
/// found in the scene.
/// </summary>
public class ClockUniStorm : MonoBehaviour {

	UniStormMobileWeatherSystem_C uniStormSystem;
	GameObject uniStormObject;
    public enum weatherType {Foggy, LightRain, LightSnow, ThunderStorm, SnowStorm, PartlyCloudy, MostlyClearWithDust, Sunny, LightningBugs, MostlyCloudy, HeavyRainNoThunder,FallingLeaves }
    public bool use12hourclock;
    
    
    public Text ClockText;
    public Text DateText;
    public Text WeatherText;
    public Text TempText;                   
    
	/// <summary>
	/// Looks the weather system up by object name, so the scene object must be called exactly
	/// "UniStormSystemEditor". When either lookup fails only an error is logged and uniStormSystem
	/// stays unset.
	/// </summary>
	void Start() {
        //Checks if UniStorm Mobile object is in scene
        if (GameObject.Find("UniStormSystemEditor")){
            uniStormObject = GameObject.Find("UniStormSystemEditor");        
        }
        else {
            Debug.LogError("Null");
        }       
        //Checks to make sure the UniStorm Mobile script is attached to object.
        if (uniStormObject.GetComponent<UniStormMobileWeatherSystem_C>()) {
            uniStormSystem = uniStormObject.GetComponent<UniStormMobileWeatherSystem_C>();
        }
        else {
            Debug.LogError("weather null");
        }               
    }
    /// <summary>
    /// Forces a certain weather type: sets the weatherForecaster (and where needed the
    /// temperature or month) for the selected weather type enum, then calls InstantWeather
    /// to apply that weather.
    /// </summary>
    public void changeWeather (weatherType weatherName) {
        // Each weather type maps to a weatherForecaster code. Several codes are shared (2 for
        // light rain and snow, 3 for storms), and the temperature set beside them is what
        // separates rain (55) from snow (20).
        switch (weatherName) {
            case weatherType.Foggy:                
                uniStormSystem.weatherForecaster = 1;    
            break;
            case weatherType.LightRain:
                uniStormSystem.temperature = 55;
                uniStormSystem.weatherForecaster = 2;
            break;
            case weatherType.LightSnow:
                uniStormSystem.temperature = 20;
                uniStormSystem.weatherForecaster = 2;
            break;
            case weatherType.ThunderStorm:
                uniStormSystem.temperature = 55;
                uniStormSystem.weatherForecaster = 3;
            break;
            case weatherType.SnowStorm:
                uniStormSystem.temperature = 20;
                uniStormSystem.weatherForecaster = 3;
            break;
            case weatherType.PartlyCloudy:                
                uniStormSystem.weatherForecaster = 4;
            break;
            case weatherType.MostlyClearWithDust:               
                uniStormSystem.weatherForecaster = 7;
            break;
            case weatherType.Sunny:                
                uniStormSystem.weatherForecaster = 8;
            break;
            case weatherType.LightningBugs:
                uniStormSystem.temperature = 80;
                uniStormSystem.weatherForecaster = 10;
            break;
            case weatherType.MostlyCloudy:               
                uniStormSystem.weatherForecaster = 11;
            break;
            case weatherType.HeavyRainNoThunder:                
                uniStormSystem.weatherForecaster = 12;
            break;
            case weatherType.FallingLeaves:
                // Falling leaves also moves the month counter to 8 along with the forecaster code.
                uniStormSystem.monthCounter = 8f;
                uniStormSystem.weatherForecaster = 13;
            break;
            default: 
            break;
        }
        //Apply weather instantly, you need this function here to activate the weatherForecaster. It forces it to 
        //happen instantly, otherwise UniStorm has smooth transitions for weather.
        uniStormSystem.InstantWeather();
    }
    /// <summary>
    /// Rewrites every text each frame, so the readout always follows the weather system's current
    /// counters.
    /// </summary>
    void Update() {
        //If 12houClock is unchecked than it displays 24 hour clock. 
        if (use12hourclock == false) {
            //Changes text to user's current time ie. Current Time: 10:10
            ClockText.text = "Current Time:" + uniStormSystem.hourCounter + ":" + uniStormSystem.minuteCounter.ToString("00");
        }
        if (use12hourclock == true)
        {
            //If it is before noon than display a clock with AM at the end, midnight as 12
            if (uniStormSystem.hourCounter < 12)
            {                
                ClockText.text = "Current Time:" + (uniStormSystem.hourCounter == 0 ? 12 : uniStormSystem.hourCounter) + ":" + uniStormSystem.minuteCounter.ToString("00") + " AM";
            }
            //If it is noon or later than display PM at the end of the clock.
            if (uniStormSystem.hourCounter >= 12)
            {                
                // Hours 13 and up subtract 12. For example, hour 15 with minute 5 shows "3:05 PM".
                ClockText.text = "Current Time:" + (uniStormSystem.hourCounter == 12 ? 12 : uniStormSystem.hourCounter - 12) + ":" + uniStormSystem.minuteCounter.ToString("00") + " PM";
            }
        }
        
        //Displays the current Date ie. Date: 2/8/15
        DateText.text = "Date:" + uniStormSystem.monthCounter + "/" + uniStormSystem.dayCounter + "/" + uniStormSystem.yearCounter;
        //Displays the current weather ie. Current Weather: Clear Skies
        WeatherText.text = "Current Weather:" + uniStormSystem.weatherString;
        //Displays the current temperature ie. Current Temperature: 55.2
        TempText.text = "Current Temperature:" + uniStormSystem.temperature + "°";
    }
}

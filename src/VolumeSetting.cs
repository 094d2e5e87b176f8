public class VolumeSetting : KidStatBarHandler
{
    public bool isAgility;
    public bool isDexterity;
    public bool isVitality;
}

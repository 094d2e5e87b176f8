/*
 * Draws a scrollable minimap of a square terrain and lets the player teleport by tapping a spot on
 * it. Start finds the player, the cub, the animal areas and the dens by tag and object name and
 * fills the matching Transform fields. Every frame, Update converts each world position's X/Z
 * offset from the terrain into a blip position on the Map rect and swaps den icons by ownership.
 * On the first frame after each enable, it also scrolls to the player's blip. OnClickButton takes
 * the same name strings Start matches, moves the player through LevelManager, and then hides the
 * map, which re-arms that first-frame scroll.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class LevelMap : MonoBehaviour
{
    public GameObject MapCloseButton;
    public Transform TerrainObject;
    public Transform Player;
    public Transform StagArea;
    public Transform EagleArea;
    public Transform DeerArea;
    public Transform RabbitArea;
    public Transform GazelleArea;
    public Transform WildDogArea;
    public Transform ElephantArea;
    public Transform CrocoDileArea;
    public Transform FoxArea;
    public Transform LeopardArea;
    public Transform BoarArea;
    public Transform SeagullArea;
    public Transform CheetehArea;
    public Transform GoatArea;
    public Transform Home1;
    public Transform Home2;
    public Transform Home3;
    public Transform BearArea;
    public Transform Cub;

    public RectTransform Map;

    public RectTransform PlayerBlip;
    public RectTransform stagBlip;
    public RectTransform eagleBlip;
    public RectTransform DeerBlip;
    public RectTransform RabbitBlip;
    public RectTransform GazelleBlip;
    public RectTransform WildDogBlip;
    public RectTransform ElephantBlip;
    public RectTransform CrocoDileBlip;

    public RectTransform FoxBlip;

    public RectTransform LeopardBlip;
    public RectTransform BoarBlip;
    public RectTransform SeagullBlip;
    public RectTransform CheetehBlip;
    public RectTransform goatBlip;
    public RectTransform homeBlip1;
    public RectTransform homeBlip2;
    public RectTransform homeBlip3;
    public RectTransform BearBlip;
    public RectTransform CubBlip;
    public Sprite UnselectedHome, SelectedHome;

    /// <summary>
    /// World-unit size of the terrain on X and Z, used for every blip; a blip lands inside the Map
    /// rect only for positions within 0..2000 of the terrain origin on each axis.
    /// </summary>
    float TerrainWidth = 2000;
    float TerrainHeight = 2000;
    float lerpSpeed = 0.8f;

    /// <summary>
    /// Scratch values reused by every blip block in Update; each block overwrites both before
    /// reading them.
    /// </summary>
    float xPosition;
    float yPosition;
    /// <summary>
    /// False until the first Update after enable has centred the scroll view on the player;
    /// OnEnable resets it.
    /// </summary>
    private bool setPlayer;
    private Vector3 currentPosition;

    /// <summary>
    /// Inspector values are kept for any field whose object isn't found, since only matching names
    /// overwrite a field. FindGameObjectsWithTag returns active objects only, and if two objects
    /// share a name the last one found wins.
    /// </summary>
    void Start()
    {
        // Get Player Transform         
        Player = GameObject.FindWithTag("Player").transform;

        // Get Locations
        foreach (var item in GameObject.FindGameObjectsWithTag("Area"))
        {

            // Some object names don't match the field they fill: "PolarBearArea" fills BoarArea
            // and "CougerArea" fills CheetehArea. Names are case-sensitive, so "wilddogArea" and
            // "CROCODILEArea" must match exactly.
            switch (item.name)
            {

                case "StagArea":
                    StagArea = item.transform;
                    break;

                case "EagleArea":
                    EagleArea = item.transform;
                    break;

                case "DeerArea":
                    DeerArea = item.transform;
                    break;

                case "RabbitArea":
                    RabbitArea = item.transform;
                    break;

                case "GazelleArea":
                    GazelleArea = item.transform;
                    break;
                case "BearArea":
                    BearArea = item.transform;
                    break;

                case "wilddogArea":
                    WildDogArea = item.transform;
                    break;
                case "ElephantArea":
                    ElephantArea = item.transform;
                    break;

                case "CROCODILEArea":
                    CrocoDileArea = item.transform;
                    break;

                case "FoxArea":
                    FoxArea = item.transform;
                    break;

                case "LeopardArea":
                    LeopardArea = item.transform;
                    break;

                case "PolarBearArea":
                    BoarArea = item.transform;
                    break;

                case "SeagullArea":
                    SeagullArea = item.transform;
                    break;

                case "GoatArea":
                    GoatArea = item.transform;
                    break;

                case "CougerArea":
                    CheetehArea = item.transform;
                    break;

            }
        }
        
        // Get cub
       
        if(GameObject.FindWithTag("Cub"))
        {
            // The cub is optional; Cub stays unassigned when no object carries the tag, and Update
            // then skips its blip.
            Cub = GameObject.FindWithTag("Cub").transform;
        }
        
        // Get Dens
        foreach (var item in GameObject.FindGameObjectsWithTag("DenArea"))
        {

            // Den objects are numbered from 2, so DenArea2, DenArea3 and DenArea4 fill Home1,
            // Home2 and Home3.
            switch (item.name)
            {

                case "DenArea2":
                    Home1 = item.transform;
                    break;

                case "DenArea3":
                    Home2 = item.transform;
                    break;

                case "DenArea4":
                    Home3 = item.transform;
                    break;

            }
        }
    }
    /// <summary>
    /// Called from map buttons with an object name as the argument, using the same strings as Start
    /// (for example "PolarBearArea" for BoarArea). A string with no case does nothing and leaves
    /// the map open. Each case reads the matching field's position, so that field must have been
    /// filled by Start or the inspector.
    /// </summary>
    public void OnClickButton(string area)
    {
        Debug.Log("Areas: " + area);
        currentPosition = Player.transform.position;

        switch (area)
        {

            case "DenArea2":
                SetPlayerPosition(Home1.position);
                break;

            case "DenArea3":
                SetPlayerPosition(Home2.position);
                break;

            case "DenArea4":
                SetPlayerPosition(Home3.position);
                break;

            case "StagArea":
                SetPlayerPosition(StagArea.position);
                break;

            case "EagleArea":
                SetPlayerPosition(EagleArea.position);
                break;

            case "DeerArea":
                SetPlayerPosition(DeerArea.position);
                break;

            case "RabbitArea":
                SetPlayerPosition(RabbitArea.position);
                break;

            case "GazelleArea":
                SetPlayerPosition(GazelleArea.position);
                break;
            case "BearArea":
                SetPlayerPosition(BearArea.position);
                break;

            case "wilddogArea":
                SetPlayerPosition(WildDogArea.position);
                break;
            case "ElephantArea":
                SetPlayerPosition(ElephantArea.position);
                break;

            case "CROCODILEArea":
                SetPlayerPosition(CrocoDileArea.position);
                break;

            case "FoxArea":
                SetPlayerPosition(FoxArea.position);
                break;

            case "LeopardArea":
                SetPlayerPosition(LeopardArea.position);
                break;

            case "PolarBearArea":
                SetPlayerPosition(BoarArea.position);
                break;

            case "SeagullArea":
                SetPlayerPosition(SeagullArea.position);
                break;

            case "GoatArea":
                SetPlayerPosition(GoatArea.position);
                break;

            case "CougerArea":
                SetPlayerPosition(CheetehArea.position);
                break;

        }
    }
    /// <summary>
    /// Order matters: the player is moved before the HUD and map are hidden. Deactivating the
    /// parent also disables this component, so the next time the map opens, OnEnable runs and the
    /// scroll is re-centred.
    /// </summary>
    void SetPlayerPosition(Vector3 position)
    {
        GameObject.FindGameObjectWithTag("LevelManager").GetComponent<LevelManager>().SetPlayerPosition(position);
        SingletonForScripts<UIReferenceManager>.Instance.HideHud();
        MapCloseButton.SetActive(false);

        transform.parent.gameObject.SetActive(false);
    }
    void OnEnable()
    {
        // Makes the next Update re-find the player and scroll the map to its blip, so each opening
        // of the map starts on the player.
        setPlayer = false;
    }

    /// <summary>
    /// Each block follows the same mapping: take the world offset from the terrain origin on X and
    /// Z, divide by the terrain size and scale by the Map rect size. World Z becomes map Y. Blip
    /// rotation is reset to zero each frame so blips stay upright.
    /// </summary>
    void Update()
    {
        #region PLAYER BLIP MOVEMENT CODE

        xPosition = Player.position.x - TerrainObject.position.x;
        yPosition = Player.position.z - TerrainObject.position.z;

        // Example: terrain at (0,0,0), player at x=500, z=1000 and a 1024x1024 Map rect give a
        // blip at (500/2000*1024, 1000/2000*1024) = (256, 512).
        PlayerBlip.localPosition = new Vector3(((xPosition / TerrainWidth) * Map.rect.width), (yPosition / TerrainHeight) * Map.rect.height, 0);

        // Only the first child turns, by the negated world yaw, because positive Y rotation is
        // clockwise seen from above while positive UI Z rotation is counter-clockwise. The arrow
        // therefore keeps heading with the player while the blip itself stays unrotated.
        PlayerBlip.transform.GetChild(0).GetComponent<RectTransform>().localEulerAngles = new Vector3(0, 0, -Player.eulerAngles.y);
        PlayerBlip.transform.localEulerAngles = new Vector3(0, 0, 0);
        #endregion


        #region STAG BLIP MOVEMENT CODE

        xPosition = StagArea.position.x - TerrainObject.position.x;
        yPosition = StagArea.position.z - TerrainObject.position.z;

        stagBlip.localPosition = new Vector3(((xPosition / TerrainWidth) * Map.rect.width), (yPosition / TerrainHeight) * Map.rect.height, 0);
        stagBlip.transform.localEulerAngles = new Vector3(0, 0, 0);
        #endregion STAG BLIP MOVEMENT CODE

        #region BEAR BLIP MOVEMENT CODE

        xPosition = BearArea.position.x - TerrainObject.position.x;
        yPosition = BearArea.position.z - TerrainObject.position.z;

        BearBlip.localPosition = new Vector3(((xPosition / TerrainWidth) * Map.rect.width), (yPosition / TerrainHeight) * Map.rect.height, 0);
        BearBlip.transform.localEulerAngles = new Vector3(0, 0, 0);
        #endregion BEAR BLIP MOVEMENT CODE

        #region DEER BLIP MOVEMENT CODE

        xPosition = DeerArea.position.x - TerrainObject.position.x;
        yPosition = DeerArea.position.z - TerrainObject.position.z;

        DeerBlip.localPosition = new Vector3(((xPosition / TerrainWidth) * Map.rect.width), (yPosition / TerrainHeight) * Map.rect.height, 0);
        DeerBlip.transform.localEulerAngles = new Vector3(0, 0, 0);
        #endregion

        #region RABBIT BLIP MOVEMENT CODE

        xPosition = RabbitArea.position.x - TerrainObject.position.x;
        yPosition = RabbitArea.position.z - TerrainObject.position.z;

        RabbitBlip.localPosition = new Vector3(((xPosition / TerrainWidth) * Map.rect.width), (yPosition / TerrainHeight) * Map.rect.height, 0);
        RabbitBlip.transform.localEulerAngles = new Vector3(0, 0, 0);
        #endregion

        #region GAZELE BLIP MOVEMENT CODE

        xPosition = GazelleArea.position.x - TerrainObject.position.x;
        yPosition = GazelleArea.position.z - TerrainObject.position.z;

        GazelleBlip.localPosition = new Vector3(((xPosition / TerrainWidth) * Map.rect.width), (yPosition / TerrainHeight) * Map.rect.height, 0);
        GazelleBlip.transform.localEulerAngles = new Vector3(0, 0, 0);
        #endregion

        #region WILDDOG BLIP MOVEMENT CODE

        xPosition = WildDogArea.position.x - TerrainObject.position.x;
        yPosition = WildDogArea.position.z - TerrainObject.position.z;

        WildDogBlip.localPosition = new Vector3(((xPosition / TerrainWidth) * Map.rect.width), (yPosition / TerrainHeight) * Map.rect.height, 0);
        WildDogBlip.transform.localEulerAngles = new Vector3(0, 0, 0);
        #endregion

        #region elephant blip

        xPosition = ElephantArea.position.x - TerrainObject.position.x;
        yPosition = ElephantArea.position.z - TerrainObject.position.z;

        ElephantBlip.localPosition = new Vector3(((xPosition / TerrainWidth) * Map.rect.width), (yPosition / TerrainHeight) * Map.rect.height, 0);
        ElephantBlip.transform.localEulerAngles = new Vector3(0, 0, 0);
        #endregion

        #region CROCODILE BLIP MOVEMENT CODE

        xPosition = CrocoDileArea.position.x - TerrainObject.position.x;
        yPosition = CrocoDileArea.position.z - TerrainObject.position.z;

        CrocoDileBlip.localPosition = new Vector3(((xPosition / TerrainWidth) * Map.rect.width), (yPosition / TerrainHeight) * Map.rect.height, 0);
        CrocoDileBlip.transform.localEulerAngles = new Vector3(0, 0, 0);
        #endregion CROCODILE BLIP MOVEMENT CODE

        #region FOX BLIP MOVEMENT CODE

        xPosition = FoxArea.position.x - TerrainObject.position.x;
        yPosition = FoxArea.position.z - TerrainObject.position.z;

        FoxBlip.localPosition = new Vector3(((xPosition / TerrainWidth) * Map.rect.width), (yPosition / TerrainHeight) * Map.rect.height, 0);
        FoxBlip.transform.localEulerAngles = new Vector3(0, 0, 0);
        #endregion FOX BLIP MOVEMENT CODE

        #region LEOPARD BLIP MOVEMENT CODE

        xPosition = LeopardArea.position.x - TerrainObject.position.x;
        yPosition = LeopardArea.position.z - TerrainObject.position.z;

        LeopardBlip.localPosition = new Vector3(((xPosition / TerrainWidth) * Map.rect.width), (yPosition / TerrainHeight) * Map.rect.height, 0);
        LeopardBlip.transform.localEulerAngles = new Vector3(0, 0, 0);
        #endregion LEOPARD BLIP MOVEMENT CODE

        #region BOAR BLIP MOVEMENT CODE

        xPosition = BoarArea.position.x - TerrainObject.position.x;
        yPosition = BoarArea.position.z - TerrainObject.position.z;

        BoarBlip.localPosition = new Vector3(((xPosition / TerrainWidth) * Map.rect.width), (yPosition / TerrainHeight) * Map.rect.height, 0);
        BoarBlip.transform.localEulerAngles = new Vector3(0, 0, 0);
        #endregion BOAR BLIP MOVEMENT CODE

        #region SEAGULL BLIP MOVEMENT CODE

        xPosition = SeagullArea.position.x - TerrainObject.position.x;
        yPosition = SeagullArea.position.z - TerrainObject.position.z;

        SeagullBlip.localPosition = new Vector3(((xPosition / TerrainWidth) * Map.rect.width), (yPosition / TerrainHeight) * Map.rect.height, 0);
        SeagullBlip.transform.localEulerAngles = new Vector3(0, 0, 0);
        #endregion SEAGULL BLIP MOVEMENT CODE

        #region CHEETEH BLIP MOVEMENT CODE

        xPosition = CheetehArea.position.x - TerrainObject.position.x;
        yPosition = CheetehArea.position.z - TerrainObject.position.z;

        CheetehBlip.localPosition = new Vector3(((xPosition / TerrainWidth) * Map.rect.width), (yPosition / TerrainHeight) * Map.rect.height, 0);
        CheetehBlip.transform.localEulerAngles = new Vector3(0, 0, 0);
        #endregion CHEETEH BLIP MOVEMENT CODE

        #region GOAT BLIP MOVEMENT CODE

        xPosition = GoatArea.position.x - TerrainObject.position.x;
        yPosition = GoatArea.position.z - TerrainObject.position.z;

        goatBlip.localPosition = new Vector3(((xPosition / TerrainWidth) * Map.rect.width), (yPosition / TerrainHeight) * Map.rect.height, 0);
        goatBlip.transform.localEulerAngles = new Vector3(0, 0, 0);
        #endregion goat BLIP MOVEMENT CODE

        #region HOME BLIP MOVEMENT CODE

        xPosition = Home1.position.x - TerrainObject.position.x;
        yPosition = Home1.position.z - TerrainObject.position.z;
        // Each den blip shows SelectedHome when its DenScript reports OwnDen and UnselectedHome
        // otherwise. The den objects must carry a DenScript component for this check.
        if (Home1.gameObject.GetComponent<DenScript>().OwnDen)
        {
            homeBlip1.GetComponent<Image>().sprite = SelectedHome;
        }
        else
        {
            homeBlip1.GetComponent<Image>().sprite = UnselectedHome;
        }
        homeBlip1.localPosition = new Vector3(((xPosition / TerrainWidth) * Map.rect.width), (yPosition / TerrainHeight) * Map.rect.height, 0);
        homeBlip1.transform.localEulerAngles = new Vector3(0, 0, 0);
        #endregion

        #region HOME BLIP MOVEMENT CODE

        xPosition = Home2.position.x - TerrainObject.position.x;
        yPosition = Home2.position.z - TerrainObject.position.z;
        if (Home2.gameObject.GetComponent<DenScript>().OwnDen)
        {
            homeBlip2.GetComponent<Image>().sprite = SelectedHome;
        }
        else
        {
            homeBlip2.GetComponent<Image>().sprite = UnselectedHome;
        }
        homeBlip2.localPosition = new Vector3(((xPosition / TerrainWidth) * Map.rect.width), (yPosition / TerrainHeight) * Map.rect.height, 0);
        homeBlip2.transform.localEulerAngles = new Vector3(0, 0, 0);
        #endregion

        #region HOME BLIP MOVEMENT CODE

        xPosition = Home3.position.x - TerrainObject.position.x;
        yPosition = Home3.position.z - TerrainObject.position.z;
        if (Home3.gameObject.GetComponent<DenScript>().OwnDen)
        {
            homeBlip3.GetComponent<Image>().sprite = SelectedHome;
        }
        else
        {
            homeBlip3.GetComponent<Image>().sprite = UnselectedHome;
        }
        homeBlip3.localPosition = new Vector3(((xPosition / TerrainWidth) * Map.rect.width), (yPosition / TerrainHeight) * Map.rect.height, 0);
        homeBlip3.transform.localEulerAngles = new Vector3(0, 0, 0);
        #endregion

        // Unity's object test is false both for a never-assigned Cub and for a destroyed one, so
        // the cub blip just stops updating in either case.
        if(Cub)
        {
            xPosition = Cub.position.x - TerrainObject.position.x;
            yPosition = Cub.position.z - TerrainObject.position.z;

            CubBlip.localPosition = new Vector3(((xPosition / TerrainWidth) * Map.rect.width), (yPosition / TerrainHeight) * Map.rect.height, 0);
            CubBlip.transform.localEulerAngles = new Vector3(0, 0, 0);
        }

        // This runs after the player blip was placed earlier in this frame, so the scroll target
        // uses this frame's blip position. The re-found Player is first used for the blip next
        // frame.
        if (!setPlayer)
        {
            Player = GameObject.FindWithTag("Player").transform;
            // Normalized scroll position is the blip's anchored offset divided by the map size: an
            // anchored y of 512 on a 1024-high map gives 0.5, the vertical middle. ScrollRect
            // counts 0 as bottom and left.
            Map.transform.parent.GetComponent<ScrollRect>().verticalNormalizedPosition = PlayerBlip.anchoredPosition.y / Map.rect.height;
            Map.transform.parent.GetComponent<ScrollRect>().horizontalNormalizedPosition = PlayerBlip.anchoredPosition.x / Map.rect.width;
            setPlayer = true;
        }
    }
}

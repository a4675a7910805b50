/*
 * Keeps one network-warning window that survives scene loads and reports the current connection
 * type. CheckNetWorkType maps Unity's internetReachability onto UserNetWorkType and stores the
 * result in NetType. Show opens the window and plays the no-network voice clip.
 */
using UnityEngine;
using UnityEngine.UI;

public class NetWorkWindow : MonoBehaviour {

    public static NetWorkWindow Instance;
    public GameObject nwWindow;
    public Button closeBtn;
    public Button playSoundBtn;
    public Button goToSetingBtn;
    private UserNetWorkType netType;

    public UserNetWorkType NetType
    {
        get { return netType; }
        set { netType = value; }
    }

    // Use this for initialization
    private void Awake()
    {
        // Other scripts reach the window through Instance. Passing the component to
        // DontDestroyOnLoad keeps its GameObject alive across scene changes.
        Instance = this;
        DontDestroyOnLoad(this);
    }
    void Start () {
        closeBtn.onClick.AddListener(OnCloseClick);
        playSoundBtn.onClick.AddListener(OnPlaySoundClick);
        goToSetingBtn.onClick.AddListener(OnSetingNetWorkClick);
    }

    void OnPlaySoundClick()
    {
        AudioManager.PlayConflict(Global.GlobalFolder, Global.NoneNetWorkSound,false);
    }
    /// <summary>
    /// The settings button only closes the window, the same as the close button.
    /// </summary>
    void OnSetingNetWorkClick()
    {
        nwWindow.SetActive(false);
    }
    void OnCloseClick()
    {
        nwWindow.SetActive(false);
    }
    public void Show()
    {
        nwWindow.SetActive(true);
        OnPlaySoundClick();
    }

    // 检查网络类型
    public UserNetWorkType CheckNetWorkType()
    {
        if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
        {
            netType = UserNetWorkType.Phone;
        }
        else if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
        {
            netType = UserNetWorkType.Wifi;
        }
        else if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            netType = UserNetWorkType.None;
        }
        return netType;
    }
}

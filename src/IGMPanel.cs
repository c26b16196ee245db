using UnityEngine;

/// <summary>
/// Registers as the manager's OK or Yes/No template on Awake, and reports enable and disable to it.
/// The manager uses this to know a message box is open and to hold chain actions back.
/// </summary>
public class IGMPanel : MonoBehaviour
{
    //*****************
    //***
    //***		Public Variables
    //***
    //*****************
	
	public enum ButtonsType
	{
		YesNoChoice,
		OnlyOK,
	}

    public ButtonsType panelType = ButtonsType.OnlyOK;

    void Awake()
    {
		IGMManager manager = IGMManager.GetFromInGameMessaging();
		if (manager != null)
		{
			manager.InitialiseTemplate(panelType, GetComponent<UIPanel>());
		}
    }

    void OnEnable()
    {
		IGMManager bob = IGMManager.GetFromInGameMessaging();
		if (bob != null)
		{
			IGMManager.GetFromInGameMessaging().OnIGMPanelEnable();
		}
	}
	
    void OnDisable()
    {
		IGMManager bob = IGMManager.GetFromInGameMessaging();
		if (bob != null)
		{
			IGMManager.GetFromInGameMessaging().OnIGMPanelDisable();
		}
	}
}

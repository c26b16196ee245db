/*
 * Locates the Clothing, Tattoos and Accessories children of this panel and exposes them to the
 * gear mediator. After the lookups, Start registers the panel and queues a layout update. The
 * mediator does the sizing and layout, so Update does nothing. Re-enabling the panel queues
 * another update, so it is laid out again whenever it reappears.
 */
using UnityEngine;


public class FrontendGearInfoPanel : MonoBehaviour
{
    private FrontendGearMediator myMediator;
	private GameObject tattooChild;
	private GameObject clothingChild;
	private GameObject accessoryChild;
	private bool isInitialised = false;

	private void Start()
	{
        // A missing child only logs an error; its getter then returns null, so callers must handle
        // that.
        Transform clothingTrans = gameObject.transform.Find("Clothing");
        if (clothingTrans != null)
        {
            clothingChild = clothingTrans.gameObject;
        }
        else
        {
            "A FrontendGearInfoPanel expects to have a child called Clothing".LogErrorTime();
		}

        Transform tatToo = gameObject.transform.Find("Tattoos");
        if (tatToo != null)
        {
            tattooChild = tatToo.gameObject;
        }
        else
        {
            "A FrontendGearInfoPanel expects to have a child called Tattoos".LogErrorTime();
        }

        Transform accessoriessssss = gameObject.transform.Find("Accessories");
        if (accessoriessssss != null)
        {
            accessoryChild = accessoriessssss.gameObject;
        }
		else
        {
            "A FrontendGearInfoPanel expects to have a child called Accessories".LogErrorTime();
        }
        // Registration comes after all three lookups, so the queued update can already read the
        // child panels.
        myMediator = FrontendGearMediator.GetFromCustomisationCentral();
        myMediator.Register(this);
        myMediator.QueueInfoPanelUpdate();
        isInitialised = true;
    }

    private void Update()
    {
        // Execution is handled via the mediator, which is doing all the hard word like normalising widths, height, sizing, so that it can
        // Sit well between all the elements
    }

    /// <summary>
    /// On the first enable, OnEnable runs before Start, when myMediator is still null; the flag
    /// skips that call and Start queues the update instead.
    /// </summary>
    private void OnEnable()
    {
        if (isInitialised)
        {
            myMediator.QueueInfoPanelUpdate();
        }
    }

    public GameObject GetTattooSubPanel()
	{
		return tattooChild;
	}

    public GameObject GetClothingSubPanel()
	{
		return clothingChild;
	}

    public GameObject GetAccessorySubPanel()
	{
		return accessoryChild;
	}
}

using UnityEngine.UI;
using UnityEngine;

/// <summary>
/// Ordering overlay that shows the bean or the food order screen and closes when the Manager's
/// active screen moves elsewhere.
/// </summary>
public class SupplyScreenController : MonoBehaviour
{
  public BeanSupplyController beanController;
  public FoodSupplyController foodController;
  public GameObject closeButton;

	Manager mng;

	bool close;
	Enumerators.overScreen supplyScreen;

	public Text title;

  public CanvasGroup canvas;
	
  // Use this for initialization
  void Start ()
  {
		mng = GameObject.Find ("Manager").GetComponent<Manager>();
  }
	
  // Update is called once per frame
  void Update ()
  {
    //TUTORIAL - DEACTIVATE CLOSE BUTTON
    if (mng.onTutorial)
    {
      if (closeButton.activeInHierarchy)
      {
        closeButton.SetActive(false);
		}
    }
    else
    {
      if (!closeButton.activeInHierarchy)
        closeButton.SetActive(true);
    }
		//CLOSE IF ACTUAL SCREEN IS NOT THE RIGHT
		if(mng.activeScreen != supplyScreen)
			Close();
    
    //CLOSE
    if (close)
    {
      close = false;
      canvas.alpha = 0;
      // Closing is deferred to Update and one flag, so several Close calls in a frame close only
      // once.
      this.gameObject.SetActive(false);

			//NOT OPEN OTHER
			if (mng.activeScreen == supplyScreen)
				if(supplyScreen != Enumerators.overScreen.None)
					mng.activeScreen = Enumerators.overScreen.Manager;
    }
  }

  //HIDE ALL SCREENS
  public void HideScreens()
	{
		beanController.gameObject.SetActive (false);
		foodController.gameObject.SetActive (false);
	}

	//SHOW AN SCREEN
	public void ShowSupplyScreen(Enumerators.overScreen screen)
	{
		supplyScreen = screen;
		//HIDE SCREENS
		HideScreens();

		switch (screen)
		{
		case Enumerators.overScreen.Supply:
			title.text = "Order Coffee";
			beanController.gameObject.SetActive (true);
			beanController.CreateItems ();
			break;
		case Enumerators.overScreen.SupplyFood:
			title.text = "Order Food";
			foodController.gameObject.SetActive (true);
			foodController.CreateItems ();
			break;
		}
	}

	//CLOSE
	public void Close()
	{
		close = true;
	}
}

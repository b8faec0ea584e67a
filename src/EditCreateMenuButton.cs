using UnityEngine;

public class EditCreateMenuButton : MonoBehaviour
{
    DrinksMenuController controller;
    Manager.DrinkMenu drinkMenu;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void SetInfo(DrinksMenuController controller, Manager.DrinkMenu drinkMenu)
    {
        this.controller = controller;
        this.drinkMenu = drinkMenu;
    }

    /// <summary>
    /// Marks the menu as created before opening it in the editor, so opening it for editing counts
    /// as creating it.
    /// </summary>
    public void EditMenu()
    {
        drinkMenu.createdMenu = true;
        controller.SetEdit(drinkMenu);
    }
}

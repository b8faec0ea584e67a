/*
 * Hides this object's MeshRenderer while the Manager object, found by name, shows the Edit screen,
 * and shows it on any other screen. The checks before each assignment mean it writes only when the
 * state changes.
 */
using UnityEngine;

public class EditRendererHide : MonoBehaviour
{
    private Manager mng;
    private MeshRenderer _renderer;

    void Awake()
    {
        mng = GameObject.Find("Manager").GetComponent<Manager>();
        _renderer = GetComponent<MeshRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        if (mng.activeScreen == Enumerators.overScreen.Edit)
        {
            if (_renderer.enabled)
            {
                _renderer.enabled = false;
            }
        }
        else
        {
            if (!_renderer.enabled)
            {
                _renderer.enabled = true;
            }
        }
    }
}

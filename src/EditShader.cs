using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Replaces every material slot with editMat while in Edit mode and keeps the shared originals so
/// they can be restored.
/// </summary>
public class EditShader : MonoBehaviour
{
    public Material editMat;
    List<Material> editMaterials;
    Material[] originalMat;
    public bool isAvatar = false;
    
    void Awake()
    {
        editMaterials = new List<Material>();
        originalMat = GetComponent<Renderer>().sharedMaterials;
        for (int i = 0; i < originalMat.Length; i++)
        {
            // The array matches the original slot count, so every submesh gets the edit material.
            editMaterials.Add(editMat);
        }
        GameObject mng = GameObject.Find("Manager");
        // An object spawned while Edit mode is already on starts greyed out. If Manager is
        // missing, the object stays normal.
        if (mng != null && mng.GetComponent<Manager>().activeScreen == Enumerators.overScreen.Edit)//Finds if it was appearing on the selected/gray shader mode
        {
            SetEditShader();
        }

    }
    /// <summary>
    /// Call this after changing the renderer's materials, or SetNormalShader will bring back the
    /// old ones.
    /// </summary>
    public void RefreshOriginalMaterial()
    {
        originalMat = GetComponent<Renderer>().sharedMaterials;
    }
    public void SetEditShader()
    {
        if (editMaterials != null)
        {
            if (isAvatar)//Refreshes the original material again if its an avatar (because the material is cancelled accidentaly by an anchor animation)
            {
                originalMat = GetComponent<Renderer>().sharedMaterials;
            }
            // Setting .materials makes per-renderer instances of the edit material.
            GetComponent<Renderer>().materials = editMaterials.ToArray();
        }
    }
    public void SetNormalShader()
    {
        if (originalMat != null)
        {
            GetComponent<Renderer>().materials = originalMat;
        }
    }

}

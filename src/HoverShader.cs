/*
 * Swaps every material slot of this renderer to one hover material and back, using the originals
 * cached in Awake or by RefreshOriginalMaterial. Both swaps do nothing while the Manager shows the
 * Edit screen, so renderer materials are left untouched there.
 */
using System.Collections.Generic;
using UnityEngine;

public class HoverShader : MonoBehaviour
{
    public Material editMat;
    List<Material> editMaterials;
    Material[] originalMat;
    private Manager mng;

    void Awake()
    {
        mng = GameObject.Find("Manager").GetComponent<Manager>();
        editMaterials = new List<Material>();
        originalMat = GetComponent<Renderer>().sharedMaterials;
        // Adds one copy of editMat for each original slot, so the swapped array has the same slot
        // count.
        for (int i = 0; i < originalMat.Length; i++)
        {
            editMaterials.Add(editMat);
        }
    }
    public void RefreshOriginalMaterial()
    {
        originalMat = GetComponent<Renderer>().sharedMaterials;
    }
    public void SetEditShader()
    {
        if (mng.activeScreen != Enumerators.overScreen.Edit && editMaterials != null)
        {
            GetComponent<Renderer>().materials = editMaterials.ToArray();
        }
    }
    public void SetNormalShader()
    {
        if (mng.activeScreen != Enumerators.overScreen.Edit && originalMat != null)
        {
            GetComponent<Renderer>().materials = originalMat;
        }
    }

}

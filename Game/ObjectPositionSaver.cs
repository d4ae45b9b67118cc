/*
 * Restores one scene item's saved floor position and facing when it is enabled, then checks every
 * five seconds whether it has moved and, if so, saves the new spot. The item is chosen by its
 * GameObject name, and each known name has its own set of static fields on staticV and its own
 * PlayerPrefs keys. OnEnable reads from staticV, and savePosition writes staticV and PlayerPrefs
 * together. Only X, Z and the Y rotation are kept. An item that falls below a height of -20 is put
 * back at the inspector-set start position and rotation.
 */
using UnityEngine;

[System.Serializable]
public class ObjectPositionSaver : MonoBehaviour
{
    /// <summary>
    /// Start position used by the fall reset. Its Y is restored too, unlike a saved position.
    /// </summary>
    public Vector3 origionalTransform;
    /// <summary>
    /// Y angle in degrees applied with the start position when the item falls.
    /// </summary>
    public float origionalRotation;
    /// <summary>
    /// Position at the last check. A save happens only when the current position differs from it.
    /// </summary>
    private Vector3 tempPosition;
    
    
    /// <summary>
    /// Restores the saved spot for the matching name. A name that matches none of the branches
    /// restores nothing, but the repeating check below still runs, so the fall reset still works
    /// for it.
    /// </summary>
    public virtual void OnEnable()
    {
        if (gameObject.name == "Chair")
        {
            // A saved X and Z of exactly 0 and 0 counts as nothing saved, so an item really stored
            // at the origin keeps its scene position. If only one is nonzero, as with X 0 and Z
            // 3.5, both values and the rotation are applied. Y is never restored.
            if (staticV.chairOBJPX != 0 || staticV.chairOBJPZ != 0)
            {
                setPositionX(staticV.chairOBJPX);
                setPositionZ(staticV.chairOBJPZ);
                setRotationY(staticV.chairOBJRY);
            }
        }
        else
        {
            if (gameObject.name == "Fruit")
            {
                if (staticV.fruitOBJPX != 0 || staticV.fruitOBJPZ != 0)
                {
                    setPositionX(staticV.fruitOBJPX);
                    setPositionZ(staticV.fruitOBJPZ);
                    setRotationY(staticV.fruitOBJRY);
                }
            }
            else
            {
                if (gameObject.name == "Lamp")
                {
                    if (staticV.lampOBJPX != 0 || staticV.lampOBJPZ != 0)
                    {
                        setPositionX(staticV.lampOBJPX);
                        setPositionZ(staticV.lampOBJPZ);
                        setRotationY(staticV.lampOBJRY);
                    }
                }
                else
                {
                    if (gameObject.name == "Table")
                    {
                        if (staticV.tableOBJPX != 0 || staticV.tableOBJPZ != 0)
                        {
                            setPositionX(staticV.tableOBJPX);
                            setPositionZ(staticV.tableOBJPZ);
                            setRotationY(staticV.tableOBJRY);
                        }
                    }
                    else
                    {
                        if (gameObject.name == "Vending")
                        {
                            if (staticV.vendingOBJPX != 0 || staticV.vendingOBJPZ != 0)
                            {
                                setPositionX(staticV.vendingOBJPX);
                                setPositionZ(staticV.vendingOBJPZ);
                                setRotationY(staticV.vendingOBJRY);
                            }
                        }
                        else
                        {
                            if (gameObject.name == "Meat")
                            {
                                if (staticV.meatOBJPX != 0 || staticV.meatOBJPZ != 0)
                                {
                                    setPositionX(staticV.meatOBJPX);
                                    setPositionZ(staticV.meatOBJPZ);
                                    setRotationY(staticV.meatOBJRY);
                                }
                            }
                            else
                            {
                                if (gameObject.name == "Campfire")
                                {
                                    if (staticV.campfireOBJPX != 0 || staticV.campfireOBJPZ != 0)
                                    {
                                        setPositionX(staticV.campfireOBJPX);
                                        setPositionZ(staticV.campfireOBJPZ);
                                        setRotationY(staticV.campfireOBJRY);
                                    }
                                }
                                else
                                {
                                    if (gameObject.name == "Pokeball")
                                    {
                                        if (staticV.pokeballOBJPX != 0 || staticV.pokeballOBJPZ != 0)
                                        {
                                            setPositionX(staticV.pokeballOBJPX);
                                            setPositionZ(staticV.pokeballOBJPZ);
                                            setRotationY(staticV.pokeballOBJRY);
                                        }
                                    }
                                    else
                                    {
                                        if (gameObject.name == "Pineapple")
                                        {
                                            if (staticV.pineappleOBJPX != 0 || staticV.pineappleOBJPZ != 0)
                                            {
                                                setPositionX(staticV.pineappleOBJPX);
                                                setPositionZ(staticV.pineappleOBJPZ);
                                                setRotationY(staticV.pineappleOBJRY);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        // Taken after the restore, so the first check compares against the restored spot and does
        // not save it again.
        tempPosition = transform.position;
        // First check after 5 seconds, then every 5 seconds, called by method name, so renaming
        // savePosition breaks it silently.
        InvokeRepeating("savePosition", 5, 5);
    }
    
    /// <summary>
    /// Called by the repeating invoke. Only a change in position triggers a save, so turning the
    /// item in place is not stored until it is also moved.
    /// </summary>
    public virtual void savePosition()
    {
        // Unity compares Vector3 values with a small tolerance, so tiny drifts do not count as a
        // move.
        if (transform.position != tempPosition)
        {
            if (gameObject.name == "Chair")
            {
                // Each branch copies the world X, Z and Y angle into staticV and then into
                // PlayerPrefs under the upper-case name followed by X, Z or YR. The values are in
                // memory and only reach disk when Unity saves PlayerPrefs.
                staticV.chairOBJPX = transform.position.x;
                staticV.chairOBJPZ = transform.position.z;
                // eulerAngles reports the angle in the 0 to 360 range, so a facing of -90 is
                // stored as 270.
                staticV.chairOBJRY = transform.eulerAngles.y;
                PlayerPrefs.SetFloat("CHAIRX", staticV.chairOBJPX);
                PlayerPrefs.SetFloat("CHAIRZ", staticV.chairOBJPZ);
                PlayerPrefs.SetFloat("CHAIRYR", staticV.chairOBJRY);
            }
            else
            {
                if (gameObject.name == "Fruit")
                {
                    staticV.fruitOBJPX = transform.position.x;
                    staticV.fruitOBJPZ = transform.position.z;
                    staticV.fruitOBJRY = transform.eulerAngles.y;
                    PlayerPrefs.SetFloat("FRUITX", staticV.fruitOBJPX);
                    PlayerPrefs.SetFloat("FRUITZ", staticV.fruitOBJPZ);
                    PlayerPrefs.SetFloat("FRUITYR", staticV.fruitOBJRY);
                }
                else
                {
                    if (gameObject.name == "Lamp")
                    {
                        staticV.lampOBJPX = transform.position.x;
                        staticV.lampOBJPZ = transform.position.z;
                        staticV.lampOBJRY = transform.eulerAngles.y;
                        PlayerPrefs.SetFloat("LAMPX", staticV.lampOBJPX);
                        PlayerPrefs.SetFloat("LAMPZ", staticV.lampOBJPZ);
                        PlayerPrefs.SetFloat("LAMPYR", staticV.lampOBJRY);
                    }
                    else
                    {
                        if (gameObject.name == "Table")
                        {
                            staticV.tableOBJPX = transform.position.x;
                            staticV.tableOBJPZ = transform.position.z;
                            staticV.tableOBJRY = transform.eulerAngles.y;
                            PlayerPrefs.SetFloat("TABLEX", staticV.tableOBJPX);
                            PlayerPrefs.SetFloat("TABLEZ", staticV.tableOBJPZ);
                            PlayerPrefs.SetFloat("TABLEYR", staticV.tableOBJRY);
                        }
                        else
                        {
                            if (gameObject.name == "Vending")
                            {
                                staticV.vendingOBJPX = transform.position.x;
                                staticV.vendingOBJPZ = transform.position.z;
                                staticV.vendingOBJRY = transform.eulerAngles.y;
                                PlayerPrefs.SetFloat("VENDINGX", staticV.vendingOBJPX);
                                PlayerPrefs.SetFloat("VENDINGZ", staticV.vendingOBJPZ);
                                PlayerPrefs.SetFloat("VENDINGYR", staticV.vendingOBJRY);
                            }
                            else
                            {
                                if (gameObject.name == "Meat")
                                {
                                    staticV.meatOBJPX = transform.position.x;
                                    staticV.meatOBJPZ = transform.position.z;
                                    staticV.meatOBJRY = transform.eulerAngles.y;
                                    PlayerPrefs.SetFloat("MEATX", staticV.meatOBJPX);
                                    PlayerPrefs.SetFloat("MEATZ", staticV.meatOBJPZ);
                                    PlayerPrefs.SetFloat("MEATYR", staticV.meatOBJRY);
                                }
                                else
                                {
                                    if (gameObject.name == "Campfire")
                                    {
                                        staticV.campfireOBJPX = transform.position.x;
                                        staticV.campfireOBJPZ = transform.position.z;
                                        staticV.campfireOBJRY = transform.eulerAngles.y;
                                        PlayerPrefs.SetFloat("CAMPFIREX", staticV.campfireOBJPX);
                                        PlayerPrefs.SetFloat("CAMPFIREZ", staticV.campfireOBJPZ);
                                        PlayerPrefs.SetFloat("CAMPFIREYR", staticV.campfireOBJRY);
                                    }
                                    else
                                    {
                                        if (gameObject.name == "Pokeball")
                                        {
                                            staticV.pokeballOBJPX = transform.position.x;
                                            staticV.pokeballOBJPZ = transform.position.z;
                                            staticV.pokeballOBJRY = transform.eulerAngles.y;
                                            PlayerPrefs.SetFloat("POKEBALLX", staticV.pokeballOBJPX);
                                            PlayerPrefs.SetFloat("POKEBALLZ", staticV.pokeballOBJPZ);
                                            PlayerPrefs.SetFloat("POKEBALLYR", staticV.pokeballOBJRY);
                                        }
                                        else
                                        {
                                            if (gameObject.name == "Pineapple")
                                            {
                                                staticV.pineappleOBJPX = transform.position.x;
                                                staticV.pineappleOBJPZ = transform.position.z;
                                                staticV.pineappleOBJRY = transform.eulerAngles.y;
                                                PlayerPrefs.SetFloat("PINEAPPLEX", staticV.pineappleOBJPX);
                                                PlayerPrefs.SetFloat("PINEAPPLEZ", staticV.pineappleOBJPZ);
                                                PlayerPrefs.SetFloat("PINEAPPLEYR", staticV.pineappleOBJRY);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Runs after the save above, so the fallen position is already stored in staticV and
            // PlayerPrefs before the reset. The reset spot is saved at the next check, because
            // tempPosition keeps the spot the item fell to.
            tempPosition = transform.position;
            // Written as a negation, so a NaN height also triggers the reset. A height of exactly
            // -20 stays, while -25 is sent back.
            if (!(transform.position.y >= -20))
            {
                // Sets the whole position, including Y, so the item returns to its start height
                // rather than keeping the fallen Y.
                transform.position = origionalTransform;
                // Only Y is changed. The X and Z angles stay as they are after the fall.
                setRotationY(origionalRotation);
            }
        }
    }
    
    /// <summary>
    /// transform.position returns a copy, so the copy is edited and written back. Y is kept.
    /// </summary>
    private void setPositionX(float value)
    {
        Vector3 position = transform.position;
        position.x = value;
        transform.position = position;
    }
    
    /// <summary>
    /// Same copy and write-back as setPositionX, applied to Z.
    /// </summary>
    private void setPositionZ(float value)
    {
        Vector3 position = transform.position;
        position.z = value;
        transform.position = position;
    }
    
    /// <summary>
    /// Edits only the Y Euler angle and writes the set back. The X and Z angles come from Unity's
    /// own reading of the current rotation.
    /// </summary>
    private void setRotationY(float value)
    {
        Vector3 angles = transform.eulerAngles;
        angles.y = value;
        transform.eulerAngles = angles;
    }
    
    public virtual void Main()
    {
    }
}

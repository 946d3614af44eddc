using UnityEngine;

public class GoonFactory
{
    /// <summary>
    /// The rotation argument is not applied; the goon is spawned upright.
    /// </summary>
    public static GameObject MakeGoon(int goonIndex, Vector3 position, Quaternion rotation)
    {
        // This is a bit convoluted but basically sets the sprite (via estimating the colour index)
        // and then adds decorations. This is because the decorations are not part of the sprites styled to fit grid.
        GameObject result = (GameObject)Object.Instantiate(Resources.Load(GetResourceString(goonIndex)), position, Quaternion.identity);
        AddDecorations(goonIndex, result);
        return result;
    }

    static void AddDecorations(int goonIndex, GameObject result)
    {
        if(GoonTypes.IsBomb(goonIndex))
        {
            GameObject dynamite = (GameObject)Object.Instantiate(Resources.Load("MiniGoons/dynamite"));
            dynamite.transform.position = result.transform.position + new Vector3(0.05f, -0.02f, -0.05f);
            dynamite.transform.parent = result.transform;
            dynamite.name = "The dynamite stick";
        }
        else if (GoonTypes.IsColourChange(goonIndex))
        {
            GameObject colourChangeTimer = (GameObject)Object.Instantiate(Resources.Load("MiniGoons/colourchangetimer"));
            colourChangeTimer.transform.position = result.transform.position + new Vector3(0.05f, -0.05f, -0.05f);
            colourChangeTimer.transform.parent = result.transform;
            colourChangeTimer.name = "The timer";
            Goon goon = result.GetComponent<Goon>();
            goon.colourChangeTimer = colourChangeTimer;
        }
        else if (GoonTypes.IsAntiGravity(goonIndex))
        {
            Debug.Log("Initialising Anti Gravity Goon...");

            //Allowing the polygon colliders to match the Goon sprite
            tk2dSprite goonSprite = result.GetComponent<tk2dSprite>();
            // Anti-gravity goons are drawn upside down.
            goonSprite.FlipY = true;

            //Adding mini sprites on top of the Goon
            GameObject antigrav = (GameObject)Object.Instantiate(Resources.Load("MiniGoons/antigravsign"));
            antigrav.transform.position = result.transform.position + new Vector3(-0.06f, 0.05f, -0.05f);
            antigrav.transform.parent = result.transform;
            antigrav.name = "The antigrav sign";
        }
    }

    static string GetResourceString(int goonIndex)
    {
        // Prefabs are named by zero-based base colour.
        int colourIndex = GoonTypes.GetBaseGoonType(goonIndex) - 1;
        return "MiniGoons/goon-" + colourIndex;
    }

    public static GameObject MakeGoon(int goonIndex)
    {
        // This is a bit convoluted but basically sets the sprite (via estimating the colour index)
        // and then adds decorations. This is because the decorations are not part of the sprites styled to fit grid.
        Debug.Log("Creating a goon in the factory");
        GameObject result = (GameObject)Object.Instantiate(Resources.Load(GetResourceString(goonIndex)));

        AddDecorations(goonIndex, result);

        return result;
    }
}

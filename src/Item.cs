/*
 * Handles an item that either lies in the world or sits in a 3D inventory grid or clothing slot.
 * Start builds the tooltip backgrounds and records each material's shader name and alpha, so
 * hovering in the world can swap in an outline shader and later restore the originals. Inside the
 * inventory, hovering spins the item and colours its cells through Inventory3D, and a left-button
 * release picks it up by freeing its cells and making it Inventory3D.currentItem. Update also
 * plays the hop started by drop(), and del() frees the grid cells and hides the renderer.
 */
using System;
using UnityEngine;
using Array = UnityScript.Lang.Array;
[Serializable]
public class Item : MonoBehaviour
{
    public GameObject Obj;

    public GameObject clothItem;

    public string clothType;

    public AudioClip dropItem;

    public AudioClip addItem;

    public GUISkin itemSkin;

    public float defense;

    public float strength;

    public bool bodyHide;

    public string animName;

    public int lngPos;

    public Vector2 sizeGlobal;

    public Vector3 marginInv;

    public Vector3 marginInvCloth;

    [HideInInspector]
    public bool inInv;

    [HideInInspector]
    public int posInInv;

    [HideInInspector]
    public int newPosInInv;

    [HideInInspector]
    public bool inClothes;

    [HideInInspector]
    public int newPosInClothes;

    [HideInInspector]
    public int posInClothes;

    [HideInInspector]
    public bool shaded;

    [HideInInspector]
    public bool deleted;

    [HideInInspector]
    public Array delItems;

    private bool rotate;

    private bool dropped;

    private bool hovered;

    private float dropTime;

    /// <summary>
    /// Sign of the vertical motion during a drop: 1 while rising, -1 while falling.
    /// </summary>
    private int cons;

    /// <summary>
    /// Position where drop() was called; it is the floor height the fall snaps back to.
    /// </summary>
    private Vector3 tmpPos;

    /// <summary>
    /// Background for every state of the skin's window, built in Start.
    /// </summary>
    private Texture2D tmpTexture;

    /// <summary>
    /// Background of the small name label shown for items outside the inventory.
    /// </summary>
    private Texture2D tmpTexture2;

    private bool showShort;

    /// <summary>
    /// Original shader name for each material, by index, used to undo the outline.
    /// </summary>
    private Array tmpMaterials;

    /// <summary>
    /// Alpha of each material's _Color, or 0 when it has none; only entries above 0 receive the
    /// outline shader.
    /// </summary>
    private Array tmpMaterials2;

    public Item()
    {
        bodyHide = true;
        animName = string.Empty;
        lngPos = 0;
        sizeGlobal = new Vector2(1, 1);
        marginInv = new Vector3(0, 3, -3);
        marginInvCloth = new Vector3(0, 0, -1);
        inInv = false;
        posInInv = 0;
        newPosInInv = 0;
        inClothes = false;
        newPosInClothes = 0;
        posInClothes = 0;
        shaded = false;
        deleted = false;
        rotate = false;
        dropped = false;
        hovered = false;
        dropTime = 0f;
        cons = 1;
        showShort = true;
    }

    public void Start()
    {
        // Fills a 640x480 texture with a translucent colour (alpha 0.8) and makes the rows with i
        // above 460 opaque; row 0 is the bottom, so the opaque strip is the top 19 rows.
        tmpTexture = new Texture2D(640, 480, TextureFormat.ARGB32, false);
        for (int i = 0; i < tmpTexture.height; i++)
        {
            for (int j = 0; j < tmpTexture.width; j++)
            {
                Color col = new Color(0.07f, 0.12f, 0.18f, 0.8f);
                if (i > tmpTexture.height - 20)
                {
                    col = new Color(0.07f, 0.12f, 0.18f, 1);
                }
                tmpTexture.SetPixel(j, i, col);
            }
        }
        tmpTexture.Apply();
        itemSkin.window.normal.background = tmpTexture;
        itemSkin.window.hover.background = tmpTexture;
        itemSkin.window.active.background = tmpTexture;
        itemSkin.window.focused.background = tmpTexture;
        tmpTexture2 = new Texture2D(150, 20, TextureFormat.ARGB32, false);
        for (int k = 0; k < tmpTexture2.height; k++)
        {
            for (int l = 0; l < tmpTexture2.width; l++)
            {
                Color col2 = new Color(0.07f, 0.12f, 0.18f, 0.8f);
                tmpTexture2.SetPixel(l, k, col2);
            }
        }
        tmpTexture2.Apply();
        tmpMaterials = new Array();
        tmpMaterials2 = new Array();
        // The indexes recorded here must match the material array read in Update, OnMouseOver and
        // OnMouseExit, so the material count must not change afterwards.
        Material[] objMaterials = Obj.renderer.materials;
        for (int i = 0; i < objMaterials.Length; i++)
        {
            tmpMaterials.Add(objMaterials[i].shader.name);
            if (objMaterials[i].HasProperty("_Color"))
            {
                tmpMaterials2.Add(objMaterials[i].color.a);
            }
            else
            {
                // Materials without a _Color property store 0, so they never get the outline.
                tmpMaterials2.Add(0);
            }
        }
        delItems = new Array();
    }

    public void Update()
    {
        if (inInv)
        {
            // shaded is still set when an outlined item entered the inventory without OnMouseExit
            // firing, so its original shaders are restored here once.
            if (shaded)
            {
                Material[] objMaterials = Obj.renderer.materials;
                for (int i = 0; i < objMaterials.Length; i++)
                {
                    objMaterials[i].shader = Shader.Find((string)tmpMaterials[i]);
                }
                shaded = false;
            }
            if (rotate)
            {
                // The integer Random.Range gives 0 to 199, so the item spins at 400 to 599 degrees
                // per second, with a new speed chosen every frame.
                transform.Rotate(0f, (400 + UnityEngine.Random.Range(0, 200)) * Time.deltaTime, 0f);
            }
            else
            {
                transform.localEulerAngles = new Vector3(0f, 90f, -90f);
            }
            // An equipped item supplies the player's kick animation name only while none is set.
            if (inClothes && RPG_player.animKickName == string.Empty)
            {
                RPG_player.animKickName = animName;
            }
        }
        else if (dropped)
        {
            Vector3 position = transform.position;
            // Moves the item 10 units per second, upward while cons is 1 and downward once it
            // becomes -1.
            position.y = transform.position.y + 10 * Time.deltaTime * cons;
            transform.position = position;
            transform.Rotate(300 * Time.deltaTime, 0f, 0f);
            // Checks every 0.2 s. At the first check the item has risen about 2 units, so cons
            // flips to -1. When a later check finds it at or below tmpPos, it snaps to that
            // height, gets a random roll and resets the drop state.
            if (Time.time > dropTime)
            {
                dropTime = Time.time + 0.2f;
                if (tmpPos.y >= transform.position.y)
                {
                    position = transform.position;
                    position.y = tmpPos.y;
                    transform.position = position;
                    transform.Rotate(UnityEngine.Random.Range(0, 360), 0f, 0f);
                    dropped = false;
                    cons = 1;
                    dropTime = 0f;
                    rotate = false;
                }
                else
                {
                    cons = -1;
                }
            }
        }
    }

    public void drop()
    {
        // tmpPos and dropTime must be set before dropped turns on, because Update reads both on
        // the next frame.
        tmpPos = transform.position;
        dropTime = Time.time + 0.2f;
        dropped = true;
        audio.PlayOneShot(dropItem);
    }

    public void add()
    {
        audio.PlayOneShot(addItem);
    }

    public void del()
    {
        // Cells are freed using posInInv, so this must happen before posInInv is reset to 0.
        if (inInv)
        {
            Inventory3D.busySet((int)sizeGlobal.x, (int)sizeGlobal.y, posInInv, false);
        }
        posInInv = 0;
        Obj.renderer.enabled = false;
        deleted = true;
    }

    public void OnMouseOver()
    {
        hovered = true;
        if (inInv)
        {
            // Pick up only on button release, with nothing already carried, and only when
            // Inventory3D allows taking.
            if (Input.GetMouseButtonUp(0) && Inventory3D.currentItem == null && Inventory3D.canTake)
            {
                // Frees either the grid area or the clothing slot, depending on where the item
                // sits, before inClothes is cleared.
                if (!inClothes)
                {
                    Inventory3D.busySet((int)sizeGlobal.x, (int)sizeGlobal.y, posInInv, false);
                }
                else
                {
                    Inventory3D.busySetCloth(posInClothes, false);
                }
                Inventory3D.currentItem = gameObject;
                Inventory3D.checkBodyParts = true;
                inClothes = false;
                // Clearing the kick animation lets another equipped item supply its own name in
                // its Update.
                RPG_player.animKickName = string.Empty;
            }
            if (!rotate && Inventory3D.currentItem == null)
            {
                rotate = true;
            }
            if (!inClothes)
            {
                // Highlights the occupied cells green; OnMouseExit sets them back to gray.
                Inventory3D.bgSet((int)sizeGlobal.x, (int)sizeGlobal.y, posInInv, "green");
            }
            else
            {
                Inventory3D.bgSetCloth(posInClothes, "green");
            }
        }
        else
        {
            if (!shaded)
            {
                // Marks the outline as applied, so Update can undo it if the item enters the
                // inventory.
                shaded = true;
            }
            Cursor.getGlobal = true;
            Material[] objMaterials = Obj.renderer.materials;
            for (int i = 0; i < objMaterials.Length; i++)
            {
                if (Convert.ToSingle(tmpMaterials2[i]) > 0)
                {
                    objMaterials[i].shader = Shader.Find("Toon/Basic Outline");
                }
            }
            if (Input.GetMouseButtonDown(0))
            {
                // A left-button press on a world item hands it to RPG_player.
                RPG_player.item = gameObject;
            }
        }
    }

    public void OnMouseExit()
    {
        hovered = false;
        if (inInv)
        {
            rotate = false;
            if (!inClothes)
            {
                Inventory3D.bgSet((int)sizeGlobal.x, (int)sizeGlobal.y, posInInv, "gray");
            }
            else
            {
                Inventory3D.bgSetCloth(posInClothes, "gray");
            }
        }
        else
        {
            // Clears the outline flag and restores each material's recorded shader.
            shaded = false;
            Cursor.getGlobal = false;
            Material[] objMaterials = Obj.renderer.materials;
            for (int i = 0; i < objMaterials.Length; i++)
            {
                objMaterials[i].shader = Shader.Find((string)tmpMaterials[i]);
            }
        }
    }

    public void OnGUI()
    {
        if (hovered)
        {
            GUI.skin = itemSkin;
            Vector3 mouse = Input.mousePosition;
            string text = Lng.GetText(lngPos) + " - 1";
            float x = mouse.x + 32;
            // Input.mousePosition counts from the bottom, while GUI counts from the top. For
            // example, mouse.y 100 on a 600-pixel screen gives y = 500 + 32 = 532.
            float y = (mouse.y - Screen.height) * -1 + 32;
            if (inInv)
            {
                // If the 200-pixel window would cross the right edge, it moves to the cursor's
                // left: x becomes mouse.x - 232. The next check clamps it to the bottom edge.
                if (x + 200 > Screen.width)
                {
                    x -= 264;
                }
                if (y + 200 > Screen.height)
                {
                    y = Screen.height - 200;
                }
                Rect position = new Rect(x, y, 200, 200);
                // Window id 10 is drawn by DoItemWindow and raised above the other windows every
                // frame.
                position = GUI.Window(10, position, DoItemWindow, text);
                GUI.BringWindowToFront(10);
            }
            else
            {
                GUIStyle style = new GUIStyle();
                style.normal.textColor = Color.white;
                style.normal.background = tmpTexture2;
                style.alignment = TextAnchor.UpperCenter;
                if (mouse.x + 20 + 32 > Screen.height)
                {
                    x = Screen.height;
                }
                if (mouse.y + 150 + 32 > Screen.width)
                {
                    y = Screen.width;
                }
                GUI.Label(new Rect(x, y, 150, 20), text, style);
            }
        }
    }

    /// <summary>
    /// Shows only the stats above 0, each on its own row, labelled with Lng entries 9 and 10.
    /// </summary>
    public void DoItemWindow(int windowID)
    {
        if (inInv)
        {
            if (strength > 0f)
            {
                GUI.Label(new Rect(5, 20, 100, 20), Lng.GetText(9) + " " + strength.ToString());
            }
            if (defense > 0f)
            {
                GUI.Label(new Rect(5, 40, 100, 20), Lng.GetText(10) + " " + defense.ToString());
            }
        }
    }
}

/*
 * Tool scene for placing level selectors on one map tile and saving them as XML. Load shows the
 * tile sprite whose number is typed into the input and clears earlier selectors. Left-clicks on
 * the tile add a selector of the chosen type, and right-clicks remove one. Save writes a tile_N
 * root with l_selector children holding type, xPos and yPos, the element names MapParser reads.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System.Globalization;

public class MapEditor : MonoBehaviour
{
    public Camera _camera;
    public tk2dTextMesh coords;
    public tk2dSpriteCollectionData[] mapsData;
    public tk2dSprite tileSprite;
    public tk2dUITextInput input;
    public tk2dUIItem loadButton;
    public tk2dUIItem saveButton;
    public tk2dUIItem simpleButton;
    public tk2dUIItem bossButton;

    /// <summary>
    /// 0 from the simple button, 1 from the boss button; passed to LevelSelector.setType.
    /// </summary>
    private int type;

    /// <summary>
    /// Chooses the sprite to show and names both the XML root element and the saved file.
    /// </summary>
    private int tileSpriteIndex;
    private List<LevelSelector> levelSelectorsList = new List<LevelSelector>();

    /// <summary>
    /// Handlers are added on enable and removed on disable, so re-enabling does not stack duplicate
    /// subscriptions.
    /// </summary>
    void OnEnable()
    {
        loadButton.OnClick += loadButtonCliked;
        saveButton.OnClick += saveButtonClicked;
        simpleButton.OnClick += simpleBUttonCliked;
        bossButton.OnClick += bossButtonClicked;
    }

    void OnDisable()
    {
        loadButton.OnClick -= loadButtonCliked;
        saveButton.OnClick -= saveButtonClicked;
        simpleButton.OnClick -= simpleBUttonCliked;
        bossButton.OnClick -= bossButtonClicked;
    }

    private void simpleBUttonCliked()
    {
        type = 0;
    }

    private void bossButtonClicked()
    {
        type = 1;
    }

    private void loadButtonCliked()
    {
        int mapSpriteIndex = 0;
        // TryParse leaves 0 when the text is not a number.
        int.TryParse(input.Text, out tileSpriteIndex);
        // Numbers above 7 come from the second collection; "9" shows sprite "9" from mapsData[1].
        if(tileSpriteIndex > 7)
        {
            mapSpriteIndex = 1;
        }
        tileSprite.SetSprite(mapsData[mapSpriteIndex], tileSpriteIndex.ToString());
        // Drops selectors placed on the previous tile.
        reload();
    }

    private void saveButtonClicked()
    {
        XmlDocument doc = new XmlDocument();
        XmlElement mainElement = (XmlElement)doc.AppendChild(doc.CreateElement("tile_" + tileSpriteIndex));
        for(int i = 0; i < levelSelectorsList.Count; i++)
        {
            LevelSelector temp = levelSelectorsList[i];

            XmlElement item = (XmlElement)mainElement.AppendChild(doc.CreateElement("l_selector"));
            item.AppendChild(doc.CreateElement("type")).InnerText = temp.selectorType.ToString();
            // Invariant culture keeps '.' as the decimal point, matching MapParser's float.Parse.
            item.AppendChild(doc.CreateElement("xPos")).InnerText = temp.position.x.ToString(CultureInfo.InvariantCulture);
            item.AppendChild(doc.CreateElement("yPos")).InnerText = temp.position.y.ToString(CultureInfo.InvariantCulture);
        }
        // Application.dataPath is the project's Assets folder when run in the Unity editor.
        doc.Save(Application.dataPath + "/Resources/Levels/tile_" + tileSpriteIndex + ".xml");
    }

	// Use this for initialization
	void Start ()
    {
	
	}

    private void reload()
    {
        for (int i = 0; i < levelSelectorsList.Count; i++)
        {
            LevelSelector temp = levelSelectorsList[i];
            Destroy(temp.gameObject);
        }

        levelSelectorsList.Clear();
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (Input.GetButtonDown("Fire1"))
        {
            Ray ray = _camera.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit = new RaycastHit();
            if (Physics.Raycast(ray, out hit))
            {
                if (tileSprite.transform == hit.transform)
                {
                    // Uses the click's world coordinates, with z -3 to draw the selector in front
                    // of the tile sprite.
                    Vector3 position = new Vector3(_camera.ScreenToWorldPoint(Input.mousePosition).x, _camera.ScreenToWorldPoint(Input.mousePosition).y, -3);
                    coords.text = position.x.ToString() + " / " + position.y.ToString();
                    GameObject go = (GameObject)Instantiate(Resources.Load("Prefabs/Map/levelSelector"));
                    go.transform.localPosition = position;
                    LevelSelector newLevelSelector = go.GetComponent<LevelSelector>();
                    newLevelSelector.setType(type);
                    newLevelSelector.position = position;
                    // The collider lets the Fire2 raycast hit this selector for removal.
                    newLevelSelector.gameObject.AddComponent<BoxCollider>();
                    levelSelectorsList.Add(newLevelSelector);
                }
            }
        }

        // A right-click removes and destroys the selector hit by the ray.
        if (Input.GetButtonDown("Fire2"))
        {
            Ray ray = _camera.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit = new RaycastHit();
            if (Physics.Raycast(ray, out hit))
            {
                for(int i = 0; i < levelSelectorsList.Count; i++)
                {
                    LevelSelector temp = levelSelectorsList[i];
                    if (temp.transform == hit.transform)
                    {
                        levelSelectorsList.Remove(temp);
                        Destroy(temp.gameObject);
                    }
                }
            }
        }
	}
}

/*
 * Static hub of the game scene. On Start it copies inspector references into static fields,
 * creates countries and terrain kinds, parses an SVG map into polygons, subtracts overlaps and
 * triangulates them, loads modules, classes and sprites, then spawns the starting units. Each
 * frame, Update handles mouse, zoom, keyboard and submit input. It moves units, runs firing and
 * path checks only when this instance is the server, redraws unit lines, and finally merges units
 * queued through addDeployedUnit. Other classes read this shared state through its static lookups
 * (fromID, classFromUniqueName, altitudeAt, getSprite), which depend on Start having run.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.IO;
using System.Xml;

public class GameController : MonoBehaviour
{
    /// <summary>
    /// Holds the final polygons produced by genMap, after overlaps are removed and long edges are
    /// cut.
    /// </summary>
    private static List<MapPolygon> map = new List<MapPolygon>();
    private static List<Country> countries = new List<Country>();
    private static List<DTerrain> terrains = new List<DTerrain>();
    /// <summary>
    /// These three shared sets are filled by MapPolygon.triangulate during genMap.
    /// </summary>
    private static Set<TerrainVertex> terrainVertices = new Set<TerrainVertex>();
    private static Set<TerrainSegment> terrainSegments = new Set<TerrainSegment>();
    private static Set<TerrainTriangle> terrainTriangles = new Set<TerrainTriangle>();

    /// <summary>
    /// The bounds start at opposite extremes so the first contour point sets both ends; parseMap
    /// widens them over every point, in game coordinates.
    /// </summary>
    public static float minX = float.MaxValue;
    public static float maxX = float.MinValue;
    public static float minY = float.MaxValue;
    public static float maxY = float.MinValue;

    private static float gameSpeed = 1;

    //DEFAULT VALUES
    public static Material defaultMaterial;


    //CAMERA
    public Camera camera;

    //DEFAULT UNIT
    public GameObject nonStaticDefaultUnit;
    /// <summary>
    /// Static mirrors of the inspector fields above. They are assigned in Start so that static
    /// methods can reach the scene objects.
    /// </summary>
    public static GameObject defaultUnit;

    //UI
    public GameObject nonStaticUnitInfoPanel;
    public static GameObject unitInfoPanel;

    public GameObject nonStaticSelectedUnitsContent;
    public static GameObject selectedUnitsContent;

    public GameObject nonStaticSelectedUnitToggle;
    public static GameObject selectedUnitToggle;

    public GameObject nonStaticInfoSelectedUnitContent;
    public static GameObject infoSelectedUnitContent;

    public GameObject nonStaticUnitCommandInput;
    public static GameObject unitCommandInput;

    private static List<Module> modules;
    private static List<Class> classes;

    /// <summary>
    /// Outer index 0 is navy and 1 is planes; getSprite and getSelection take a 1-based number.
    /// </summary>
    private static List<Dictionary<Relation, Sprite>> sprites;
    private static List<Dictionary<Relation, Sprite>> selections;
    private static Dictionary<Relation, Material> relationMaterials;

    //MAIN TRACKING DATA
    private static List<DeployedUnit> units;

    /// <summary>
    /// Units added during a frame wait here and are merged at the end of Update. Adding directly to
    /// units while Update's foreach loops run would throw InvalidOperationException.
    /// </summary>
    private static List<DeployedUnit> newUnits;

    // for the gui
    private static List<DeployedUnit> selectedUnits;
    /// <summary>
    /// The unit whose details are shown and whose orders are submitted; leftClick keeps it inside
    /// selectedUnits or sets it to null.
    /// </summary>
    private static DeployedUnit infoSelectedUnit;
    private static Country playerCountry;

    /// <summary>
    /// World-space mouse position recorded at the end of the previous frame, used by drag panning
    /// and zoom compensation.
    /// </summary>
    private Vector3 oldMousePosition;

    // Use this for initialization
    void Start()
    {
        defaultMaterial = Resources.Load("Materials/Default", typeof(Material)) as Material;
        defaultUnit = nonStaticDefaultUnit;
        unitInfoPanel = nonStaticUnitInfoPanel;
        selectedUnitsContent = nonStaticSelectedUnitsContent;
        selectedUnitToggle = nonStaticSelectedUnitToggle;
        infoSelectedUnitContent = nonStaticInfoSelectedUnitContent;
        unitCommandInput = nonStaticUnitCommandInput;

        // initTerrains must run before parseMap, because each polygon's fill color is matched
        // against the terrain list.
        createCountries();
        initTerrains();
        // This local list shadows the static map field; the static field is filled only inside
        // genMap.
        List<MapPolygon> map = parseMap();
        genMap(map);

        new VolumeTerrain();

        loadModules();
        loadClasses();
        loadSprites();

        // Runs once both modules and classes are loaded.
        foreach (Module module in modules)
            module.updateClasses();

        // Index 1 is the second country created, so the player is China.
        playerCountry = countries[1];

        units = new List<DeployedUnit>();
        newUnits = new List<DeployedUnit>();

        // Class indexes follow load order: files from the Ships folder first, then files from the
        // Missiles folder.
        units.Add(new DeployedUnit(classes[0], new Vertex(500000, -200000, 0)));

        // The first unit receives a stored unit of classes[2], ready to launch.
        units[0].addReadyToLaunch(new StoredUnit(classes[2], units[0]));

        units.Add(new DeployedUnit(classes[1], new Vertex(500000, -800000, 0)));

        selectedUnits = new List<DeployedUnit>();
    }

    // Update is called once per frame
    void Update()
    {
        // Focus is forced onto the command input every frame, so typed characters always go there.
        EventSystem.current.SetSelectedGameObject(unitCommandInput, null);

        unitCommandInput.GetComponent<InputField>().OnPointerClick(new PointerEventData(EventSystem.current));

        // A right click only counts when no 2D collider is under the cursor, since a click on a
        // unit is handled by rightClick. Each selected unit then gets a move request toward the
        // clicked point.
        if (Input.GetMouseButtonDown(1) && Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero).collider == null)
        {
            Vector2 worldPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            GameVertex pos = new GameVertex(worldPosition);
            foreach (DeployedUnit unit in selectedUnits)
                Requests.moveUnit(unit.getID(), Converter.gameCooToMeters(pos, 0));
        }


        if (Input.GetMouseButton(2))
        {
            // Subtracting the world-space mouse movement since the last frame keeps the point
            // under the cursor fixed while dragging with the middle button.
            camera.transform.position -= Camera.main.ScreenToWorldPoint(Input.mousePosition) - oldMousePosition;
        }

        if (Input.GetAxis("Zoom") != 0)
        {
            // Example: if Zoom times ZOOM_SPEED is 0.1, num is 0.9 and the orthographic size
            // shrinks by 10%; a negative axis value makes num above 1 and zooms out.
            float num = 1 - Input.GetAxis("Zoom") * Constants.ZOOM_SPEED;
            camera.orthographicSize *= num;
            // Zooming shifts the world point under the cursor, so the camera is moved back by that
            // shift to zoom around the cursor.
            camera.transform.position -= Camera.main.ScreenToWorldPoint(Input.mousePosition) - oldMousePosition;

            // The same factor goes to the static scale and to every unit's sprite.
            DeployedUnit.staticScale(num);

            foreach (DeployedUnit unit in units)
                unit.scaleSprite(num);
        }

        // Keyboard panning is disabled while the command input holds text, so typing an order does
        // not move the camera.
        if (unitCommandInput.GetComponent<InputField>().text == "")
            camera.transform.position += new Vector3(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical")) * Constants.CAMERA_SPEED;

        // Recorded after the camera has moved, so next frame's difference reflects only mouse
        // movement and zoom.
        oldMousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);

        if (Input.GetButtonDown("Submit"))
            submitOrder();

        foreach (DeployedUnit unit in units)
        {
            unit.move(Time.deltaTime);
            // Firing and path-outdated checks run only on the server; clients only move units
            // locally.
            if (NetworkManager.isServer())
            {
                unit.updateFireMissiles();
                unit.checkPathOutdated();
            }
        }

        // Lines are drawn in a second pass, after every unit has moved this frame.
        foreach (DeployedUnit unit in units)
        {
            unit.updatePathLine();
            unit.updateDirectionLine();
            unit.updateTargetLine();
        }

        updateInfoSelectedUnitPanel();

        // Units queued during this frame become part of units only now, after all iteration over
        // units is finished.
        units.AddRange(newUnits);

        newUnits.Clear();
    }

    private void initTerrains()
    {
        // Listed in ascending altitude. altitudeAt treats the entry after a terrain as the next
        // kind to blend toward. Index 0 is the fallback for unmatched fills and for points outside
        // every polygon.
        terrains.Add(new DTerrain(-100, "#3b498b", Resources.Load("Materials/Water", typeof(Material)) as Material));
        terrains.Add(new DTerrain(0, "#b7b42d", Resources.Load("Materials/Water", typeof(Material)) as Material));
        terrains.Add(new DTerrain(100, "#2db78b", Resources.Load("Materials/Grass", typeof(Material)) as Material));
        terrains.Add(new DTerrain(200, "#35a481", Resources.Load("Materials/Grass", typeof(Material)) as Material));
    }

    private void createCountries()
    {
        Country usa = new Country("USA");
        countries.Add(usa);

        Country china = new Country("China");
        countries.Add(china);
    }

    public List<MapPolygon> parseMap()
    {
        List<MapPolygon> res = new List<MapPolygon>();
        XmlDocument doc = new XmlDocument();
        // The path is relative to the working directory. Each child of the first g element under
        // the svg root must carry d and style attributes.
        doc.Load("Assets/Resources/Maps/map2.svg");
        XmlNode imageNode = doc.GetElementsByTagName("svg")[0];

        XmlNode root = imageNode["g"];

        // Each child element becomes one contour built from its path data, tokenized on spaces.
        for (int i = 0; i < root.ChildNodes.Count; i++)
        {
            string coords = root.ChildNodes[i].Attributes["d"].InnerText;

            ContourBuilder builder = new ContourBuilder();

            string[] ss = coords.Split(' ');

            float x = 0;
            float y = 0;
            bool completed = false;
            int num = 0;

            for (int j = 0; j < ss.Length; j++)
            {
                // Coordinate pairs are relative moves accumulated into x and y; y is negated to
                // flip the SVG downward axis. Values are scaled by 1000 before conversion to game
                // coordinates.
                if (ss[j].Contains(","))
                {
                    // After a "c" command each curve segment carries three pairs: two control
                    // points and an endpoint, all relative to the segment start. num counts them,
                    // and only every third pair is accumulated. Example: pairs one and two are
                    // skipped, and pair three is added to x and y.
                    if (completed)
                    {
                        num++;
                        if (num % 3 != 0)
                            continue;
                    }

                    string[] sp = ss[j].Split(',');

                    x += float.Parse(sp[0]);
                    y += -float.Parse(sp[1]);

                    builder.addVertex(Converter.metersToGameCoo(new Vertex(x * 1000, y * 1000, 0)));
                }
                else if (ss[j] == "L")
                {
                    // "L" is followed by two absolute values, which replace the running position
                    // instead of adding to it.
                    x = float.Parse(ss[++j]);
                    y = -float.Parse(ss[++j]);
                    builder.addVertex(Converter.metersToGameCoo(new Vertex(x * 1000, y * 1000, 0)));
                }
                else if (ss[j] == "c")
                {
                    // Once set, completed stays on for the rest of this path; only the counter
                    // restarts at each "c".
                    completed = true;

                    num = 0;
                }
            }
            // Widens the static map bounds with every point of this contour.
            for (int j = 0; j < builder.count(); j++)
            {
                x = builder.pointAt(j).x();
                y = builder.pointAt(j).y();

                if (x < minX)
                    minX = x;
                if (x > maxX)
                    maxX = x;
                if (y < minY)
                    minY = y;
                if (y > maxY)
                    maxY = y;
            }

            string styles = root.ChildNodes[i].Attributes["style"].InnerText;
            string[] stylesSep = styles.Split(';');

            MapPolygon tmp = null;
            for (int j = 0; j < stylesSep.Length; j++)
            {
                // The fill value must equal a terrain color string exactly, case included. If
                // several terrains match, the last one wins, and with no match terrains[0] is
                // used.
                if (stylesSep[j].StartsWith("fill:"))
                {
                    string fill = stylesSep[j].Remove(0, "fill:".Length);
                    for (int k = 0; k < terrains.Count; k++)
                    {
                        if (terrains[k].getColor() == fill)
                        {
                            tmp = new MapPolygon(builder.build(), terrains[k]);
                        }
                    }
                }
            }
            if (tmp == null) tmp = new MapPolygon(builder.build(), terrains[0]);
            res.Add(tmp);
        }

        return res;
    }

    private void loadModules()
    {
        modules = new List<Module>();
        // Modules come from three folders in the order hulls, engines, launchers; that order is
        // the order of the modules list.
        modules.AddRange(HullModule.loadModules(Directory.GetFiles("Assets/Resources/Data/Modules/Hulls", "*.damodule")));
        modules.AddRange(EngineModule.loadModules(Directory.GetFiles("Assets/Resources/Data/Modules/Engines", "*.damodule")));
        modules.AddRange(LauncherModule.loadModules(Directory.GetFiles("Assets/Resources/Data/Modules/Launchers", "*.damodule")));
    }

    private void loadClasses()
    {
        classes = new List<Class>();
        classes.AddRange(Class.loadClasses(Directory.GetFiles("Assets/Resources/Data/Classes/Ships", "*.daclass"), ClassType.Ship));
        classes.AddRange(Class.loadClasses(Directory.GetFiles("Assets/Resources/Data/Classes/Missiles", "*.daclass"), ClassType.Missile));
    }

    private void loadSprites()
    {
        sprites = new List<Dictionary<Relation, Sprite>>();
        sprites.Add(new Dictionary<Relation, Sprite>());
        sprites[0].Add(Relation.Player, Resources.Load("Sprites/Units/Navy/player", typeof(Sprite)) as Sprite);
        sprites[0].Add(Relation.Ennemy, Resources.Load("Sprites/Units/Navy/ennemy", typeof(Sprite)) as Sprite);
        sprites[0].Add(Relation.Unknown, Resources.Load("Sprites/Units/Navy/unknown", typeof(Sprite)) as Sprite);
        sprites.Add(new Dictionary<Relation, Sprite>());
        sprites[1].Add(Relation.Player, Resources.Load("Sprites/Units/Planes/player", typeof(Sprite)) as Sprite);
        sprites[1].Add(Relation.Ennemy, Resources.Load("Sprites/Units/Planes/ennemy", typeof(Sprite)) as Sprite);
        sprites[1].Add(Relation.Unknown, Resources.Load("Sprites/Units/Planes/unknown", typeof(Sprite)) as Sprite);
        selections = new List<Dictionary<Relation, Sprite>>();
        selections.Add(new Dictionary<Relation, Sprite>());
        selections[0].Add(Relation.Player, Resources.Load("Sprites/Selections/Navy/player", typeof(Sprite)) as Sprite);
        selections[0].Add(Relation.Ennemy, Resources.Load("Sprites/Selections/Navy/ennemy", typeof(Sprite)) as Sprite);
        selections[0].Add(Relation.Unknown, Resources.Load("Sprites/Selections/Navy/unknown", typeof(Sprite)) as Sprite);
        selections.Add(new Dictionary<Relation, Sprite>());
        selections[1].Add(Relation.Player, Resources.Load("Sprites/Selections/Planes/player", typeof(Sprite)) as Sprite);
        selections[1].Add(Relation.Ennemy, Resources.Load("Sprites/Selections/Planes/ennemy", typeof(Sprite)) as Sprite);
        selections[1].Add(Relation.Unknown, Resources.Load("Sprites/Selections/Planes/unknown", typeof(Sprite)) as Sprite);

        // Only Player and Ennemy are stored, so getRelationMaterial with any other relation throws
        // KeyNotFoundException.
        relationMaterials = new Dictionary<Relation, Material>();
        relationMaterials.Add(Relation.Player, Resources.Load("Materials/RelationsMaterials/Player", typeof(Material)) as Material);
        relationMaterials.Add(Relation.Ennemy, Resources.Load("Materials/RelationsMaterials/Ennemy", typeof(Material)) as Material);
    }

    public void genMap(List<MapPolygon> mapPolygons)
    {
        List<SlicedPolygon> init = new List<SlicedPolygon>(mapPolygons.Count);

        foreach (MapPolygon mp in mapPolygons)
        {
            init.Add(mp.getSlicedPolygon());
        }

        // Entries are replaced in index order, so while entry i is processed, entries below i
        // already hold their replaced shapes.
        for (int i = 0; i < mapPolygons.Count; i++)
        {
            init[i] = init[i].difference(i + 1, init);
        }

        for (int i = 0; i < mapPolygons.Count; i++)
        {
            // Each final polygon keeps the terrain of the parsed polygon at the same index, is
            // added to the game, stored in the static map, and triangulated into the shared sets.
            MapPolygon mp = new MapPolygon(init[i].cutLongEdges(), mapPolygons[i].getTerrain());
            mp.addToGame();
            map.Add(mp);
            mp.triangulate(terrainVertices, terrainSegments, terrainTriangles);
        }
    }

    public static List<DTerrain> getTerrains()
    {
        return terrains;
    }

    public static Set<TerrainTriangle> getTerrainTriangles()
    {
        return terrainTriangles;
    }

    public static List<MapPolygon> getMap()
    {
        return map;
    }

    /// <summary>
    /// Returns the terrain of the first polygon containing the point, or terrains[0] when none
    /// does.
    /// </summary>
    public static DTerrain getTerrainAt(GameVertex p)
    {
        foreach (MapPolygon mp in map)
        {
            if (mp.isPointInside(p))
            {
                return mp.getTerrain();
            }
        }
        return terrains[0];
    }

    /// <summary>
    /// Finds the last polygon containing the point, or returns -10000 when none does. Near the
    /// nearest polygon of the next terrain kind, altitude is blended linearly toward that kind.
    /// Example with altitudes 0 and 100: at a quarter of MAX_DISTANCE_SLOPE, pc is 0.75 and the
    /// result is 0.75*100 + 0.25*0 = 75. The highest kind, or no neighbor within range (min stays
    /// MaxValue if none exists), keeps the polygon's own altitude.
    /// </summary>
    public static float altitudeAt(GameVertex p)
    {
        MapPolygon terrain = null;
        foreach (MapPolygon poly in map)
            if (poly.isPointInside(p))
                terrain = poly;

        if (terrain == null)
            return -10000;

        int indexTerrain = 0;
        for (int i = 0; i < terrains.Count; i++)
            if (terrains[i] == terrain.getTerrain())
            {
                indexTerrain = i;
                break;
            }

        if (indexTerrain == terrains.Count - 1)
            return terrain.getTerrain().getAltitude();
        DTerrain minTerrain = terrains[indexTerrain + 1];
        float min = float.MaxValue;

        foreach (MapPolygon poly in map)
            if (poly.getTerrain() == minTerrain)
            {
                float dist = poly.getSlicedPolygon().distanceTo(p);
                if (dist < min)
                    min = dist;
            }

        if (min >= Constants.MAX_DISTANCE_SLOPE)
            return terrain.getTerrain().getAltitude();

        float pc = (Constants.MAX_DISTANCE_SLOPE - min) / Constants.MAX_DISTANCE_SLOPE;

        return pc * minTerrain.getAltitude() + (1 - pc) * terrain.getTerrain().getAltitude();
    }

    public static Set<TerrainVertex> getTerrainVertices()
    {
        return terrainVertices;
    }

    /// <summary>
    /// num is 1-based; Unknown visibility overrides the relation and selects the unknown sprite.
    /// </summary>
    public static Sprite getSprite(int num, Visibility visibility, Relation relation)
    {
        if (visibility == Visibility.Unknown)
            return sprites[num - 1][Relation.Unknown];
        return sprites[num - 1][relation];
    }

    public static Sprite getSelection(int num, Visibility visibility, Relation relation)
    {
        if (visibility == Visibility.Unknown)
            return selections[num - 1][Relation.Unknown];
        return selections[num - 1][relation];
    }

    public static Material getRelationMaterial(Relation relation)
    {
        return relationMaterials[relation];
    }

    public static Country getPlayerCountry()
    {
        return playerCountry;
    }

    public static List<Country> getCountries()
    {
        return countries;
    }

    public static GameObject getDefaultUnit()
    {
        return defaultUnit;
    }

    /// <summary>
    /// Clicking a selected unit deselects it, and clicking any other unit replaces the whole
    /// selection. The list therefore holds at most one unit. The info panel is then shown or
    /// hidden, infoSelectedUnit is kept in the selection, and both panels are rebuilt.
    /// </summary>
    public static void leftClick(DeployedUnit unit)
    {
        //unit selection from map
        //multiple mode won't be implemented since it is dumb for the game and cannot be addapted for a client/server game
        if (selectedUnits.Contains(unit))
        {
            selectedUnits.Remove(unit);
            unit.setSelected(false);
        }
        else
        {
            foreach (DeployedUnit deployed in selectedUnits)
                deployed.setSelected(false);
            selectedUnits.Clear();

            selectedUnits.Add(unit);
            unit.setSelected(true);
        }

        unitInfoPanel.SetActive(selectedUnits.Count > 0);

        if (selectedUnits.Count == 0)
            infoSelectedUnit = null;

        if ((infoSelectedUnit == null || !selectedUnits.Contains(infoSelectedUnit)) && selectedUnits.Count > 0)
        {
            infoSelectedUnit = selectedUnits[0];
        }

        updateSelectedUnitsPanel();
        updateInfoSelectedUnitPanel();
    }

    public static void rightClick(DeployedUnit unit)
    {
        // Sends one target-change request per selected unit, naming the clicked unit as target.
        foreach (DeployedUnit deployed in selectedUnits)
            Requests.changeTarget(deployed.getID(), unit.getID());
    }

    public void selectedUnitToggleChanged(bool value)
    {
        // Scans every toggle in the panel; the last one that is on decides infoSelectedUnit.
        Toggle[] toggles = nonStaticSelectedUnitsContent.GetComponentsInChildren<Toggle>();

        for (int i = 0; i < toggles.Length; i++)
        {
            Toggle toggle = toggles[i];
            if (toggle.isOn)
                infoSelectedUnit = toggle.GetComponentInParent<SelectedUnitBehavior>().getSelectedUnit();
        }
    }

    /// <summary>
    /// Sends the current input text as an order for infoSelectedUnit and does nothing when no unit
    /// is chosen; the text is not cleared here.
    /// </summary>
    public void submitOrder()
    {
        if (infoSelectedUnit == null)
            return;

        Requests.unitOrder(infoSelectedUnit.getID(), unitCommandInput.GetComponent<InputField>().text);
    }

    private static void updateSelectedUnitsPanel()
    {
        // Children are gathered into a list first, so the transform is not enumerated while
        // objects are being destroyed.
        List<GameObject> previousObjects = new List<GameObject>();
        foreach (Transform child in selectedUnitsContent.transform)
            previousObjects.Add(child.gameObject);
        foreach (GameObject obj in previousObjects)
            Destroy(obj);


        for (int i = 0; i < selectedUnits.Count; i++)
        {

            GameObject go = Instantiate(selectedUnitToggle, selectedUnitsContent.transform);
            go.transform.FindChild("UnitName").gameObject.GetComponent<Text>().text = selectedUnits[i].getClass().getName();
            // Sprites are chosen as Visible, with the relation of the unit's owner toward the
            // player's country.
            go.transform.FindChild("Background").gameObject.GetComponent<Image>().sprite = selectedUnits[i].getClass().getSprite(Visibility.Visible, selectedUnits[i].getOwner().getRelation(getPlayerCountry()));
            go.transform.FindChild("Background").FindChild("Checkmark").gameObject.GetComponent<Image>().sprite = selectedUnits[i].getClass().getSelection(Visibility.Visible, selectedUnits[i].getOwner().getRelation(getPlayerCountry()));

            go.GetComponent<SelectedUnitBehavior>().setSelectedUnit(selectedUnits[i]);
            // Only the toggle of infoSelectedUnit starts switched on.
            go.GetComponent<Toggle>().isOn = selectedUnits[i] == infoSelectedUnit;
        }
    }

    private static void updateInfoSelectedUnitPanel()
    {
        if (infoSelectedUnit == null)
            return;

        // Only the speed line is refreshed; it runs every frame from Update and after each click.
        infoSelectedUnitContent.transform.FindChild("SpeedText").GetComponent<Text>().text = "Current speed : " + infoSelectedUnit.getcurrentSpeed() + " m/s";
    }

    /// <summary>
    /// Exact, case-sensitive match; the first class with that name is returned, or null.
    /// </summary>
    public static Class classFromUniqueName(string uniqueName)
    {
        foreach (Class c in classes)
        {
            if (c.getName() == uniqueName)
                return c;
        }

        return null;
    }

    /// <summary>
    /// Same lookup ignoring case; Decoder relies on it because orders are lowercased.
    /// </summary>
    public static Class classFromUniqueNameLower(string uniqueName)
    {
        foreach (Class c in classes)
        {
            if (c.getName().ToLower() == uniqueName.ToLower())
                return c;
        }

        return null;
    }

    /// <summary>
    /// Also searches newUnits, so a unit deployed earlier in this frame is found before it is
    /// merged; returns null for an unknown ID.
    /// </summary>
    public static DeployedUnit fromID(int unitID)
    {
        foreach (DeployedUnit deployed in units)
            if (deployed.getID() == unitID)
                return deployed;
        foreach (DeployedUnit deployed in newUnits)
            if (deployed.getID() == unitID)
                return deployed;
        return null;
    }

    public static Module moduleFromID(int ID)
    {
        foreach (Module module in modules)
            if (module.getID() == ID)
                return module;
        return null;
    }

    public static Module moduleFromUniqueName(string uniqueName)
    {
        foreach (Module mod in modules)
            if (mod.getUniqueName() == uniqueName)
                return mod;
        return null;
    }

    /// <summary>
    /// The unit joins units only at the end of the current Update.
    /// </summary>
    public static void addDeployedUnit(DeployedUnit deployed)
    {
        newUnits.Add(deployed);
    }
}

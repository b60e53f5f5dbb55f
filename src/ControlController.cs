/*
 * Builds an on-screen controls guide entirely from code at Start: keyboard keys, column labels,
 * gamepad shapes and coloured connector lines, all parented under this object. Every key and
 * button shape goes through createPolygon. Colour links each input to its action: cyan for rotate,
 * yellow for fire, magenta for pause/quit, and gray for gamepad parts that are not linked to an
 * action. Once built, the whole guide slides horizontally from its starting x to 0 over one
 * second.
 */
using UnityEngine;
using TMPro;

public class ControlController : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        createKeyboardShapes();
        createKeyTexts();
        createJoystickShapes();
        createLines();

        // The slide's start time and x are taken after all children are built, so they move
        // together with this transform.
        startTime = Time.time;
        startPos = transform.position.x;
        endPos = 0;
    }

    // Update is called once per frame
    void Update()
    {
        // The divisor is the slide length in seconds. Mathf.SmoothStep clamps the fraction to
        // 0..1, so after one second the guide rests at endPos. From x 40, half a second in gives
        // 20.
        float fracComplete = (Time.time - startTime) / 1.0f;

        // y and z are forced to 0 and -9 every frame, whatever they were at Start.
        transform.position = new Vector3(Mathf.SmoothStep(startPos, endPos, fracComplete), 0, -9);
    }

    void createKeyboardShapes()
    {
        GameObject arrows = new GameObject("arrowKeys");
        arrows.transform.SetParent(transform);
        // The arrow keys form an inverted T around the down key at the origin, with 3.75 spacing.
        // Only left and right get labels.
        createPolygon("upArrow", 4, 3, "", (Vector2.up * 3.75f), SolidColour, Color.cyan, arrows);
        createPolygon("downArrow", 4, 3, "", Vector2.zero, SolidColour, Color.cyan, arrows);
        createPolygon("leftArrow", 4, 3, "<", (Vector2.left * 3.75f), SolidColour, Color.cyan, arrows);
        createPolygon("rightArrow", 4, 3, ">", (Vector2.right * 3.75f), SolidColour, Color.cyan, arrows);

        GameObject wasd = new GameObject("wasdKeys");
        wasd.transform.SetParent(transform);
        createPolygon("wArrow", 4, 3, "", (Vector2.up * 3.75f), SolidColour, Color.cyan, wasd);
        createPolygon("sArrow", 4, 3, "", Vector2.zero, SolidColour, Color.cyan, wasd);
        createPolygon("aArrow", 4, 3, "A", (Vector2.left * 3.75f), SolidColour, Color.cyan, wasd);
        createPolygon("dArrow", 4, 3, "D", (Vector2.right * 3.75f), SolidColour, Color.cyan, wasd);

        GameObject fireInput = new GameObject("fireKeys");
        fireInput.transform.SetParent(transform);
        // Five yellow squares 3.5 apart form one long space bar, and the SPACE text is centred on
        // the middle one.
        createPolygon("spaceKey1", 4, 3, "", (Vector2.left * 3.5f * 2), SolidColour, Color.yellow, fireInput);
        createPolygon("spaceKey2", 4, 3, "", (Vector2.left * 3.5f), SolidColour, Color.yellow, fireInput);
        createPolygon("spaceKey3", 4, 3, "", Vector2.zero, SolidColour, Color.yellow, fireInput);
        createPolygon("spaceKey4", 4, 3, "", (Vector2.right * 3.5f), SolidColour, Color.yellow, fireInput);
        createPolygon("spaceKey5", 4, 3, "", (Vector2.right * 3.5f * 2), SolidColour, Color.yellow, fireInput);

        // add SPACE text
        GameObject spaceDesc = Instantiate(controlText, fireInput.transform, false);
        // The label is nudged toward negative z, the side where the key fills sit, so it is drawn
        // over the key layers.
        spaceDesc.transform.localPosition -= Vector3.forward * 0.01f;
        spaceDesc.GetComponent<TextMeshPro>().text = "SPACE";
        spaceDesc.GetComponent<TextMeshPro>().fontSize = 24;

        GameObject ctrlInput = new GameObject("ctrlKeys");
        ctrlInput.transform.SetParent(transform);
        createPolygon("ctrlKey1", 4, 3, "", (Vector2.left * 3.5f), SolidColour, Color.yellow, ctrlInput);
        // Vector2.zero times 3.5 is still zero, so the middle key sits at the group's origin.
        createPolygon("ctrlKey2", 4, 3, "", (Vector2.zero * 3.5f), SolidColour, Color.yellow, ctrlInput);
        createPolygon("ctrlKey3", 4, 3, "", (Vector2.right * 3.5f), SolidColour, Color.yellow, ctrlInput);

        //add CTRL text
        GameObject ctrlDesc = Instantiate(controlText, ctrlInput.transform, false);
        ctrlDesc.transform.localPosition -= Vector3.forward * 0.01f;
        ctrlDesc.GetComponent<TextMeshPro>().text = "CTRL";
        ctrlDesc.GetComponent<TextMeshPro>().fontSize = 24;

        GameObject escInput = new GameObject("escKey");
        escInput.transform.SetParent(transform);
        // ESC has three characters, so createPolygon gives it the smaller font size of 24.
        createPolygon("escKey", 4, 4, "ESC", Vector2.zero, SolidColour, Color.magenta, escInput);

        GameObject pInput = new GameObject("pKey");
        pInput.transform.SetParent(transform);
        createPolygon("pKey", 4, 4, "P", Vector2.zero, SolidColour, Color.magenta, pInput);

        // The groups are placed after building: x -25 holds the rotate keys, 0 the pause keys and
        // 25 the fire keys. The rows are at y 17.5 and 7.5, with labels below at y 0.
        arrows.transform.localPosition = new Vector2(-25, 17.5f);
        wasd.transform.localPosition = new Vector2(-25, 7.5f);
        fireInput.transform.localPosition = new Vector2(25, 17.5f);
        ctrlInput.transform.localPosition = new Vector2(25, 7.5f);
        escInput.transform.localPosition = new Vector2(0, 17.5f);
        pInput.transform.localPosition = new Vector2(0, 7.5f);
    }

    void createKeyTexts()
    {
        GameObject rotateDesc = Instantiate(controlText, transform, false);
        rotateDesc.name = "rotateText";
        TextMeshPro rotateText = rotateDesc.GetComponent<TextMeshPro>();
        rotateText.text = "Rotate";
        rotateText.color = Color.cyan;
        rotateText.fontSize = 28;
        // The text container resizes to fit the string instead of wrapping it inside the prefab's
        // box.
        rotateText.autoSizeTextContainer = true;
        rotateDesc.transform.localPosition = new Vector2(-25, 0);

        GameObject pauseDesc = Instantiate(controlText, transform, false);
        pauseDesc.name = "pauseText";
        TextMeshPro pauseText = pauseDesc.GetComponent<TextMeshPro>();
        pauseText.text = "Pause/Quit";
        pauseText.color = Color.magenta;
        pauseText.fontSize = 28;
        pauseText.autoSizeTextContainer = true;
        pauseDesc.transform.localPosition = new Vector2(0, 0);

        GameObject fireDesc = Instantiate(controlText, transform, false);
        fireDesc.name = "fireText";
        TextMeshPro fireText = fireDesc.GetComponent<TextMeshPro>();
        fireText.text = "Fire";
        fireText.color = Color.yellow;
        fireText.fontSize = 28;
        fireText.autoSizeTextContainer = true;
        fireDesc.transform.localPosition = new Vector2(25, 0);
    }

    void createJoystickShapes()
    {
        GameObject leftStickInput = new GameObject("leftStick");
        leftStickInput.transform.SetParent(transform);
        // With 36 sides the polygon reads as a circle; the face buttons use 24.
        createPolygon("leftStick", 36, 2.5f, "", Vector3.zero, SolidColour, Color.cyan, leftStickInput);

        GameObject rightStickInput = new GameObject("rightStick");
        rightStickInput.transform.SetParent(transform);
        createPolygon("rightStick", 36, 2.5f, "", Vector3.zero, SolidColour, Color.gray, rightStickInput);

        GameObject menuButtons = new GameObject("menuKeys");
        menuButtons.transform.SetParent(transform);
        createPolygon("backButton", 4, 1, "", (Vector2.left * 2), SolidColour, Color.gray, menuButtons);
        createPolygon("startButton", 4, 1, "", (Vector2.right * 2), SolidColour, Color.magenta, menuButtons);

        GameObject faceButtons = new GameObject("faceButtons");
        faceButtons.transform.SetParent(transform);
        createPolygon("aButton", 24, 1, "", (Vector2.down * 2), SolidColour, Color.yellow, faceButtons);
        createPolygon("yButton", 24, 1, "", (Vector2.up * 2), SolidColour, Color.gray, faceButtons);
        createPolygon("xButton", 24, 1, "", (Vector2.left * 2), SolidColour, Color.gray, faceButtons);
        createPolygon("bButton", 24, 1, "", (Vector2.right * 2), SolidColour, Color.gray, faceButtons);

        // The gamepad cluster sits below the labels, with the sticks at y -17 and the buttons at y
        // -10.
        leftStickInput.transform.localPosition = new Vector2(-9, -17);
        rightStickInput.transform.localPosition = new Vector2(9, -17);
        menuButtons.transform.localPosition = new Vector3(0, -10);
        faceButtons.transform.localPosition = new Vector3(14, -10);
    }

    void createLines()
    {

        // The lines are laid out from this object's x at the moment createLines runs, which is the
        // same x the slide later starts from.
        float joystickLeftPosInputs = transform.position.x;

        GameObject leftInputLine = Instantiate(linePrefab);
        leftInputLine.transform.SetParent(transform);
        LineRenderer leftLineComp = leftInputLine.GetComponent<LineRenderer>();
        leftLineComp.endColor = leftLineComp.startColor = Color.cyan;
        leftLineComp.positionCount = 3;
        // From under the Rotate label at x -25, the line drops to y -17 and turns right to x -12.
        // That is just short of the left stick's edge: the stick is at -9 with size 2.5.
        leftLineComp.SetPositions(new Vector3[3] {
            new Vector3(joystickLeftPosInputs - 25, -1.5f, -0.01f),
            new Vector3(joystickLeftPosInputs - 25, -17, -0.01f),
            new Vector3(joystickLeftPosInputs - 12, -17, -0.01f),
        });

        GameObject middleInputLine = Instantiate(linePrefab);
        middleInputLine.transform.SetParent(transform);
        LineRenderer middleLineComp = middleInputLine.GetComponent<LineRenderer>();
        middleLineComp.endColor = middleLineComp.startColor = Color.magenta;
        middleLineComp.positionCount = 3;
        // From under Pause/Quit, the line drops to the menu buttons at y -10 and ends at x 1,
        // beside the start button at x 2.
        middleLineComp.SetPositions(new Vector3[3] {
            new Vector3(joystickLeftPosInputs + 0, -1.5f, -0.01f),
            new Vector3(joystickLeftPosInputs + 0, -10, -0.01f),
            new Vector3(joystickLeftPosInputs + 1, -10, -0.01f),
        });

        GameObject rightInputLine = Instantiate(linePrefab);
        rightInputLine.transform.SetParent(transform);
        LineRenderer rightLineComp = rightInputLine.GetComponent<LineRenderer>();
        rightLineComp.endColor = rightLineComp.startColor = Color.yellow;
        rightLineComp.positionCount = 3;

        // From under Fire, the line drops to y -12 and runs left to x 15.5. The A button sits at
        // (14, -12) with size 1, so the line stops just beside it.
        rightLineComp.SetPositions(new Vector3[3] {
            new Vector3(joystickLeftPosInputs + 25, -1.5f, -0.01f),
            new Vector3(joystickLeftPosInputs + 25, -12, -0.01f),
            new Vector3(joystickLeftPosInputs + 15.5f, -12, -0.01f),
        });
    }

    /// <summary>
    /// Stacks three same-shaped layers: a coloured outline, a black ring 0.2 smaller and a coloured
    /// fill 0.4 smaller. Size 3 gives 3, 2.8 and 2.6, so the shape appears outlined.
    /// </summary>
    void createPolygon(string name, int sides, float size, string label, Vector3 position, Material material, Color colour, GameObject parent)
    {
        GameObject border = new RegularPolygonCreator(name + "Border", sides, size, SolidColour, colour).gameObject;
        GameObject middle = new RegularPolygonCreator(name + "Border", sides, size - 0.2f, SolidColour, Color.black).gameObject;
        GameObject innerFill = new RegularPolygonCreator(name + "Fill", sides, size - 0.4f, SolidColour, colour).gameObject;

        border.transform.SetParent(parent.transform);
        middle.transform.SetParent(parent.transform);
        innerFill.transform.SetParent(parent.transform);

        // Depth order from back to front is border (+0.02), black ring (+0.01), then fill (-0.01),
        // so each smaller layer is drawn over the larger one.
        border.transform.localPosition = position + Vector3.forward * 0.02f;
        middle.transform.localPosition = position + Vector3.forward * 0.01f;
        innerFill.transform.localPosition = position + -Vector3.forward * 0.01f;

        // All three layers are turned 45 degrees about z. The label below is parented to the fill
        // and turned back by -45 so its text stays level.
        border.transform.localRotation = Quaternion.Euler(0, 0, 45);
        middle.transform.localRotation = Quaternion.Euler(0, 0, 45);
        innerFill.transform.localRotation = Quaternion.Euler(0, 0, 45);

        // An empty label adds no text object at all.
        if (label != string.Empty)
        {
            GameObject labelText = Instantiate(controlText, innerFill.transform, false);
            labelText.transform.localRotation = Quaternion.Euler(0, 0, -45);
            TextMeshPro labelTextMesh = labelText.GetComponent<TextMeshPro>();
            labelTextMesh.text = label;
            // Three-character labels such as ESC drop to size 24; other labels keep the prefab's
            // font size.
            if (label.Length == 3)
            {
                labelTextMesh.fontSize = 24;
            }
        }
    }

    public Material SolidColour;
    public GameObject linePrefab;
    public GameObject controlText;
    /// <summary>
    /// startTime, startPos and endPos drive the one-second slide in Update.
    /// </summary>
    float startTime;
    float startPos;
    float endPos;
}

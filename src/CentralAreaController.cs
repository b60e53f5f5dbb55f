/*
 * Builds a circular target from three stacked 40-sided polygons: a black border, a white fill and
 * a black health meter. It then shrinks the meter with health so that the white shows through as
 * health drops.
 */
using UnityEngine;

public class CentralAreaController : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        createPolygons();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void setHealth(int curHealth)
    {
        // Negative health clamps to 0 and 100 is full size; 50 gives a scale of 0.5. Values above
        // 100 are not capped, so 150 gives 1.5.
        float healthProportion = Mathf.Max(curHealth, 0) / 100.0f;
        healthMeter.transform.localScale = new Vector3(healthProportion, healthProportion, 1);
    }

    void createPolygons()
    {
        // Sizes step down by 0.1 so each layer leaves a thin ring of the layer behind it visible.
        GameObject border = new RegularPolygonCreator("OuterBorder", 40, 4.1f, SolidColour, Color.black).gameObject;
        GameObject middle = new RegularPolygonCreator("WhiteFill", 40, 4f, SolidColour, Color.white).gameObject;
        healthMeter = new RegularPolygonCreator("HealthMeter", 40, 3.9f, SolidColour, Color.black).gameObject;

        border.transform.SetParent(transform);
        middle.transform.SetParent(transform);
        healthMeter.transform.SetParent(transform);

        // The z offsets separate the layers: the border sits at +0.01, the meter at -0.02 and the
        // white fill between them.
        border.transform.localPosition += Vector3.forward * 0.01f;
        healthMeter.transform.localPosition += -Vector3.forward * 0.02f;
    }

    public Material SolidColour;

    GameController gameController;
    /// <summary>
    /// This is assigned only in createPolygons, so setHealth needs Start to have run first.
    /// </summary>
    GameObject healthMeter;
}

/*
 * Confetti ribbon. At Start it picks one of five tints at random, sets a random scale, and chooses
 * a random spin vector that it applies as rotation every frame. If the app regains focus after at
 * least five seconds away, the ribbon hides itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class RibbonCom : BaseCom {

    Image m_image;

    Color[] colors = new Color[] {
        new Color(0.31f,1,0.31f),
        new Color(0.31f,1,1),
        new Color(0.31f,0.31f,1),
        new Color(1f,0.31f,1),
        new Color(1,0.31f,0.31f),
    };

    Vector3 rotation;
    Vector3 scale;
    public override void Awake()
    {
        base.Awake();

        m_image = GetComponent<Image>();

    }
    // Use this for initialization
    void Start () {

        int colorId = Random.Range(0,colors.Length);
        m_image.color = colors[colorId];

        SetRoateAndScale();
    }

    void SetRoateAndScale()
    {
        rotation = Random.insideUnitSphere;
        scale= Random.insideUnitSphere;
        // insideUnitSphere components lie between -1 and 1. Clamping x and y to 0.5..1 keeps the
        // ribbon visible and not mirrored, while z keeps its random value.
        scale.x = Mathf.Clamp(scale.x, 0.5f, 1);
        scale.y = Mathf.Clamp(scale.y, 0.5f, 1);
        transform.localScale = scale;
    }

    public override void Update()
    {
        base.Update();
        transform.Rotate(rotation);
    }

    float outTime;
    private void OnApplicationFocus(bool focus)
    {
        if (!focus && gameObject.activeSelf)
        {
            // The time focus was lost is recorded only while the ribbon is active, and the next
            // focus gain compares against it.
            outTime = Time.realtimeSinceStartup;
        }
        else if(focus && Time.realtimeSinceStartup-outTime>=5f)
        {
            gameObject.SetActive(false);
        }
    }
}
